/*
 * Loads local TopScores settings, then runs a chain of remote updates: event availability,
 * tutorial, rewards availability, league, and overdue-reward cleanup, finally marking the model
 * initialized. Each step subscribes a one-shot handler to the model property that the next event
 * updates, raises that event, and unsubscribes inside the handler. The chain therefore advances
 * only when that property signals a change. Handler parameters are ignored, and values are read
 * from the model instead.
 */
using System.Linq;
using Events;

namespace TopScores
{
    public class InitCommand : AbstractTopScoresCommand
    {
        public override void Execute(object args = null)
        {
            // Local data is requested first because event availability reads RequiredLevel and
            // PlayerLevel.
            GetLocalData();

            GetRemoteData();
        }

        private void GetRemoteData()
        {
            // The handler is subscribed before the event is raised, so a change fired during
            // synchronous handling is not missed.
            Model.EventId.OnChangedEvent += GetTutorial;
            EventBus.Raise(new UpdateEventAvailabilityEvent());
        }

        private void GetTutorial(long eventId)
        {
            Model.EventId.OnChangedEvent -= GetTutorial;
            Model.Tutorial.OnChangedEvent += UpdateRewardsAvailability;
            EventBus.Raise(new UpdateTutorialEvent());
        }

        private void UpdateRewardsAvailability(Tutorials tutorial)
        {
            Model.Tutorial.OnChangedEvent -= UpdateRewardsAvailability;
            Model.IsRewardsAvailable.OnChangedEvent += UpdateLeagues;
            EventBus.Raise(new UpdateRewardsAvailabilityEvent());
        }

        private void UpdateLeagues(bool isRewardsAvailable)
        {
            Model.IsRewardsAvailable.OnChangedEvent -= UpdateLeagues;
            Model.League.OnChangedEvent += UtilizeOldRewards;
            EventBus.Raise(new GetLeaguesEvent());
        }

        private void UtilizeOldRewards(League league)
        {
            Model.League.OnChangedEvent -= UtilizeOldRewards;
            // League can be null here, because a failed fetch in GetLeagueCommand only raises the
            // change event.
            if (Model.League.Value != null)
            {
                Model.Player.Value =
                    Model.League.Value.Players.Collection.SingleOrDefault(c => c.IsCurrent.Value);
            }

            Model.EventRewards.OnChangedEvent += SubmitEventInitialized;
            EventBus.Raise(new UtilizeOverdueRewardsEvent());
        }

        private void SubmitEventInitialized(System.Collections.Generic.IEnumerable<EventReward> eventRewards)
        {
            Model.EventRewards.OnChangedEvent -= SubmitEventInitialized;
            // ResolveChangeAccountCommand waits for this flag, and ShowTopScoresCommand does
            // nothing until it is true.
            Model.IsEventInitialized.Value = true;
        }

        private void GetLocalData()
        {
            Model.UserActivationTime.Value = Repository.GetUserActivationTime();
            Model.Rewards.Collection = Repository.GetRewards();
            Model.Cups.Collection = Repository.GetCups();
            Model.RequiredLevel.Value = Repository.GetRequiredLevel();
            Model.MaxRewardedPosition.Value = Repository.GetMaxRewardedPosition();
            Model.PlayerId.Value = Repository.GetPlayerId();
            Model.PlayerName.Value = Repository.GetPlayerName();
            // Player level is filled in by GetPlayerLevelCommand through the event bus rather than
            // set here.
            EventBus.Raise(new UpdatePlayerLevelEvent());
        }
    }
}
