/*
 * Runs a level ability's flight as a Task: after a fixed delay the ability view is tweened along a
 * curved three-point path to the target item. The coroutine then waits the tween's length, so the
 * task ends about when the flight does. Animate and GetPath are virtual, so subclasses can change
 * the timing or the route.
 */
using System.Collections;
using DG.Tweening;
using Match2.Tasks;
using Match2.Utilities;
using Match2.Views;
using UnityEngine;

namespace Match2.Services
{
    public class AnimateApplyLevelAbilityTask : Task
    {
        protected AbilityItemView LevelAbilityView { get; private set; }
        
        protected BaseItemView TargetItemView { get; private set; }

        protected const float DelayBeforeAbilityFly = 0.5f;

        protected const float AbilityFlyDuration = 0.5f;

        public AnimateApplyLevelAbilityTask(AbilityItemView levelAbilityView, BaseItemView targetItemView)
        {
            LevelAbilityView = levelAbilityView;
            TargetItemView = targetItemView;
            _enumerator = Animate();
        }

        protected virtual IEnumerator Animate()
        {
            yield return new TaskWait(DelayBeforeAbilityFly);
            
            // The tween itself is not tracked; the wait below must stay the same length as
            // AbilityFlyDuration.
            LevelAbilityView.transform.DOPath(GetPath(TargetItemView), AbilityFlyDuration, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.InSine);
            
            yield return new TaskWait(AbilityFlyDuration);
        }

        protected virtual Vector3[] GetPath(BaseItemView targetView)
        {
            Vector3 targetPosition = CameraHelper.ConvertLocationObjectPosition(targetView.transform.position);
            Vector3 middlePoint = (LevelAbilityView.transform.position + targetPosition) / 2;
            Vector3 directionFromLeftToRight = targetPosition.normalized;
            Vector3 nomal = new Vector3(directionFromLeftToRight.y, -directionFromLeftToRight.x, 1);
            Vector2 distanceFromMiddlePoint = Vector2.one;
            // The offset runs from 5 to 9, because Random.Range with int arguments excludes the
            // upper bound. Example: a target at (3,4,0) normalizes to (0.6,0.8,0) and gives the
            // perpendicular (0.8,-0.6). With 5 the control point is the midpoint plus (-4,3).
            int dir = Random.Range(5,10);
            distanceFromMiddlePoint = new Vector3(dir, dir, 10);

            nomal = new Vector3(directionFromLeftToRight.y, -directionFromLeftToRight.x, 1);

            return new[]
            {
                LevelAbilityView.transform.position,
                middlePoint - new Vector3 (distanceFromMiddlePoint.x * nomal.x, distanceFromMiddlePoint.y * nomal.y),
                targetPosition
            };
        }
    }
}
