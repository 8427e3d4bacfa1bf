/*
 * Extension that installs StateDispatcher twice as named links, once under IStateDispatcher and
 * once under IStateListener.
 */
using Base;
using MVC;

namespace MVC
{
    public class StateExtensions : Context.IExtension
    {
        public void Extend(Context.IContext context)
        {
            var stateDispatcher = new Context.Link<StateDispatcher, IStateDispatcher>("stateDispatcher");
            context.Install(stateDispatcher);

            var stateListener = new Context.Link<StateDispatcher, IStateListener>("stateListener");
            context.Install(stateListener);

        }
    }
}
