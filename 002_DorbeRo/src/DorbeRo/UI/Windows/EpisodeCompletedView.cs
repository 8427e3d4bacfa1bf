/*
 * Concrete discrete message view for the episode-completed window. It adds nothing to its base.
 */
namespace DorbeRo.UI.Windows
{
    public class EpisodeCompletedView : DiscreteMessageView { }
}
