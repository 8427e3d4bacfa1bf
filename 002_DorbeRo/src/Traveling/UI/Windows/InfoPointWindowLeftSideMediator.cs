/*
 * Binds the info point mediator to the left-side view, unchanged.
 */
namespace Traveling.UI.Windows
{
    public class InfoPointWindowLeftSideMediator : InfoPointWindowMediator<InfoPointWindowLeftSideView, InfoPointWindowData>
    {
        
    }
}
