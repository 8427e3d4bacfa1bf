/*
 * Base class for services that receive the shared Contexts and ServicesContext through
 * InitializeObject. That method runs the subclass's Initialize, then the INITIALIZE subscribers,
 * and then marks the service Initialized.
 */
namespace Match2.Services
{
    using global::System;

    public abstract class BaseService : IDisposable 
    {
        protected Contexts _contexts;
        protected ServicesContext _services;

        protected event Action INITIALIZE
        {
            add { _initializeListener.Add(value); }
            remove { _initializeListener.Remove(value); }
        }

        public abstract void Dispose();

        private bool _initState;
        readonly OneListener _initializeListener = new OneListener();

        protected BaseService()
        {
        }

        /// <summary>
        /// Lets a service reference be tested as a bool, which is true when it is not null.
        /// </summary>
        public static implicit operator bool(BaseService value)
        {
            return value != null;
        }

        /// <summary>
        /// _initState is true only while Initialize and the INITIALIZE handlers run, which is how
        /// Initialize tells a proper call from a direct one.
        /// </summary>
        internal void InitializeObject(Contexts contexts, ServicesContext services)
        {
            _contexts = contexts;
            _services = services;
            _initState = true;
            Initialize();
            _initializeListener.Invoke();
            _initState = false;
            Initialized = true;
        }

        /// <summary>
        /// An override that calls base.Initialize inherits this guard, which throws when the call
        /// comes from outside InitializeObject.
        /// </summary>
        protected virtual void Initialize()
        {
            if (!_initState)
            {
                throw new global::System.InvalidOperationException("can't invoke method directly");
            }
        }

        public virtual bool Initialized
        {
            get;
            private set;
        }
    }
}
