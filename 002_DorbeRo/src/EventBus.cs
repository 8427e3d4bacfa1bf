using System;
using System.Collections.Generic;

/// <summary>
/// Events by type: Raise hands an event to every callback subscribed to its type.
/// </summary>
public static class EventBus
{
    public abstract class Event
    {
    }

    private static readonly Dictionary<Type, List<Action<Event>>> _subscribers = new Dictionary<Type, List<Action<Event>>>();

    public static void Subscribe<T>(Action<Event> callback) where T : Event
    {
        List<Action<Event>> callbacks;
        if (!_subscribers.TryGetValue(typeof (T), out callbacks))
            _subscribers.Add(typeof (T), callbacks = new List<Action<Event>>());
        if (!callbacks.Contains(callback))
            callbacks.Add(callback);
    }

    public static void Unsubscribe<T>(Action<Event> callback) where T : Event
    {
        List<Action<Event>> callbacks;
        if (_subscribers.TryGetValue(typeof (T), out callbacks))
            callbacks.Remove(callback);
    }

    /// <summary>
    /// Callbacks run on a copy, so one may subscribe or unsubscribe while the event is raised.
    /// </summary>
    public static void Raise<T>(T evnt) where T : Event
    {
        List<Action<Event>> callbacks;
        if (evnt != null && _subscribers.TryGetValue(evnt.GetType(), out callbacks))
            foreach (var callback in callbacks.ToArray())
                callback(evnt);
    }

    public static T CastEvent<T>(Event evnt) where T : Event
    {
        return (T) evnt;
    }
}
