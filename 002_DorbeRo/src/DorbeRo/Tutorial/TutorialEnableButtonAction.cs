/*
 * Disables the buttons under a list of UI elements, or hands them back to the cleanup manager. For
 * each key found in link storage, it visits every Button in the element's children. When
 * disabling, it registers each button with its current active state, then turns the button off.
 * When enabling, it calls CleanupItem on each button, the counterpart of that registration.
 */
using System.Collections.Generic;
using Base.Managers;
using Injection;
using MVC.Unity;
using Traveling.Managers.Tutorials;
using Traveling.UI.Components;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dorbero.Managers.Fade;
using DorbeRo.Managers;
using DorbeRo.Tutorial;

namespace DorbeRo.Tutorial
{
    public class TutorialEnableButtonAction:TutorialAction
    {
        [Inject]
        private FadeComponent _fadeComponent;
        
        private bool _enable;
        private List<UILinkKey> _keys;

        public TutorialEnableButtonAction(bool enable, List<UILinkKey> keys)
        {
            _enable = enable;
            _keys = keys;
        }
        
        public override bool Do()
        {
            foreach (UILinkKey key in _keys)
            {
                Component component = _uiLinkStorageManager.GetComponent(key);
                // Keys with no registered element are skipped without notice.
                if(component == null)
                    continue;
                
                Button[] buttons = component.gameObject.GetComponentsInChildren<Button>();
                if(buttons == null)
                    continue;

                foreach (Button button in buttons)
                {
                    if (_enable)
                    {
                        _tutorialCleanupManager.CleanupItem(button);
                    }
                    else
                    {
                        _tutorialCleanupManager.AddForCleanup(button, button.IsActive());
                        // The active state was recorded just before enabled is cleared, so the
                        // stored value reflects the button as it was.
                        button.enabled = _enable;
                    }
                }
            }
            return true;
        }
    }
}
