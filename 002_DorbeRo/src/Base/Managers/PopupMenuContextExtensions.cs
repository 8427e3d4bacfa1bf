/*
 * Registers the popup menu services with a context: PopupMenuMediatorManager is linked as the
 * IMenuMediatorManager implementation, and PopupMenuMediatorConfiguration is installed by type.
 */
using Context;

namespace Base.Managers
{
    public class PopupMenuContextExtensions : IExtension
    {
        public void Extend(IContext context)
        {
            context.Install(new Link<PopupMenuMediatorManager, IMenuMediatorManager>(null));
            context.Install(typeof(PopupMenuMediatorConfiguration));
        }
    }
    
}
