/*
 * Moves and scales a GameObject between two AnimatedObjectState poses over a fixed duration,
 * driven by the timer base class. The start callback activates the object and snaps it to the
 * initial pose. Each update maps the base's normalized time through optional position and scale
 * curves before lerping.
 */
using Traveling.Common;
using Managers;
using UnityEngine;
using DorbeRo.Constants;

namespace Traveling.Tasks
{
    public class AnimateObjectTask : Enumerators.TimerAsyncTaskBase
    {
        private readonly AnimationCurve _positionCurve;
        private readonly AnimationCurve _scaleCurve;
        private GameObject _object;
        private readonly AnimatedObjectState _initState;
        private readonly AnimatedObjectState _finishState;

        public AnimateObjectTask(ITimer timer, GameObject @object, AnimatedObjectState initState, AnimatedObjectState finishState, float duration, AnimationCurve positionCurve = null, AnimationCurve scaleCurve = null) 
            : base(duration)
        {
            _object = @object;
            _initState = initState;
            _finishState = finishState;
            _positionCurve = positionCurve;
            _scaleCurve = scaleCurve;
        }

        protected override void OnTimerStartedCallback()
        {
            if (!_object.activeSelf)
            {
                _object.SetActive(true);
            }

            // Snapping on start shows the initial pose on the first frame, whatever pose the
            // object was left in.
            _object.transform.position = _initState.Position;
            _object.transform.localScale = _initState.Scale;
        }

        protected override void OnTimerUpdatedCallback()
        {
            var timeLerpFactor = CalculateTimeLerpFactor();
            // A curve that is not given falls back to linear timing.
            // The curve value can leave the 0..1 range, and Lerp clamps it.
            var positionFactor = _positionCurve != null ? _positionCurve.Evaluate(timeLerpFactor) : timeLerpFactor;
            var scaleFactor = _scaleCurve != null ? _scaleCurve.Evaluate(timeLerpFactor) : timeLerpFactor;
            // The Vector2 states widen to Vector3 with z of 0, so world z position and scale z are
            // both set to 0 on every update.
            _object.transform.position = Vector3.Lerp(_initState.Position, _finishState.Position, positionFactor);
            _object.transform.localScale = Vector3.Lerp(_initState.Scale, _finishState.Scale, scaleFactor);
        }
    }
}
