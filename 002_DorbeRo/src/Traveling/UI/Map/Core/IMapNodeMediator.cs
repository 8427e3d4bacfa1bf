/*
 * The mediator receives the view and model as plain objects, so implementations must cast them.
 */
namespace Traveling.UI.Map.Core
{
    public interface IMapNodeMediator
    {
        void Update(object view, object model);
    }
}
