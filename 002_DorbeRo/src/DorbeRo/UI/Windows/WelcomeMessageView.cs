namespace DorbeRo.UI.Windows
{
    /// <summary>
    /// Marker view type for the welcome popup.
    /// </summary>
    public class WelcomeMessageView : DiscreteMessageView { }
}
