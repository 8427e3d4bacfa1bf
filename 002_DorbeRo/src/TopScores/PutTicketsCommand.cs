/*
 * Awards tickets for a level's first win while the event is available. The attempt count picks a
 * cup, the cup's ticket value is saved for the current event, and the same amount is queued
 * through StoreRewardsToDropEvent. A winning level also advances the PlayLevel tutorial step.
 */
using System.Collections.Generic;
using System.Linq;
using Events;

namespace TopScores
{
    public class PutTicketsCommand : AbstractTopScoresCommand
    {
        public override void Execute(object args = null)
        {
            var levelCompleteEvent = args as LevelCompletedEvent;

            if (levelCompleteEvent == null)
            {
                CustomDebugLogger.DebugLogger.E("[PutTicketsCommand] Level Complete Event Is Empty, skip");
                return;
            }
            
            // only complete levels allow to put tickets
            if (levelCompleteEvent.ComplitionType != LevelComplitionTypes.Complete)
            {
                CustomDebugLogger.DebugLogger.D("[PutTicketsCommand] Level is not win, skip");
                return;
            }
            
            // we should check event status as last completed level could be from any other type
            if (Model.IsEventAvailable.Value == false)
            {
                CustomDebugLogger.DebugLogger.D("[PutTicketsCommand] event is not available, skip");
                return;
            }
            
            if (levelCompleteEvent.IsFirstCompletion == false)
            {
                CustomDebugLogger.DebugLogger.D("[PutTicketsCommand] level win is not first time, skip");
                return;
            }

            var eventId = Model.EventId.Value + 0;
            var attempts = levelCompleteEvent.FirstCompletionAttemts + 0;
            
            // The cup whose Attempts matches is used, otherwise the last cup. For example, 7
            // attempts with cups for 1 to 3 attempts takes the last cup's tickets. Cups must not
            // be empty.
            var cup = Model.Cups.Collection.FirstOrDefault(c => c.Attempts.Value == attempts) ?? Model.Cups.Collection.Last();

            var tickets = cup.Tickets.Value;
            // The league refresh runs after the save whatever its success flag.
            Repository.PutTickets(eventId, tickets, success =>
            {
                EventBus.Raise(new GetLeaguesEvent());
            });

            // The PlayLevel step moves to the next enum value on the first qualifying win, without
            // waiting for the ticket save.
            if (Model.Tutorial.Value == Tutorials.PlayLevel)
            {
                Model.Tutorial.Value++;
                Repository.PutTutorial(Model.Tutorial.Value, success => {});
            }
            // The reward is queued right away, before the ticket save returns, with the cup's
            // ticket count as its amount.
            EventBus.Raise(new StoreRewardsToDropEvent(new List<DorbeRo.RewardDrop.Reward>{new DorbeRo.RewardDrop.Reward(20,tickets)}));
        }
    }
}
