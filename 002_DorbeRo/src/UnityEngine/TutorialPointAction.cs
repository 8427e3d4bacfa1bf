/*
 * Shows a hand pointer at one field cell. Do requests the pointer prefab and returns false. The
 * load callback puts the pointer on the tutorial layer at the cell's position plus the offset,
 * then starts a fade-in and a scale-in. It registers the pointer and both tweens for cleanup, then
 * completes. TutorialPointCellOfTypeAction overrides this callback to pick the cell at run time.
 */
using DG.Tweening;
using Match2;
using MVC;
using MVC.Unity;
using Traveling.Managers.Tutorials;
using DorbeRo.Managers;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    public class TutorialPointAction : TutorialAction
    {
        [Injection.Inject]
        protected IUILayers _uiLayers;

        [Injection.Inject]
        protected ITutorialCleanupManager _cleanup;

        [Injection.Inject]
        protected ILoadPrefabHelpManager _helpManager;

        protected Vector2 _pointPosition;
        protected Vector2 _offset;
        protected Vector3 _rotation;

        public TutorialPointAction(Vector2 offset, Vector3 rotation, Vector2 pointPosition)
        {
            _offset = offset;
            _rotation = rotation;
            _pointPosition = pointPosition;
        }

        public override bool Do()
        {
            _helpManager.LoadPrefab("TUTORIAL - HAND", OnPointerLoadComplete);
            return false;
        }

        protected virtual void OnPointerLoadComplete(PrefabResult result)
        {
            GameObject pointer = result.Instantiate();
            var layer = _uiLayers.GetLayer(UILayer.TUTORIAL);
            layer.Add(pointer);

            pointer.transform.localScale = Vector3.one;
            pointer.gameObject.SetActive(true);
            pointer.transform.localEulerAngles += _rotation;
            pointer.transform.position = Match2Events.GetLocalPositionByMatrix((int)_pointPosition.x, (int)_pointPosition.y) + _offset;

            CanvasGroup canvasGroup = pointer.AddComponent<CanvasGroup>();
            var fadeIn = DOVirtual.Float(0f, 1f, DorbeRo.Constants.CommonConstants.TutorialElementsFadeInTime, value => { canvasGroup.alpha = value; });

            AnimationCurve curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
            // The extra key at time 0.6 with value 1.3 makes the 0.4 s scale tween overshoot to
            // about 130% near 0.24 s (0.6 × 0.4) before settling at full size.
            curve.AddKey(0.6f, 1.3f);

            pointer.transform.localScale = Vector3.zero;
            var scaleIn = pointer.transform.DOScale(Vector3.one, 0.4f).SetEase(curve);

            _cleanup.AddForCleanup(pointer);
            _cleanup.AddForCleanup(fadeIn);
            _cleanup.AddForCleanup(scaleIn);

            Complete();
        }
    }
}
