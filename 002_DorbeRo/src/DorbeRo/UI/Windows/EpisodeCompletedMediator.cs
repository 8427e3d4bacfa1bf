using Managers;

namespace DorbeRo.UI.Windows
{
    /// <summary>
    /// Discrete message window that shows the localized new-episode text at the base page size.
    /// </summary>
    public class EpisodeCompletedMediator : DiscreteMessageMediator<EpisodeCompletedView>
    {
        protected override string GetDiscreteMessageText()
        {
            return _localizationManager.Localize("INFO_MESSAGE_OPEN_NEW_EPISODE");
        }
    }
}
