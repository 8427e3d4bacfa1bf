/*
 * Handles a first-time level win while the event is available. It turns the attempt count into
 * tickets through the matching cup, submits them as event progress, moves past the PlayLevel
 * start-flow step and raises a ticket reward drop.
 */
using System.Collections.Generic;
using System.Linq;
using Events;

namespace TopScores
{
	public class SubmitEventProgressCommand : AbstractTopScoresCommand
	{
		public UpdateLeagueCommand UpdateLeagueCommand
		{
			get { return DependencyInjector.Resolve<UpdateLeagueCommand>(); }
		}

		public override void Execute(object args = null)
		{
			var evnt = args as LevelCompletedEvent;
			if (evnt == null)
			{
				return;
			}
			if (evnt.ComplitionType != CompletionType.WIN)
			{
				return;
			}
			if (!Model.IsEventAvailable.Value)
			{
				return;
			}
			if (!evnt.IsFirstCompletion)
			{
				return;
			}

			var eventId = Model.EventId.Value;
			var attempts = evnt.FirstCompletionAttemts;
			// Takes the first cup whose Attempts equals the attempt count, or the last cup when
			// none match; for example, 7 attempts against cups for 1, 2 and 3 gives the last cup.
			var cupForLevel = Model.Cups.Collection.FirstOrDefault(c => c.Attempts.Value == attempts) ?? Model.Cups.Collection.Last();
			var tickets = cupForLevel.Tickets.Value;
			
			// The league update runs in the callback whatever success reports.
			Repository.SetEventProgress(eventId, tickets, success =>
			{
				UpdateLeagueCommand.Execute();
			});

			if (Model.StartFlowState.Value == StartFlowStates.PlayLevel)
			{
				Model.StartFlowState.Value++;
				Repository.SetStartFlowState(Model.StartFlowState.Value, success => { });
			}
			
			EventBus.Raise(new RewardDropEvent(new List<RewardItem>
			{
				new RewardItem {id = GeneralItemId.Ticket, quantity = tickets}
			}));
		}
	}
}
