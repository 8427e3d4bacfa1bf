/*
 * Map links a string key and an Event type to a command mapper. Unmap returns a remover, with
 * eventType defaulting to null.
 */
using System;

namespace Commands
{
    public interface IEventCommandMap
    {
        ICommandMapper Map(string key, Type eventType);
        ICommandMapper Map<T>(string key) where T : Events.Event;
        ICommandMapperRemove Unmap(string key, Type eventType = null);
        ICommandMapperRemove Unmap<T>(string key) where T : Events.Event;
    }
}
