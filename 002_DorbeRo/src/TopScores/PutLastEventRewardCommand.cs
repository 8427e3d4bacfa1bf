/*
 * Marks the newest event reward as dispatched and saves the list. It then resets the tutorial to
 * Initial, saves that, and refreshes rewards availability. Once that changes, it raises a
 * scene-loaded event for Welcome and Main.
 */
using System.Linq;
using Events;

namespace TopScores
{
    public class PutLastEventRewardCommand : AbstractTopScoresCommand
    {
        public override void Execute(object args = null)
        {
            // Needs at least one entry, and only the newest is flagged. Both save callbacks
            // continue whatever their success flag.
            var lastEventReward = Model.EventRewards.Collection.Last();
            lastEventReward.IsRewardDispatched.Value = true;
            Repository.PutEventRewards(Model.EventRewards.Collection.ToList(), (success) =>
            {
                Model.Tutorial.Value = Tutorials.Initial;
                Repository.PutTutorial(Model.Tutorial.Value, (s) =>
                {
                    Model.EventRewards.RaiseOnChanged();
                    Model.IsRewardsAvailable.OnChangedEvent += OnRewardAvailabilityChangedCallback;
                    EventBus.Raise(new UpdateRewardsAvailabilityEvent());
                });
            });
        }
        
        private void OnRewardAvailabilityChangedCallback(bool isRewardsAvailable)
        {
            Model.IsRewardsAvailable.OnChangedEvent -= OnRewardAvailabilityChangedCallback;
            EventBus.Raise(new SceneLoadedEvent("Welcome", "Main"));
        }
    }
}
