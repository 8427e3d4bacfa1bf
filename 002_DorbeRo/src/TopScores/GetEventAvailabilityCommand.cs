/*
 * Asks the repository for the current event's id and expiry, stores both in the model, derives
 * whether the event is available, and reports availability to analytics.
 */
using System;

namespace TopScores
{
    public class GetEventAvailabilityCommand : AbstractTopScoresCommand
    {
        public override void Execute(object args = null)
        {
            Repository.GetExpireDate((success, eventId, expireDate) =>
            {
                if (success)
                {
                    Model.EventId.Value = eventId;
                    Model.EventExpirationTime.Value = expireDate;
                    // All four must hold: for example, an expiry in the future, PlayerLevel 5
                    // against RequiredLevel 3, no pending rewards and id 7 give true. This reads
                    // whatever IsRewardsAvailable holds right now.
                    Model.IsEventAvailable.Value = (DateTime.UtcNow < Model.EventExpirationTime.Value) &&
                                                   (Model.PlayerLevel.Value >= Model.RequiredLevel.Value) &&
                                                   (Model.IsRewardsAvailable.Value == false) &&
                                                   (Model.EventId.Value > 0);
                    if (Model.IsEventAvailable.Value)
                    {
                        AnalyticService.EventAvailable(AnalyticsConstantEvents.Locations.TopScores.ToString());
                    }
                }
                else
                {
                    // On failure the id is cleared to 0 and the event is marked unavailable, but
                    // the stored expiry is left as it was.
                    Model.EventId.Value = 0;
                    Model.IsEventAvailable.Value = false;
                }
            });
        }
    }
}
