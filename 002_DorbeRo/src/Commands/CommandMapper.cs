/*
 * Binds one dispatcher event key to a list of command types. When the event fires, each listed
 * command is taken from CommandFactory's pool, given the event through the context's injector,
 * executed, disposed if it is IDisposable and returned to the pool. Types added with oneTime are
 * dropped from the list after their first run. The listener is attached in the constructor and
 * detached only by Dispose.
 */
using System;
using System.Collections.Generic;
using Context;
using Events;
namespace Commands
{
    public class CommandMapper : IDisposable, ICommandMapper, ICommandMapperRemove
    {
        private string _key;
        private Type _type;
        private IEventDispatcher _eventDispatcher;
        private List<Type> _collection;
        private IContext _context;
        private Dictionary<Type, bool> _oneTimeByType;
        private IEventCommandMap _eventCommandMap;
         public CommandMapper(EventCommandMap eventCommandMap, IContext context, string key, Type eventType, IEventDispatcher eventDispatcher)
        {
            _eventCommandMap = eventCommandMap;
            _context = context;
            _key = key;
            _type = eventType;
            _eventDispatcher = eventDispatcher;
            _collection = new List<Type>();
            _oneTimeByType = new Dictionary<Type, bool>();
            _eventDispatcher.AddEventListener(key, EventDispatcherHandler);
        }

        private void EventDispatcherHandler(Event eventObject)
        {
            // Iterates a snapshot because a one-time command removes itself from _collection
            // mid-loop, which would break enumeration of the live list.
            foreach (var commandType in _collection.ToArray())
            {
                var command = CommandFactory.FromPool(commandType);
            
                if (command != null)
                {
                    // The event is mapped under the event type only around the injection and run
                    // of this one command, then unmapped, so each command receives the current
                    // event object.
                    _context.Injector.Map(_type).ToValue(eventObject);
                    _context.Injector.Inject(command);
                    command.Execute();
                    _context.Injector.Unmap(_type);
                    if(command is IDisposable) ((IDisposable)command).Dispose();
                    CommandFactory.ToPool(command);
                    // When this mapper was created by EventCommandMap.Map, Unmap with the same key
                    // resolves to this very mapper, so this removes the type from its own list and
                    // flag table.
                    if (_oneTimeByType.ContainsKey(commandType))
                    {
                        _eventCommandMap.Unmap(_key, _type).Remove(commandType);
                    }
                }
            }
        }

        public void Add(Type commandType, bool oneTime = false)
        {
            // Duplicates are ignored along with their flag: adding an already listed type with
            // oneTime true leaves it permanent.
            if (_collection.Contains(commandType))
            {
                return;
            }
            _collection.Add(commandType);
            if (oneTime)
            {
                _oneTimeByType[commandType] = true;
            }
        }

        public void Add<T>(bool oneTime = false) where T : ICommand
        {
            Add(typeof (T), oneTime);
        }

        public bool Has<T>() where T : ICommand
        {
            return Has(typeof (T));
        }

        public bool Has(Type type = null)
        {
            // A null type asks whether any command is mapped at all.
            if (type == null) return _collection.Count > 0;
            foreach (var t in _collection)
            {
                if (t == type)
                    return true;
            }
            return false;
        }

        public void Remove<T>() where T : ICommand
        {
            Remove(typeof (T));
        }

        public void Remove(Type commandType)
        {
            _collection.Remove(commandType);
            _oneTimeByType.Remove(commandType);
        }

        /// <summary>
        /// Detaches the listener before dropping references; a second Dispose skips the detach
        /// because the dispatcher field is already null.
        /// </summary>
        public void Dispose()
        {
            if (_eventDispatcher != null)
            {
                _eventDispatcher.RemoveEventListener(_key, EventDispatcherHandler);
                _eventDispatcher = null;
            }
            _key = null;
            _type = null;
            _context = null;
            _oneTimeByType = null;
            _eventCommandMap = null;
            _collection = null;
        }
    }
}
