/*
 * Fetches the per-event reward states and decides whether an earlier event's reward is waiting for
 * the player. Unless args are given, it then requests a league refresh.
 */
using System.Linq;

namespace TopScores
{
    public class GetRewardsAvailabilityCommand : AbstractTopScoresCommand
    {
        public override void Execute(object args = null)
        {
            Repository.GetEventRewards((success, rewardStates) =>
            {
                Model.EventRewards.Collection = rewardStates;
                if (Model.EventRewards.Collection != null)
                {
                    var currentRewardState =
                        Model.EventRewards.Collection.LastOrDefault(c => c.IsRewardDispatched.Value == false);

                    // True only after the tutorial is Done and the newest undispatched entry
                    // belongs to another event. For example, current event 7 with event 6 still
                    // undispatched gives true.
                    Model.IsRewardsAvailable.Value = Model.Tutorial.Value == Tutorials.Done && 
                                                     currentRewardState != null &&
                                                     currentRewardState.IsRewardDispatched.Value == false &&
                                                     currentRewardState.EventId.Value != Model.EventId.Value;
                }
                else
                {
                    // A null list still raises both change events, so waiting subscribers such as
                    // GetLeagueCommand are released.
                    Model.EventRewards.RaiseOnChanged();
                    Model.IsRewardsAvailable.RaiseOnChanged();
                }

                // Any non-null args skip the GetLeaguesEvent, so callers can refresh availability
                // alone.
                if (args == null)
                {
                    EventBus.Raise(new GetLeaguesEvent());
                }
            });
        }
    }
}
