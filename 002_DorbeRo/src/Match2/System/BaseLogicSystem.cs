/*
 * Base for logic systems that receive contexts and services through InitializeSystem, which runs
 * the overridable Initialize and then every INITIALIZE subscriber before marking the system
 * Initialized.
 */
using System;
using Match2.Services;
using MVC;

namespace Match2.System
{
    public abstract class BaseLogicSystem : IDisposable
    {
        protected Contexts _contexts;

        protected ServicesContext _services;

        public virtual bool Initialized { get; private set; }

        private bool _initState;

        private readonly OneListener _initializeListener = new OneListener();

        protected event Action INITIALIZE
        {
            add => _initializeListener.Add(value);
            remove => _initializeListener.Remove(value);
        }

        public abstract void Dispose();

        /// <summary>
        /// Lets a reference be tested as a bool: true when it is not null.
        /// </summary>
        public static implicit operator bool(BaseLogicSystem value)
        {
            return value != null;
        }

        internal void InitializeSystem(Contexts contexts, ServicesContext services)
        {
            _contexts = contexts;
            _services = services;

            // _initState is true only while this call runs, so an override that calls
            // base.Initialize throws when invoked from anywhere else.
            _initState = true;
            Initialize();
            _initializeListener.Invoke();

            _initState = false;
            Initialized = true;
        }
        
        protected virtual void Initialize()
        {
            if (!_initState)
            {
                throw new InvalidOperationException("can't invoke method directly");
            }
        }
    }
}
