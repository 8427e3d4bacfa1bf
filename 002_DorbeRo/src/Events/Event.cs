/*
 * Carries an event's type string, payload and sender, and keeps a static per-type stack of spent
 * events for reuse. FromPool either reinitializes a pooled instance or constructs a new one; the
 * dispatcher sets Sender, disposes the event after listeners run, and ToPool puts it back. The
 * base Dispose only clears fields and sets IsDisposed, so a disposed event can still be pooled and
 * revived.
 */
using System;
using System.Collections.Generic;

namespace Events
{
    public class Event : IDisposable
    {
        public Event(string type, object data = null)
        {
            _type = type;
            _data = data;
        }
        public string Type
        {
            get
            {
                return _type;
            }
        }
        public object Data
        {
            get
            {
                return _data;
            }
        }
        public object Sender
        {
            get
            {
                return _sender;
            }
            internal set
            {
                _sender = value;
            }
        }
        public bool IsDisposed
        {
            get
            {
                return _disposed;
            }
        }
        /// <summary>
        /// Keyed by the generic argument, not the runtime type, so an event pushed through
        /// ToPool&lt;Event&gt; comes back only from FromPool&lt;Event&gt;.
        /// </summary>
        internal static void ToPool<T>(T eventObject) where T : Event
        {
            var type = typeof(T);
            if (!EventPool.ContainsKey(type))
            {
                EventPool.Add(type, new Stack<Event>());
            }
            EventPool[type].Push(eventObject);
        }
        internal static T FromPool<T>(string type, object data = null, params object[] args) where T : Event
        {
            var targetType = typeof(T);

            Stack<Event> eventStack;

            if (EventPool.TryGetValue(targetType, out eventStack))
            {
                if (eventStack.Count > 0)
                {
                    var target = (T) eventStack.Pop().ReinitializeEvent(type, data, args);
                    EventPool[targetType] = eventStack;
                    return target;
                }
            }
            
            // Needs a public constructor taking (string, object), as Event's own does; e.g.
            // FromPool<Event>("tick") on an empty pool builds new Event("tick", null) and then
            // runs InitializeEvent.
            var newEvent = (T)Activator.CreateInstance(targetType, type, data);

            newEvent.InitializeEvent(args);

            return newEvent;
        }
        protected bool _disposed;
        private string _type;
        private object _sender;
        private object _data;

        private static readonly Dictionary<Type, Stack<Event>> EventPool = new Dictionary<Type, Stack<Event>>();

        private Event Reset(string type, object data = null)
        {
            _type = type;
            _data = data;
            _sender = null;
            return this;
        }
        /// <summary>
        /// Hook for subclasses to read the extra args; the base ignores them and returns itself.
        /// </summary>
        protected virtual Event InitializeEvent(params object[] args)
        {
            return this;
        }
        /// <summary>
        /// Clears the sender and the disposed flag before rerunning InitializeEvent, so a popped
        /// event looks freshly built.
        /// </summary>
        internal Event ReinitializeEvent(string type, object data, params object[] args)
        {
            _type = type;
            _data = data;
            _sender = null;
            _disposed = false;
            InitializeEvent(args);
            return this;
        }

        public virtual void Dispose()
        {
            _disposed = true;
            Reset(null, null);
        }
    }
}
