/*
 * Services context that swaps in the Traveling level-ability and goal services when nested
 * services are replaced.
 */
using Match2.Services;

namespace Traveling
{
    public class TravelingMatch2ServicesContext : ServicesContext
    {
        public TravelingMatch2ServicesContext() { }

        protected override void ReplaceNestedServices()
        {
            ReplaceService<LevelAbilityService, TravelingLevelAbilityService>();
            ReplaceService<GoalService, TravelingGoalService>();
        }
    }
}
