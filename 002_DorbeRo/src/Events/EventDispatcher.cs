/*
 * Dispatcher for plain Event objects that inherits storage and dispatch from
 * EventDispatcher<Event> and implements IEventDispatcher<Event> explicitly, each member forwarding
 * to the inherited method of the same name.
 */
using System;

namespace Events
{
    public class EventDispatcher : EventDispatcher<Event>, IEventDispatcher<Event>, IEventDispatcher
    {
        public EventDispatcher()
        {
        }
        void IEventDispatcher<Event>.AddEventListener(string type, Action<Event> listener)
        {
            AddEventListener(type, listener);
        }
        void IEventDispatcher<Event>.RemoveEventListener(string type, Action<Event> listener)
        {
            RemoveEventListener(type, listener);
        }
        void IEventDispatcher<Event>.RemoveEventListeners(string type)
        {
            RemoveEventListeners(type);
        }
        void IEventDispatcher<Event>.RemoveEventListeners()
        {
            RemoveEventListeners();
        }
        void IEventDispatcher<Event>.DispatchEvent(Event eventObject)
        {
            DispatchEvent(eventObject);
        }
        /// <summary>
        /// args arrives as an array and is passed straight into the params parameter, so it is not
        /// wrapped a second time.
        /// </summary>
        void IEventDispatcher<Event>.DispatchEvent(string type, object data, object[] args)
        {
            DispatchEvent(type, data,args);
        }
        bool IEventDispatcher<Event>.HasEventListener(string type)
        {
            return HasEventListener(type);
        }
    }
}
