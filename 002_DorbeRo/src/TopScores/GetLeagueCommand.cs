/*
 * Loads the league for either the event with a pending reward or the current event, then stores it
 * and the current player in the model. With no args, it first refreshes reward availability and
 * continues from a one-shot IsRewardsAvailable change handler.
 */
using System.Linq;

namespace TopScores
{
    public class GetLeagueCommand : AbstractTopScoresCommand
    {
        public override void Execute(object args = null)
        {
            if (args == null)
            {
                Model.IsRewardsAvailable.OnChangedEvent += OnRewardAvailabilityChangedCallback;
                EventBus.Raise(new UpdateRewardsAvailabilityEvent());
            }
            else
            {
                UpdateLeagues();
            }
        }
        
        private void OnRewardAvailabilityChangedCallback(bool isRewardsAvailable)
        {
            Model.IsRewardsAvailable.OnChangedEvent -= OnRewardAvailabilityChangedCallback;
            UpdateLeagues();
        }
        
        private void UpdateLeagues()
        {
            // This relies on IsRewardsAvailable being set true only when an undispatched entry
            // exists. Otherwise Last would find no match.
            var currentEventId = Model.IsRewardsAvailable.Value
                ? Model.EventRewards.Collection.Last(r => !r.IsRewardDispatched.Value).EventId.Value
                : Model.EventId.Value;
            
            Repository.GetLeague(currentEventId, (success, league) =>
            {
                if (success)
                {
                    Model.League.Value = league;
                    Model.Player.Value =
                        Model.League.Value.Players.Collection.SingleOrDefault(p => p.IsCurrent.Value);
                }
                else
                {
                    // Failure still raises League's change event, so code waiting on it, such as
                    // InitCommand and ShowTopScoresCommand, continues.
                    Model.League.RaiseOnChanged();
                }
            });
        }
    }
}
