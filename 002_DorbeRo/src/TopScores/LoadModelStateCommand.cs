/*
 * Fills the top scores model, first from repository values and then through a chain of remote
 * update commands. In each step, a handler subscribes to the model property the next command
 * changes. On the first change it unsubscribes and starts the following step. The order is: event
 * availability, start flow state, rewards availability, league, overdue reward handling. The last
 * change to reward states sets IsEventInitialized, which CheckStartFlowStateCommand waits for. If
 * a step's property never changes, the chain stops there.
 */
using System.Collections.Generic;
using System.Linq;

namespace TopScores
{
	public class LoadModelStateCommand : AbstractTopScoresCommand
	{
		private UpdateEventAvailabilityCommand UpdateEventAvailabilityCommand => DependencyInjector.Resolve<UpdateEventAvailabilityCommand>();
		private UpdateRewardsAvailabilityCommand UpdateRewardsAvailabilityCommand => DependencyInjector.Resolve<UpdateRewardsAvailabilityCommand>();
		private UpdateLeagueCommand UpdateLeagueCommand => DependencyInjector.Resolve<UpdateLeagueCommand>();
		private UpdatePlayerLevelCommand UpdatePlayerLevelCommand => DependencyInjector.Resolve<UpdatePlayerLevelCommand>();
		private UpdateStartFlowStateCommand UpdateStartFlowStateCommand => DependencyInjector.Resolve<UpdateStartFlowStateCommand>();
		private UtilizeOverdueRewardsCommand UtilizeOverdueRewardsCommand => DependencyInjector.Resolve<UtilizeOverdueRewardsCommand>();

		public override void Execute(object args = null)
		{
			// The repository is initialized before any value is read from it.
			Repository.Init();
			LoadLocalData();
		}
		
		private void LoadRemoteData()
		{
			// Subscribing before Execute means a change raised during the call is still caught.
			Model.EventId.OnChangedEvent += UpdateStartFlow;
			UpdateEventAvailabilityCommand.Execute();
		}
		
		private void UpdateStartFlow(long eventId)
		{
			Model.EventId.OnChangedEvent -= UpdateStartFlow;
			Model.StartFlowState.OnChangedEvent += UpdateRewardsAvailability;
			UpdateStartFlowStateCommand.Execute();
		}
		
		private void UpdateRewardsAvailability(StartFlowStates startFlowState)
		{
			Model.StartFlowState.OnChangedEvent -= UpdateRewardsAvailability;
			Model.EventRewardStates.OnChangedEvent += UpdateLeagues;
			UpdateRewardsAvailabilityCommand.Execute();
		}
		
		private void UpdateLeagues(IEnumerable<EventRewardState> eventRewardStates)
		{
			Model.EventRewardStates.OnChangedEvent -= UpdateLeagues;
			Model.League.OnChangedEvent += UtilizeOldRewards;
			UpdateLeagueCommand.Execute();
		}

		private void UtilizeOldRewards(League league)
		{
			Model.League.OnChangedEvent -= UtilizeOldRewards;
			// The current player is the one flagged IsCurrent in the league, or null when there is
			// no league or no flagged player. SingleOrDefault throws if more than one is flagged.
			Model.Player.Value = Model.League.Value?.Players.Collection.SingleOrDefault(c => c.IsCurrent.Value);
			// EventRewardStates is subscribed again here. UpdateLeagues has already removed its
			// handler, so only this handler responds.
			Model.EventRewardStates.OnChangedEvent += SubmitEventInitialized;
			UtilizeOverdueRewardsCommand.Execute();
		}
		
		private void SubmitEventInitialized(IEnumerable<EventRewardState> eventRewardStates)
		{
			Model.EventRewardStates.OnChangedEvent -= SubmitEventInitialized;
			Model.IsEventInitialized.Value = true;
		}

		private void LoadLocalData()
		{
			Model.UserActivationTime.Value = Repository.GetUserActivationTime();
			Model.Rewards.Collection = Repository.GetRewards();
			Model.Cups.Collection = Repository.GetCups();
			Model.RequiredLevel.Value = Repository.GetRequiredLevel();
			Model.MaxRewardedPosition.Value = Repository.GetMaxRewardedPosition();
			Model.PlayerId.Value = Repository.GetPlayerId();
			Model.PlayerName.Value = Repository.GetPlayerName();
			// The player level is updated from local data before the remote chain starts.
			UpdatePlayerLevelCommand.Execute();
			LoadRemoteData();
		}		
	}
}
