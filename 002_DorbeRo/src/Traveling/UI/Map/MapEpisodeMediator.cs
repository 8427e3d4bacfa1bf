/*
 * Episode node mediator whose Update makes no change to the view.
 */
using Traveling.UI.Map.Core;

namespace Traveling.UI.Map
{
    public class MapEpisodeMediator : IMapNodeMediator
    {
        public void Update(object view, object model)
        {
            
        }
    }
}
