/*
 * Left-side variant of the info point view, adding no members.
 */
namespace Traveling.UI.Windows
{
    public class InfoPointWindowLeftSideView : InfoPointWindowView
    {
        
    }
}
