/*
 * Shows an arrow over each game-field cell in a list after a short delay. Do subscribes to the
 * tick event and records the start time. Once 0.5 seconds have passed, the tick handler requests
 * the arrow prefab and unsubscribes. The load callback then places one arrow per cell on the
 * tutorial layer, fades it in, registers it for cleanup and completes the action.
 */
using System.Collections.Generic;
using DG.Tweening;
using Injection;
using Match2;
using MVC;
using MVC.Unity;
using Tasks;
using Traveling.Managers.Tutorials;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    public class TutorialArrowCellsAction : TutorialAction
    {
        [Inject]
        private IUILayers _uiLayers;

        [Inject]
        private ITutorialCleanupManager _cleanup;

        [Inject]
        private ITick _tick;

        [Inject]
        private ILoadPrefabHelpManager _helpManager;

        [Inject]
        private Base.Managers.UILinkStorageManager _linkStorageManager;

        private Vector2 _offset;
        private Vector3 _rotation;
        private List<Vector2> _targets;

        private float _startTime;
        /// <summary>
        /// Seconds to wait after Do before the arrow prefab is requested.
        /// </summary>
        private float _delay = 0.5f;

        public TutorialArrowCellsAction(Vector2 offset, Vector3 rotation, List<Vector2> targets)
        {
            _offset = offset;
            _rotation = rotation;
            _targets = targets;
        }

        public override bool Do()
        {
            _tick.TICK += OnTick;
            _startTime = Time.time;
            return false;
        }

        private void OnTick()
        {
            if (Time.time - _startTime < _delay)
                return;

            _helpManager.LoadPrefab("TUTORIALARROWVIEW", OnArrowLoadComplete);
            // Unsubscribing right after the request stops later ticks from asking for more loads.
            _tick.TICK -= OnTick;
        }

        private void OnArrowLoadComplete(PrefabResult result)
        {
            foreach (Vector2 target in _targets)
            {
                GameObject arrow = result.Instantiate();
                var layer = _uiLayers.GetLayer(UILayer.TUTORIAL);
                layer.Add(arrow);

                arrow.transform.localScale = Vector3.one;
                arrow.gameObject.SetActive(true);
                arrow.transform.localEulerAngles += _rotation;
                // Cell coordinates are truncated to ints. For example, the target (2.0, 5.0) asks
                // the field for matrix position (2, 5), and _offset is then added to the returned
                // position.
                arrow.transform.position = Match2Events.GetLocalPositionByMatrix((int) target.x, (int) target.y) + _offset;

                var canvasGroup = arrow.AddComponent<CanvasGroup>();
                // The canvas group's alpha is driven from 0 to 1 over the shared fade-in time.
                DOVirtual.Float(0f, 1f, DorbeRo.Constants.CommonConstants.TutorialElementsFadeInTime, value => { canvasGroup.alpha = value; });

                _cleanup.AddForCleanup(arrow);
            }

            Complete();
        }
    }
    
}
