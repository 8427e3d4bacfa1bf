/*
 * Decoration node view with nothing beyond the base MapNodeView behaviour.
 */
using Traveling.UI.Map.Core;

namespace Traveling.UI.Map.NodeViews.Decoration
{
    public class MapDecorationView : MapNodeView
    {
        
    }
}
