/*
 * Keeps one CommandMapper per event key, creating it on the first Map and handing back the same
 * instance afterwards; Unmap reaches that mapper through Map, and Dispose disposes every mapper,
 * which detaches their dispatcher listeners.
 */
using System;
using System.Collections.Generic;
using Context;
using Events;
namespace Commands
{
    public class EventCommandMap : IDisposable, IEventCommandMap
    {
        private Dictionary<object, CommandMapper> _map;
        private IContext _context;
        private IEventDispatcher _eventDispatcher;
        public EventCommandMap(IContext context, IEventDispatcher eventDispatcher)
        {
            _map = new Dictionary<object, CommandMapper>();
            _context = context;
            _eventDispatcher = eventDispatcher;
        }

        public ICommandMapper Map(string key, Type eventType)
        {
            CommandMapper mapper;
            // eventType is used only when the mapper is created; a later Map with the same key and
            // another type returns the existing mapper unchanged.
            if (!_map.TryGetValue(key, out mapper))
            {
                mapper = new CommandMapper(this, _context, key, eventType, _eventDispatcher);
                _map.Add(key, mapper);
            }
            return mapper;
        }

        public ICommandMapper Map<T>(string key) where T : Event
        {
            return Map(key, typeof (T));
        }

        public ICommandMapperRemove Unmap(string key, Type eventType = null)
        {
            // Goes through Map, so unmapping an unknown key creates and registers an empty mapper,
            // with a null event type when the default argument is used.
            return (ICommandMapperRemove) Map(key, eventType);
        }

        public ICommandMapperRemove Unmap<T>(string key) where T : Event
        {
            return (ICommandMapperRemove) Map(key, typeof (T));
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (_map != null)
            {
                foreach (var mapper in _map.Values)
                {
                    mapper.Dispose();
                }
            }
            _map = null;
            _context = null;
            _eventDispatcher = null;
        }

        #endregion
    }
}
