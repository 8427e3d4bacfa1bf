/*
 * Points the hand at the first power-up of a given type on the field, waiting for one to exist.
 * The base Do loads the pointer prefab. The overridden callback keeps the loaded prefab and tries
 * at once. If no such power-up exists, it polls on each tick, retrying every
 * TutorialRepeatActionDelay seconds. A successful try creates the pointer at that power-up, fades
 * and scales it in, and registers the pointer and tweens for cleanup. The action then completes.
 */
using DG.Tweening;
using System.Collections.Generic;
using MVC;
using Match2;
using MVC.Unity;
using Tasks;
using Traveling.Managers.Tutorials;
using Traveling.UI.Components;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    public class TutorialPointCellOfTypeAction : TutorialPointAction
    {
        [Injection.Inject]
        private ITick _tick;

        private Match2.PowerUp _powerUp;

        private float _startTime;
        
        /// <summary>
        /// Kept from the load callback so later ticks can instantiate the pointer without loading
        /// again.
        /// </summary>
        private PrefabResult _pointerPrefab;

        private float _delay = DorbeRo.Constants.CommonConstants.TutorialRepeatActionDelay;

        public TutorialPointCellOfTypeAction(Match2.PowerUp powerUp, Vector2 offset = default, Vector3 rotation = default) : base(offset, rotation, Vector2.zero)
        {
            // Placement here uses the found power-up's position, not _pointPosition.
            _pointPosition = Vector2.zero;
            _powerUp = powerUp;
        }

        protected override void OnPointerLoadComplete(PrefabResult result)
        {
            _pointerPrefab = result;
            if (TryToComplete())
            {
                Complete();
            }
            else
            {
                _tick.TICK += OnTick;
                _startTime = Time.time;
            }
        }

        private bool TryToComplete()
        {
            List<Vector2> items = Match2Events.GetAllMatrixPositionPowerUpByType(_powerUp);

            if (items != null && items.Count > 0)
            {
                GameObject pointerGo = _pointerPrefab.Instantiate();
                var layer = _uiLayers.GetLayer(UILayer.TUTORIAL);
                layer.Add(pointerGo);

                pointerGo.transform.localScale = Vector3.one;
                pointerGo.gameObject.SetActive(true);
                pointerGo.transform.localEulerAngles += _rotation;
                // Only the first power-up in the returned list gets the pointer.
                pointerGo.transform.position = Match2Events.GetLocalPositionByMatrix((int) items[0].x, (int) items[0].y) + _offset;

                CanvasGroup canvasGroup = pointerGo.AddComponent<CanvasGroup>();
                // Alpha is preset to 0 so the pointer stays hidden until the fade tween raises it.
                canvasGroup.alpha = 0;

                AnimationCurve curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
                curve.AddKey(0.6f, 1.3f);

                pointerGo.transform.localScale = Vector3.zero;
                var scaleIn = pointerGo.transform.DOScale(Vector3.one, 0.4f).SetEase(curve);

                var fadeIn = DOVirtual.Float(0f, 1f, DorbeRo.Constants.CommonConstants.TutorialElementsFadeInTime, value => { canvasGroup.alpha = value; });

                _cleanup.AddForCleanup(pointerGo);
                _cleanup.AddForCleanup(fadeIn);
                _cleanup.AddForCleanup(scaleIn);

                return true;
            }

            return false;
        }

        private void OnTick()
        {
            if (Time.time - _startTime < _delay)
                return;

            if (TryToComplete())
            {
                _tick.TICK -= OnTick;
                Complete();
            }
            else
            {
                // A failed try restarts the wait, so tries are at least one delay apart.
                _startTime = Time.time;
            }
        }
    }
}
