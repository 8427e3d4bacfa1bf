/*
 * Fetches reward states and recomputes whether a reward is waiting for collection.
 */
using System.Linq;

namespace TopScores
{
	public class UpdateRewardsAvailabilityCommand : AbstractTopScoresCommand
	{
		UpdateLeagueCommand UpdateLeagueCommand
		{
			get { return DependencyInjector.Resolve<UpdateLeagueCommand>(); }
		}

		public override void Execute(object args = null)
		{
			Repository.GetEventRewardStates((success, rewardStates) =>
			{
				Model.EventRewardStates.Collection = rewardStates;
				if (Model.EventRewardStates.Collection != null)
				{
					var lastReward = Model.EventRewardStates.Collection.LastOrDefault(c => !c.IsRewardDispatched.Value);
					// True only when the start flow is Done and the newest undispatched state
					// belongs to an event other than the current one.
					Model.IsRewardsAvailable.Value = Model.StartFlowState.Value == StartFlowStates.Done
					                                 && lastReward != null
					                                 && !lastReward.IsRewardDispatched.Value
					                                 && !(lastReward.EventId.Value == Model.EventId.Value);
				}
				else
				{
					// With no states the value is left as it was, but change notices are still
					// raised so that listeners such as one-shot handlers run.
					Model.EventRewardStates.RaiseOnChanged();
					Model.IsRewardsAvailable.RaiseOnChanged();
				}
				
				// Null args chains into UpdateLeagueCommand; UpdateLeagueCommand passes a non-null
				// value to end the cycle.
				if (args == null)
				{
					UpdateLeagueCommand.Execute();
				}
			});
		}
	}
}
