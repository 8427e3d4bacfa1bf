/*
 * Holds a string key, a command type, an event type and a one-time flag, set once by the
 * constructor and exposed only through getters.
 */
using System;
namespace Commands
{
    public class Command : IDisposable
    {
        private string _key;
        private Type _commandType;
        private bool _oneTime;
        private Type _eventType;

        /// <summary>
        /// oneTime defaults to false; the arguments are stored as given, with no null checks.
        /// </summary>
        public Command(string key, Type commandType, Type eventType, bool oneTime = false)
        {
            _key = key;
            _commandType = commandType;
            _eventType = eventType;
            _oneTime = oneTime;
        }

        public string Key
        {
            get
            {
                return _key;
            }
        }
        public Type CommandType
        {
            get
            {
                return _commandType;
            }
        }
        public bool OneTime
        {
            get
            {
                return _oneTime;
            }
        }
        public Type EventType
        {
            get
            {
                return _eventType;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Resets every field, so after disposal Key, CommandType and EventType return null and
        /// OneTime returns false.
        /// </summary>
        public void Dispose()
        {
            _key = null;
            _commandType = null;
            _oneTime = false;
            _eventType = null;
        }

        #endregion
    }
}
