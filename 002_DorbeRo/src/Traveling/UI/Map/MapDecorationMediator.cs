/*
 * Mediator for decoration nodes; both Update and UnMediate leave the view and model untouched.
 */
using Traveling.UI.Map.Core;

namespace Traveling.UI.Map
{
    public class MapDecorationMediator : IMapNodeMediator
    {
        public void Update(object view, object model)
        {
            
        }

        public void UnMediate()
        {
        }
    }
}
