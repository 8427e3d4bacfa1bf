using System.Collections;
using System.Collections.Generic;
using Base.Extensions;
using DG.Tweening;
using Match2.Services;
using Match2.Tasks;
using Match2.Utilities;
using UnityEngine;
using Match2.Views;

namespace Traveling
{
    public class TravelingDynamicAnimateApplyLevelAbilityTask : AnimateApplyLevelAbilityTask
    {
        private readonly LevelAbilityAnimationPreferences _animationPreferences;

        public TravelingDynamicAnimateApplyLevelAbilityTask(AbilityItemView levelAbilityView, BaseItemView targetItemView, LevelAbilityAnimationPreferences animationPreferences) : base(levelAbilityView, targetItemView)
        {
            _animationPreferences = animationPreferences;
        }

        protected override IEnumerator Animate()
        {
            yield break;
        }

        /// <summary>
        /// Returns how far now lies between activation and finish, clamped to 0 to 1. Example:
        /// activation 2, finish 4, now 3 gives 0.5.
        /// </summary>
        private float CalculateTimeLerpFactor(float now, float activationTime, float finishTime)
        {
            //> Difference between finish time and activation time
            float finactDelta = finishTime - activationTime;

            //> Difference between now and activation time
            float nowactDelta = now - activationTime;

            //> We get lerp factor that shows how much percent now is from activation to finish
            float lerpFactor = nowactDelta / finactDelta;

            //> Clamp that factor to be in range [0..1]
            float clampedFactor = Mathf.Clamp(lerpFactor, 0f, 1f);

            return clampedFactor;
        }
    }
}
