/*
 * Match2 start behaviour that builds the Traveling services context and lets the host pass in the
 * finalization view and animation preferences. Start and OnDestroy do nothing, and Awake only
 * registers the instance.
 */
using Match2;
using Match2.Services;
using Match2.Views;

namespace Traveling
{
    public class TravelingMatch2StartBehaviour : Match2StartBehaviour
    {
        public TravelingMatch2StartBehaviour() { }

        protected override void Start() { }

        protected override void Awake()
        {
            Instance = this;
        }

        protected override ServicesContext CreateServicesContextInstance()
        {
            return new TravelingMatch2ServicesContext();
        }

        protected override void OnDestroy() { }

        public void SetMatch2FinalizationView(ViewHud view)
        {
            Services.Match2Finalization.SetView(view);
        }

        /// <summary>
        /// The cast throws if LevelAbility is not a TravelingLevelAbilityService, whereas the goal
        /// setter below silently skips a service of another type.
        /// </summary>
        public void SetLevelAbilityAnimationPreferences(LevelAbilityAnimationPreferences preferences)
        {
            ((TravelingLevelAbilityService)(object)Services.LevelAbility).SetAnimationPreferences(preferences);
        }

        public void SetGoalAnimationPreferences(GoalAnimationPreferences preferences)
        {
            var goal = Services.GoalService as TravelingGoalService;

            if(goal != null)
            {
                goal.SetAnimationPreferences(preferences);
            }
        }
    }
}
