/*
 * Marks stale event rewards as dispatched. Every undispatched entry for another event than the
 * newest entry is marked, and so is the newest entry itself when it belongs to a past event and
 * the overdue period since last seen has passed. Each path raises EventRewards' change event,
 * directly or after saving, and InitCommand waits on that event.
 */
using System.Collections.Generic;
using System.Linq;

namespace TopScores
{
    public class UtilizeOverdueRewardsCommand : AbstractTopScoresCommand
    {
        public override void Execute(object args = null)
        {
            // A null list still raises the change event so the init chain is not left waiting.
            if (Model.EventRewards.Collection == null)
            {
                Model.EventRewards.RaiseOnChanged();
                return;
            }
            
            // Entries are compared against the last entry in the list.
            var lastEventReward = Model.EventRewards.Collection.LastOrDefault();
            var updatedRewards = new List<EventReward>();
            foreach (var rewardState in Model.EventRewards.Collection)
            {
                if (lastEventReward != null && rewardState.EventId != lastEventReward.EventId &&
                    rewardState.IsRewardDispatched.Value == false)
                {
                    rewardState.IsRewardDispatched.Value = true;
                    updatedRewards.Add(rewardState);
                }
            }

            // For example, last seen on day 10 with a 3-day overdue time: from day 13 on, a newest
            // reward from an ended event is marked dispatched here without being granted.
            if (lastEventReward != null && 
                lastEventReward.EventId.Value != Model.EventId.Value && 
                System.DateTime.UtcNow > Repository.GetLastSeenDate() + Repository.GetRewardOverdueTime())
            {
                // The newest entry is marked as dispatched and added to the change list.
                lastEventReward.IsRewardDispatched.Value = true;
                updatedRewards.Add(lastEventReward);
            }
            
            // The list is saved only when some entry changed, and the change event follows the
            // save callback.
            if (updatedRewards.Count > 0)
            {
                Repository.PutEventRewards(Model.EventRewards.Collection.ToList(), (success) =>
                {
                    Model.EventRewards.RaiseOnChanged();
                });
            }
            else
            {
                Model.EventRewards.RaiseOnChanged();
            }
        }
    }
}
