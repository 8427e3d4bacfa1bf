/*
 * Waits for a click on any button under the UI objects linked to the given keys and completes on
 * the first click. Do attaches OnClick to every ButtonBehaviour in each object's hierarchy.
 * OnClick detaches it from all of them before calling Complete(true).
 */
using System.Collections.Generic;
using Base.Managers;
using Traveling.Managers.Tutorials;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Managers;

namespace DorbeRo.Tutorial
{
    public class TutorialWaitForAnyObjectsButtonClickAction : TutorialAction
    {
        [Injection.Inject]
        private ITutorialCleanupManager _cleanup;
        
        private readonly List<UILinkKey> _keys;

        public TutorialWaitForAnyObjectsButtonClickAction(List<UILinkKey> keys)
        {
            _keys = keys;
        }

        public override bool Do()
        {
            foreach(UILinkKey key in _keys)
            {
                // There is no null check here, so every key must already resolve to a component
                // when Do runs.
                var component = _uiLinkStorageManager.GetComponent(key);

                var buttons = component.gameObject.GetComponentsInChildren<ButtonBehaviour>();
                // An object with no ButtonBehaviour anywhere below it gets one on itself, and that
                // new button is handed to the cleanup manager.
                if (buttons == null || buttons.Length == 0)
                {
                    buttons = new[] {component.gameObject.AddComponent<ButtonBehaviour>()};
                    _cleanup.AddForCleanup(buttons);
                }

                foreach (var button in buttons)
                {
                    button.onClick.AddListener(OnClick);
                }
            }

            return false;
        }

        private void OnClick()
        {
            foreach(UILinkKey key in _keys)
            {
                var component = _uiLinkStorageManager.GetComponent(key);
                // Components that are gone by click time are skipped, so the listeners on the
                // other buttons are still removed.
                if (component == null || component.gameObject == null)
                {
                    continue;
                }

                var buttons = component.gameObject.GetComponentsInChildren<ButtonBehaviour>();
                if (buttons == null)
                {
                    continue;
                }

                foreach (var button in buttons)
                {
                    button.onClick.RemoveListener(OnClick);
                }
            }

            Complete(true);
        }
    }
}
