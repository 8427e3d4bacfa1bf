/*
 * Fetches the current event id and expiry date and decides whether the event is available, logging
 * an analytics event when it is.
 */
using System;

namespace TopScores
{
	public class UpdateEventAvailabilityCommand : AbstractTopScoresCommand
	{
		public override void Execute(object args = null)
		{
			Repository.GetEventProgress(((success, eventId, expireDate) =>
			{
				if (success)
				{
					Model.EventId.Value = eventId;
					Model.EventExpirationTime.Value = expireDate;
					// The event is available only if it has not expired, the player level reaches
					// the required level, no earlier rewards are waiting, and the id is positive;
					// for example, level 9 against a required 10 gives false.
					Model.IsEventAvailable.Value = DateTime.UtcNow < Model.EventExpirationTime.Value
					                               && Model.PlayerLevel.Value >= Model.RequiredLevel.Value
					                               && !Model.IsRewardsAvailable.Value
					                               && Model.EventId.Value > 0;
					if (Model.IsEventAvailable.Value)
					{
						AnalyticService.EventAvailable(AnalyticsConstantEvents.Locations.TopScores.ToString());
					}
				}
				else
				{
					// On failure the id is reset to 0 and the event is marked unavailable.
					Model.EventId.Value = 0;
					Model.IsEventAvailable.Value = false;
				}
			}));
		}
	}
}
