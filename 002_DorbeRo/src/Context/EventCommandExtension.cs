/*
 * Registers the one EventCommandMap instance in the context's injector as both EventCommandMap and
 * IEventCommandMap, so a request for either type receives the same object.
 */
using Commands;

namespace Context
{
    public class EventCommandExtension : IExtension
    {
        private EventCommandMap _commands;

        public EventCommandExtension(EventCommandMap commands)
        {
            _commands = commands;
        }
        public void Extend(IContext context)
        {
            context.Injector.Map<EventCommandMap>().ToValue(_commands);
            context.Injector.Map<IEventCommandMap>().ToValue(_commands);
        }
    }
}
