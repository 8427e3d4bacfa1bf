using Injection;
using DorbeRo.Managers.Analytics;
using DorbeRo.UI.Windows;

namespace DorbeRo.UI.Windows
{
    /// <summary>
    /// Welcome discrete message window with 150-character pages. Its Close reports the welcome
    /// tutorial pop-up to analytics and then invokes the caller's doneCallback instead of running
    /// the base close.
    /// </summary>
    public class WelcomeMessageMediator : DiscreteMessageMediator<WelcomeMessageView>
    {
        [Inject]
        private TutorialAnalyticsManager _tutorialAnalyticsManager;
        protected override string GetDiscreteMessageText()
        {
            return _localizationManager.Localize("INFO_MESSAGE_EPISODE_GREATING"); 
        }

        /// <summary>
        /// Data must be a WelcomeMessageData with a non-null doneCallback. Otherwise the cast
        /// throws, or the invocation throws a null reference exception.
        /// </summary>
        protected override void Close(bool byIconClick = false)
        {
            _tutorialAnalyticsManager.TryReportPopUpTutorialState(
                AnalyticsTutorialState.PopUpTypeTutorial.WelcomeMessage);
            ((WelcomeMessageData)Data).doneCallback();
        }

        protected override int GetCharactersCountInPage()
        {
            return 150;
        }
    }
}
