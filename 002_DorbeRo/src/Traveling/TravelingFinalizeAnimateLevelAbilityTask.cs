/*
 * Finishes a level-ability animation by waiting the configured JumpFinalizeDelay (0.8 s by
 * default) in OnFinalize. The override does nothing besides this wait.
 */
using System.Collections;

using Match2.Services;
using Match2.Tasks;

using UnityEngine;
using Match2.Views;

namespace Traveling
{
    public class TravelingFinalizeAnimateLevelAbilityTask : FinalizeAnimateLevelAbilityTask
    {
        private readonly LevelAbilityAnimationPreferences _animationPreferences;

        public TravelingFinalizeAnimateLevelAbilityTask(AbilityItemView levelAbilityView, BaseItemView targetItemView, LevelAbilityAnimationPreferences animationPreferences) : base(levelAbilityView, targetItemView)
        {
            _animationPreferences = animationPreferences;
        }

        protected override IEnumerator OnFinalize()
        {
            yield return new TaskWait(_animationPreferences.JumpFinalizeDelay);
        }
    }

}
