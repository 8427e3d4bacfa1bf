/*
 * A typed event dispatcher: listeners are kept per string type and can be removed singly, per type
 * or all at once. Events are dispatched as an object, or by type with optional data and arguments.
 */
using System;

namespace Events
{
    public interface IEventDispatcher<T> where T : Event
    {
        void AddEventListener(string type, Action<T> listener);
        void RemoveEventListener(string type, Action<T> listener);
        void RemoveEventListeners(string type);
        void RemoveEventListeners();
        void DispatchEvent(T eventObject);
        void DispatchEvent(string type, object data = null, params object[] args);
        bool HasEventListener(string type);
    }
}
