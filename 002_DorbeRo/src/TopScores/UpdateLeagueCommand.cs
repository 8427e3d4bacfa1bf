/*
 * Loads league standings. With null args it first refreshes reward availability and loads the
 * league when that value next changes; any other args loads the league straight away.
 */
using System.Linq;

namespace TopScores
{
	public class UpdateLeagueCommand : AbstractTopScoresCommand
	{
		UpdateRewardsAvailabilityCommand UpdateRewardsAvailabilityCommand
		{
			get { return DependencyInjector.Resolve<UpdateRewardsAvailabilityCommand>(); }
		}

		public override void Execute(object args = null)
		{
			if (args == null)
			{
				// A one-shot handler; passing false keeps the rewards update from calling back
				// into this command, which would otherwise form a loop.
				Model.IsRewardsAvailable.OnChangedEvent += OnRewardAvailabilityChangedCallback;
				UpdateRewardsAvailabilityCommand.Execute(false);
			}
			else
			{
				UpdateLeagues();
			}
		}

		void OnRewardAvailabilityChangedCallback(bool isRewardsAvailable)
		{
			Model.IsRewardsAvailable.OnChangedEvent -= OnRewardAvailabilityChangedCallback;
			UpdateLeagues();
		}

		void UpdateLeagues()
		{
			// While rewards are waiting, loads the league of the newest undispatched event instead
			// of the current event.
			Repository.GetLeague(
				Model.IsRewardsAvailable.Value
					? Model.EventRewardStates.Collection.Last(r => !r.IsRewardDispatched.Value).EventId.Value
					: Model.EventId.Value,
				((success, league) =>
				{
					if (success)
					{
						Model.League.Value = league;
						// Player is the single entry flagged as current, or null when there is
						// none.
						Model.Player.Value = Model.League.Value.Players.Collection.SingleOrDefault(p => p.IsCurrent.Value);
						Model.IsEventActivated.Value = Model.League.Value.Players.Collection != null;
					}
				}));
		}
	}
}
