/*
 * Animates a level-ability view hopping onto a target item. After an initial delay it builds a
 * DOTween sequence: one jump to the target's converted position plus an offset, then a short
 * scale-down. It polls each tick until the sequence's completion callback sets a flag. Power,
 * duration and ease come from the near or far settings, picked by distance. After a further delay
 * it switches the view's animation to LevelAbilityDown.
 */
using System.Collections;
using DG.Tweening;
using Match2.Services;
using Match2.Tasks;
using Match2.Utilities;
using UnityEngine;
using Match2.Views;

namespace Traveling
{
    public class TravelingAnimateApplyLevelAbilityTask : AnimateApplyLevelAbilityTask
    {
        private readonly LevelAbilityAnimationPreferences _animationPreferences;

        public TravelingAnimateApplyLevelAbilityTask(AbilityItemView levelAbilityView, BaseItemView targetItemView, LevelAbilityAnimationPreferences animationPreferences) : base(levelAbilityView, targetItemView)
        {
            _animationPreferences = animationPreferences;
        }
        
        private bool IsAnimationDone { get; set; }

        protected override IEnumerator Animate()
        {
            // The flag is reset so a repeated run of Animate waits for its own sequence rather
            // than seeing a flag left true by an earlier one.
            IsAnimationDone = false;

            Transform viewTransform = LevelAbilityView.transform;
            Transform targetTransform = TargetItemView.transform;

            // The scale is reset to one so the later DOScale always starts from full size. With
            // the defaults, it shrinks from 1 to 0.8.
            viewTransform.localScale = Vector3.one;

            yield return new TaskWait(_animationPreferences.JumpInitialDelay);

            // The target position goes through CameraHelper before the distance is measured, so
            // the distance check and the jump both use the converted position.
            Vector3 targetPosition = CameraHelper.ConvertLocationObjectPosition(targetTransform.position);
            float distance = Vector3.Distance(viewTransform.position, targetPosition);
            Sequence sequence = DOTween.Sequence();
            sequence
                      .Append(viewTransform
                                .DOJump(targetPosition + _animationPreferences.JumpTargetPositionOffset, GetPowerByDistance(distance), 1,
                                        GetDurationByDistance(distance), false)
                                .SetEase(GetEaseByDistance(distance))
                      )
                      .Append(viewTransform
                                .DOScale(_animationPreferences.JumpTargetScale, 0.1f)
                      )
                      .OnComplete(()=>IsAnimationDone = true);

            // One TaskNextTick instance is reused for every pass of the wait loop.
            TaskNextTick frameWaiter = new TaskNextTick();
            while( !IsAnimationDone )
            {
                yield return frameWaiter;
            }

            yield return new TaskWait(_animationPreferences.JumpBeforeDownDelay);

            LevelAbilityView.Animation = "LevelAbilityDown";
        }

        private float GetDurationByDistance(float distance)
        {
            // The comparison is strict less-than, so a distance exactly equal to the limit counts
            // as far. The same rule holds in the ease and power helpers below.
            if( distance < _animationPreferences.JumpDistanceLimit )
            {
                return _animationPreferences.JumpNearDuration;
            }

            return _animationPreferences.JumpFarDuration;
        }

        private Ease GetEaseByDistance(float distance)
        {
            if( distance < _animationPreferences.JumpDistanceLimit )
            {
                return _animationPreferences.JumpNearEase;
            }

            return _animationPreferences.JumpFarEase;
        }

        private float GetPowerByDistance(float distance)
        {
            if( distance < _animationPreferences.JumpDistanceLimit )
            {
                return _animationPreferences.JumpNearPower;
            }

            return _animationPreferences.JumpFarPower;
        }
    }
}
