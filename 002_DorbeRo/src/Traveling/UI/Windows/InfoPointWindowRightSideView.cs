namespace Traveling.UI.Windows
{
    /// <summary>
    /// Right-side layout variant, which adds nothing to the base view.
    /// </summary>
    public class InfoPointWindowRightSideView : InfoPointWindowView
    {
        
    }
}
