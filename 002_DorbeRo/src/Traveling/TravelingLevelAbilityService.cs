/*
 * Replaces the base level-ability service's animation tasks with Traveling versions that carry
 * LevelAbilityAnimationPreferences. The preferences are handed over when each task is created, so
 * SetAnimationPreferences must be called before an ability animates, and tasks made earlier keep
 * the value they were given.
 */
using DG.Tweening;
using Match2.Data;
using Match2.Services;
using Match2.Services.Threads;
using Match2.Services.TimerEvents;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;

namespace Traveling
{
    public class TravelingLevelAbilityService : LevelAbilityService
    {
        private LevelAbilityAnimationPreferences _animationPreferences;

        public TravelingLevelAbilityService() { }

        protected override AnimateApplyLevelAbilityTask GenerateAnimateApplyLevelAbilityTask(AbilityItemView abilityComponent, BaseItemView laItemView)
        {
            return new TravelingAnimateApplyLevelAbilityTask(abilityComponent, laItemView, _animationPreferences);
        }

        protected override FinalizeAnimateLevelAbilityTask GetFinalizeAnimateLevelAbilityTask(AbilityItemView laView, BaseItemView targetView)
        {
            return new TravelingFinalizeAnimateLevelAbilityTask(laView, targetView, _animationPreferences);
        }

        public void SetAnimationPreferences(LevelAbilityAnimationPreferences preferences)
        {
            _animationPreferences = preferences;
        }
    }
}
