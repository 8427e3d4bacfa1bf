/*
 * Places an arrow prefab on each UI element named by a list of link keys, then finishes. Do starts
 * an asynchronous prefab load and returns false, so the action ends in the load callback instead.
 * The callback creates one arrow per key and parents it under the element found in link storage.
 * It then adds the arrow to the tutorial layer, fades it in, and registers the arrow and its tween
 * with the cleanup manager.
 */
using System.Collections.Generic;
using Base.Managers;
using DG.Tweening;
using Injection;
using MVC.Unity;
using Traveling.Managers.Tutorials;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Tutorial;

namespace DorbeRo.Tutorial
{
    public class TutorialArrowAction : TutorialAction
    {
        [Inject]
        private ITutorialCleanupManager _cleanup;

        [Inject]
        private ILoadPrefabHelpManager _helpManager;

        [Inject]
        private UILinkStorageManager _linkStorageManager;

        [Inject]
        private IUILayers _layers;

        private Vector2 _offset;
        private Vector3 _rotation;
        private List<UILinkKey> _targets;

        public TutorialArrowAction(Vector2 offset, Vector3 rotation, List<UILinkKey> hints)
        {
            _offset = offset;
            _rotation = rotation;
            _targets = hints;
        }

        public override bool Do()
        {
            _helpManager.LoadPrefab("TUTORIALARROWVIEW", OnArrowLoadComplete);
            return false;
        }

        private void OnArrowLoadComplete(PrefabResult result)
        {
            foreach (UILinkKey target in _targets)
            {
                GameObject arrow = result.Instantiate();

                Component component = _linkStorageManager.GetComponent(target);
                if (component != null)
                {
                    // Parenting with worldPositionStays false makes the offset set next relative
                    // to the target element.
                    arrow.transform.SetParent(component.transform, false);
                    arrow.transform.localPosition = _offset;
                    // The rotation is added to the prefab's own angles rather than replacing them.
                    arrow.transform.localEulerAngles += _rotation;
                    var layer = _layers.GetLayer(UILayer.TUTORIAL);
                    layer.Add(arrow, true);
                    arrow.transform.localScale = Vector3.one;

                    CanvasGroup canvasGroup = arrow.AddComponent<CanvasGroup>();
                    // Alpha starts at 0 so the arrow stays hidden until the tween raises it to 1
                    // over the shared fade-in time.
                    canvasGroup.alpha = 0;
                    var fadeIn = DOVirtual.Float(0f, 1f, Constants.CommonConstants.TutorialElementsFadeInTime, value => { canvasGroup.alpha = value; });

                    _cleanup.AddForCleanup(arrow);
                    _cleanup.AddForCleanup(fadeIn);
                }
            }

            // Complete runs after the loop whether or not any key resolved, so an empty or
            // unresolved key list still ends the action.
            Complete();
        }
    }
}
