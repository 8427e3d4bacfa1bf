namespace Traveling.UI.Windows
{
    /// <summary>
    /// Mediator for the right-side layout variant, which adds nothing to the base mediator.
    /// </summary>
    public class InfoPointWindowRightSideMediator : InfoPointWindowMediator<InfoPointWindowRightSideView, InfoPointWindowData>
    {
        
    }
}
