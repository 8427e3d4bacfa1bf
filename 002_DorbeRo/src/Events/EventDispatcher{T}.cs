using System;
using System.Collections.Generic;
using System.Linq;

namespace Events
{
    /// <summary>
    /// Keeps one multicast delegate per event type string.
    /// </summary>
    public class EventDispatcher<T> where T : Event
    {
        private readonly Dictionary<string, Action<T>> _eventListeners;

        public EventDispatcher()
        {
            _eventListeners = new Dictionary<string, Action<T>>();
        }
        /// <summary>
        /// Subscribes a new listener for the given type-specific event.
        /// </summary>
        public void AddEventListener(string type, Action<T> listener)
        {
            Action<T> value;
            if (_eventListeners.TryGetValue(type, out value))
            {
                // A listener that is already subscribed for the type is not added a second time.
                if (value.GetInvocationList().Contains(listener))
                {
                    return;
                }
                value += listener;
                _eventListeners[type] = value;
            }
            else
            {
                _eventListeners.Add(type, listener);
            }
        }
        /// <summary>
        /// Unsubscribes an existing listener for the given type-specific event.
        /// </summary>
        public void RemoveEventListener(string type, Action<T> listener)
        {
            if (_eventListeners.ContainsKey(type))
            {
                // Once the last listener is removed the delegate becomes null, and the key is
                // dropped so HasEventListener turns false.
                _eventListeners[type] -= listener;
                if (_eventListeners[type] == null)
                {
                    _eventListeners.Remove(type);
                }
            }
        }
        /// <summary>
        /// Removes all type-specific event listeners.
        /// </summary>
        public void RemoveEventListeners(string type)
        {
            _eventListeners.Remove(type);
        }

        public void RemoveEventListeners()
        {
            _eventListeners.Clear();
        }
        /// <summary>
        /// Dispatches an existing typed event to relevant listeners.
        /// </summary>
        public void DispatchEvent(T eventObject)
        {
            Action<T> listeners;
            // With no listener for its type, the event is neither dispatched nor disposed.
            if (_eventListeners.TryGetValue(eventObject.Type, out listeners))
            {
                // Sender is the dispatcher, not whoever called DispatchEvent.
                eventObject.Sender = this;
                // If a listener throws, the remaining listeners do not run and the event is never
                // disposed.
                listeners.Invoke(eventObject);
                if (!eventObject.IsDisposed)
                {
                    eventObject.Dispose();
                }
            }
        }
        /// <summary>
        /// Dispatch a new event or get one from pool.
        /// Variable 'args' use for set private field 'event' object, with initialize method
        /// </summary>
        /// <param name="type">Type of event</param>
        /// <param name="data">Data transfered to event</param>
        /// <param name="args">Initialization parameters</param>
        public void DispatchEvent(string type, object data = null, params object[] args)
        {
            // With no listener, nothing is taken from or returned to the pool.
            if (HasEventListener(type))
            {
                var eventObject = Event.FromPool<T>(type, data, args);
                DispatchEvent(eventObject);
                if (!eventObject.IsDisposed)
                {
                    eventObject.Dispose();
                }
                // The event goes back to the pool after dispatch, so listeners must not keep a
                // reference to it.
                Event.ToPool(eventObject);
            }
        }
        /// <summary>
        /// Checks if there is at least one listener for given event type
        /// </summary>
        public bool HasEventListener(string type)
        {
            return _eventListeners.ContainsKey(type);
        }
    }
}
