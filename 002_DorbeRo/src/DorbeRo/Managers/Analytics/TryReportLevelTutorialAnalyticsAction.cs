/*
 * Carries one level-tutorial state and, when run, passes it to the injected tutorial analytics
 * manager, which skips states it has already sent; Do returns true whether or not anything was
 * sent.
 */
using MVC.Managers;
using Injection;
using DorbeRo.Managers.Analytics;
using DorbeRo.Managers.Analytics.TutorialAnalytics;

namespace DorbeRo.Managers.Analytics
{
    public class TryReportLevelTutorialAnalyticsAction : ActionBase
    {
        private readonly AnalyticsTutorialState.LevelTutorial _state;
        
       [Inject]private TutorialAnalyticsManager _tutorialAnalyticsManager;
        public TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial state)
        {
            _state = state;
        }
        
        public override bool Do()
        {
            _tutorialAnalyticsManager.TryReportLevelTutorialState(_state);
            return true;
        }
    }
}
