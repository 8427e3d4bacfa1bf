/*
 * Waits for a click on the ButtonBehaviour placed directly on any of the linked objects, then
 * plays the tap sound, detaches its listener from all of them and completes. Unlike the
 * any-objects variant, it looks only at the object itself, not its children. Level tutorials here
 * use it with the popup's continue button key.
 */
using System.Collections.Generic;
using Base.Managers;
using Traveling.Managers.Tutorials;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.Tutorial;

namespace DorbeRo.Tutorial
{
    public class TutorialWaitForTargetClickAction : TutorialAction
    {
        [Injection.Inject]
        private ISoundManager _soundManager;
        
        [Injection.Inject]
        private ILoadPrefabHelpManager _helpManager;

        [Injection.Inject]
        private ITutorialCleanupManager _cleanup;
        
        [Injection.Inject]
        private UILinkStorageManager _linkStorageManager;
        private List<UILinkKey> _keys;

        public TutorialWaitForTargetClickAction(List<UILinkKey> keys)
        {
            _keys = keys;
        }

        public override bool Do()
        {
            for (int i = 0; i < _keys.Count; i++)
            {
                // Each key must resolve to a component when Do runs; only OnClick checks for null.
                var component = _uiLinkStorageManager.GetComponent(_keys[i]);

                var button = component.gameObject.GetComponent<ButtonBehaviour>();
                if (button == null)
                {
                    button = component.gameObject.AddComponent<ButtonBehaviour>();
                    // An added button goes to the cleanup manager. An existing one only gets the
                    // listener, which OnClick later removes.
                    _cleanup.AddForCleanup(button);
                }

                button.onClick.AddListener(OnClick);
            }

            return false;
        }
        
        private void OnClick()
        {
            // The sound plays once per completion, however many keys are listed.
            _soundManager.Play(AudioNames.TapButtonSound, 1, false);
            for (int i = 0; i < _keys.Count; i++)
            {
                var component = _uiLinkStorageManager.GetComponent(_keys[i]);
                if (component == null || component.gameObject == null)
                {
                    continue;
                }

                var button = component.gameObject.GetComponent<ButtonBehaviour>();
                if (button != null)
                {
                    button.onClick.RemoveListener(OnClick);
                }
            }

            Complete(true);
        }
    }
}
