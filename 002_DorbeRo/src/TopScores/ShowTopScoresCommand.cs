/*
 * Chooses which TopScores screen to show (results, intro, rules or standings) from the rewards,
 * event and tutorial state. It then refreshes the league and queues a popup that switches to that
 * state. Nothing happens before initialization or without an internet connection.
 */
using Events;
using TelreVex.MagicBakery;

namespace TopScores
{
    public class ShowTopScoresCommand : AbstractTopScoresCommand
    {
        /// <summary>
        /// The chosen state and priority are kept in fields for the league callback.
        /// </summary>
        private StateType _stateToShow;
        private EPopUpPriority _priorityToShow;
        
        public override void Execute(object args = null)
        {
            if (Model.IsEventInitialized.Value == false)
                return;
            
            if (ServerManager.Instance.IsActiveInternetConnection(true) == false)
                return;
            
            _stateToShow = StateType.none;
            _priorityToShow = EPopUpPriority.None;
            
            // Pending rewards take precedence over the running event.
            if (Model.IsRewardsAvailable.Value)
            {
                _stateToShow = StateType.TopScoresResults;
                _priorityToShow = EPopUpPriority.TopScoresResults;
            }
            else if (Model.IsEventAvailable.Value)
            {
                // Tutorial steps up to PlayLevel show the intro and Rules shows the rules. Any
                // other step needs standings.
                if (Model.Tutorial.Value == Tutorials.None ||
                    Model.Tutorial.Value == Tutorials.Intro ||
                    Model.Tutorial.Value == Tutorials.ChooseName ||
                    Model.Tutorial.Value == Tutorials.PlayLevel)
                {
                    _stateToShow = StateType.TopScoresIntro;
                    _priorityToShow = EPopUpPriority.TopScoresIntro;
                }
                else if (Model.Tutorial.Value == Tutorials.Rules)
                {
                    _stateToShow = StateType.TopScoresRules;
                    _priorityToShow = EPopUpPriority.TopScoresRules;
                }
                else
                {
                    // Standings need a loaded player list; without one nothing is queued.
                    if (Model.League == null || Model.League.Value == null ||
                        Model.League.Value.Players == null || Model.League.Value.Players.Collection == null)
                    {
                        return;
                    }
                    _stateToShow = StateType.TopScoresStanding;
                    _priorityToShow = EPopUpPriority.TopScoresStanding;
                }
            }

            // Both stay at their none values when neither rewards nor the event are available, so
            // no popup is queued.
            if (_stateToShow != StateType.none && _priorityToShow != EPopUpPriority.None)
            {
                // The league change event also fires when a fetch fails, so the popup is queued
                // either way.
                Model.League.OnChangedEvent += OnLeagueUpdatedCallback;
                EventBus.Raise(new GetLeaguesEvent());
            }
        }

        private void OnLeagueUpdatedCallback(League league)
        {
            Model.League.OnChangedEvent -= OnLeagueUpdatedCallback;
            EventBus.Raise(new ShowPopUpEvent(_stateToShow, _priorityToShow, 
                ()=> !StateManager.Instance.isOpeningState && !TutorialMetaGame.IsAnyTutorialActive, () =>
                {
                    StateManager.Instance.ChangeState(_stateToShow);
                }));
        }
    }
}
