/*
 * Registers the EventDispatcher given to the constructor in the context's injector under both
 * IEventDispatcher and EventDispatcher, so either lookup yields the same dispatcher instance.
 */
namespace Context
{
    public class EventDispatcherExtension : IExtension
    {
        private Events.EventDispatcher _eventDispatcher;

        public EventDispatcherExtension(Events.EventDispatcher eventDispatcher)
        {
            _eventDispatcher = eventDispatcher;
        }
        public void Extend(IContext context)
        {
            context.Injector.Map<Events.IEventDispatcher>().ToValue(_eventDispatcher);
            context.Injector.Map<Events.EventDispatcher>().ToValue(_eventDispatcher);
        }
    }
}
