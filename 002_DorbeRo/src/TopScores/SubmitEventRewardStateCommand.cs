/*
 * Marks the newest reward state as dispatched, saves all states, and resets the start flow to
 * Initial. It then refreshes reward availability, and after the first change notice reruns the
 * start-flow check as if the Main scene had loaded from Welcome.
 */
using System.Linq;

namespace TopScores
{
	public class SubmitEventRewardStateCommand : AbstractTopScoresCommand
	{
		UpdateRewardsAvailabilityCommand UpdateRewardsAvailabilityCommand
		{
			get { return DependencyInjector.Resolve<UpdateRewardsAvailabilityCommand>(); }
		}

		CheckStartFlowStateCommand CheckStartFlowStateCommand
		{
			get { return DependencyInjector.Resolve<CheckStartFlowStateCommand>(); }
		}

		public override void Execute(object args = null)
		{
			// The newest entry is marked dispatched even if it was already dispatched.
			var lastReward = Model.EventRewardStates.Collection.Last();
			lastReward.IsRewardDispatched.Value = true;
			Repository.SetEventRewardState(Model.EventRewardStates.Collection.ToList(), success =>
			{
				Model.StartFlowState.Value = StartFlowStates.Initial;
				Repository.SetStartFlowState(Model.StartFlowState.Value, s =>
				{
					Model.EventRewardStates.RaiseOnChanged();
					// Subscribes before the update runs so the change notice it raises is caught;
					// the handler removes itself and fires only once.
					Model.IsRewardsAvailable.OnChangedEvent += OnRewardAvailabilityChangedCallback;
					UpdateRewardsAvailabilityCommand.Execute();
				});
			});
		}

		void OnRewardAvailabilityChangedCallback(bool isRewardsAvailable)
		{
			Model.IsRewardsAvailable.OnChangedEvent -= OnRewardAvailabilityChangedCallback;
			CheckStartFlowStateCommand.Execute(new Events.SceneLoadedEvent("Welcome", "Main"));
		}
	}
}
