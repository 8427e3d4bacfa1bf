/*
 * Animates a collected piece flying to its goal counter along a three-point curved path, with
 * per-element-type tuning from GoalAnimationPreferences. SetAnimationPreferences has to be called
 * before any flight, because the preferences are read without a check. Speed, path dip, scale and
 * rotation phases are all derived from the path length and the number of views currently flying,
 * and the returned TaskWait lasts as long as the whole tween sequence.
 */
using DG.Tweening;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;

namespace Traveling
{
    public class TravelingGoalService : GoalService
    {
        private GoalAnimationPreferences _animationPreferences;

        public TravelingGoalService() { }

        public void SetAnimationPreferences(GoalAnimationPreferences preferences)
        {
            _animationPreferences = preferences;
        }

        protected override TaskWait GenerateMoveViewToGoalAnimation(BaseItemView view, ElementTypes goalType, Vector3 targetPosition, Vector3 targetScale)
        {
            GoalAnimationPreferences.AnimationPreferencesData data = _animationPreferences.Get(goalType);
            GameObject viewTransform = GetObjectToMove(view);

            Vector3 initialPosition = viewTransform.transform.position;
            // initialScale actually holds the start position moved onto the target's z plane, so
            // distance and path are measured in that plane.
            Vector3 initialScale = new Vector3(initialPosition.x, initialPosition.y, targetPosition.z);

            float basicSpeed = data.BasicElementSpeed;
            float additionalSpeed = data.AdditionalElementSpeed;

            float elementPathLength = Vector3.Distance(initialScale, targetPosition);

            // More views in flight means a slower speed. For example, basic 10 and additional 20
            // with 4 flying gives 15 units per second, so a path of 30 units takes 2 seconds.
            float elementSpeed = basicSpeed + (additionalSpeed / _flyingViews.Count);
            float elementMoveTime = (elementPathLength / elementSpeed);

            float diff = targetPosition.x - initialScale.x;
            // The middle-point height is divided by the path length, so longer flights dip
            // relatively less. For example, a height of 2 over a length of 4 gives 0.5.
            Vector3[] path = GenerateFlyPathByMiddlePointHeight(initialScale, targetPosition, data.MiddlePointOrigin, data.BasicMiddlePointHeight / elementPathLength);

            // With ScaleTimeDelta 0.3 and a 2-second move, the view scales to its middle size in
            // 0.6 seconds and toward its pre-target size in the remaining 1.4.
            float elementMiddleScaleTime = elementMoveTime * data.ScaleTimeDelta;
            float elementTargetScaleTime = elementMoveTime - elementMiddleScaleTime;

            float elementMiddleRotateTime = elementMoveTime * data.RotateTimeDelta;
            float elementTargetRotateTime = elementMoveTime - elementMiddleRotateTime;

            _services.OverlayService.SortViewOnOverlay(view, _flyingViews.Count);

            Sequence sequence = DOTween.Sequence();

            sequence.Insert(0f, viewTransform.transform
                                              .DOPath(path, elementMoveTime, PathType.CatmullRom, PathMode.Full3D, 10)
                                              .SetEase(data.ElementMoveEase));

            sequence.Insert(0f, viewTransform.transform
                                              .DOScale(new Vector3(targetScale.x * data.ElementMiddleScaleFactor, targetScale.y * data.ElementMiddleScaleFactor, targetScale.z), elementMiddleScaleTime));

            // The sign of diff picks the tilt: moving right uses the counter-clockwise angle, and
            // moving left or straight uses the clockwise one.
            sequence.Insert(0f, viewTransform.transform.DOLocalRotate(new Vector3(0f, 0f, diff > 0 ? data.ElementMiddleCCWRotation : data.ElementMiddleCWRotation),
                                                                      elementMiddleRotateTime,
                                                                      RotateMode.Fast));

            sequence.Insert(elementMiddleScaleTime,
                            viewTransform.transform.DOScale(targetScale * data.ElementPreTargetScaleFactor, elementTargetScaleTime));


            sequence.Insert(elementMiddleRotateTime,
                            viewTransform.transform.DOLocalRotate(Vector3.zero, elementTargetRotateTime));

            // Append starts after the longest inserted tween, so the final snap to targetScale
            // follows the move and both scale and rotate phases.
            sequence.Append(viewTransform.transform.DOScale(targetScale, data.ElementTargetScaleDuration));

            return new TaskWait(sequence.Duration());
        }

        private static Vector3[] GenerateFlyPathByMiddlePointHeight(Vector3 initialPosition, Vector3 targetPosition, float middlePointOrigin, float middlePointHeight)
        {
            var path = new System.Collections.Generic.List<Vector3>();

            path.Add(initialPosition);
            // middlePointOrigin places the middle x between the start (0) and the target (1), and
            // the y sits below the start. For example, x 0 to 10 with origin 0.5 gives x 5.
            path.Add(new Vector3(initialPosition.x + (targetPosition.x - initialPosition.x) * middlePointOrigin, initialPosition.y - middlePointHeight, targetPosition.z));
            path.Add(targetPosition);

            return path.ToArray();
        }
    }
}
