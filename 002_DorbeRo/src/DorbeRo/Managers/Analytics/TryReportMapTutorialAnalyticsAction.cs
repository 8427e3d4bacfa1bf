/*
 * Carries one map-tutorial state and, when run, hands it to the injected tutorial analytics
 * manager; Do returns true even when the manager skips an already reported state.
 */
using MVC.Managers;
using Injection;
using DorbeRo.Managers.Analytics;

namespace DorbeRo.Managers.Analytics
{
    public class TryReportMapTutorialAnalyticsAction : ActionBase
    {
        private readonly AnalyticsTutorialState.MapTutorial _state;
        
        [Inject] private TutorialAnalyticsManager _tutorialAnalyticsManager;
        
        public TryReportMapTutorialAnalyticsAction(AnalyticsTutorialState.MapTutorial state)
        {
            _state = state;
        }

        public override bool Do()
        {
            _tutorialAnalyticsManager.TryReportMapTutorialState(_state);
            return true;
        }
    }
}
