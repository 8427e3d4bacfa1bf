/*
 * Abstract base for objects with a guarded initialization: InitializeObject and
 * InitializeObjectAsync raise a flag, run Initialize or its async form, invoke the listener object
 * behind the INITIALIZE event, lower the flag and set Initialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Injection;
using UnityEngine;

namespace MVC.Initializations
{
    public abstract class IInitialize : IDisposable
    {
	    public abstract void Dispose();
        private readonly OneListener _initializeListener = new OneListener();
        private bool _initState;

        protected IInitialize()
        {
        }

        /// <summary>
        /// Lets an instance be tested as a bool, true when it is not null.
        /// </summary>
        public static implicit operator bool(IInitialize value)
        {
            return value != null;
        }

        protected event Action INITIALIZE
        {
            add { _initializeListener.Add(value); }
            remove { _initializeListener.Remove(value); }
        }

        internal void InitializeObject()
        {
            _initState = true;
            Initialize();
            _initializeListener.Invoke();
            _initState = false;
            Initialized = true;
        }
        internal IEnumerable InitializeObjectAsync()
        {
            _initState = true;
            // If the caller stops enumerating early, _initializeListener is never invoked and
            // Initialized stays false.
            foreach (var val in InitializeAsync())
            {
                yield return val;
            }
            _initializeListener.Invoke();
            _initState = false;
            Initialized = true;
        }
        protected virtual void Initialize()
        {
            // Guards only overrides that call base.Initialize(): such a call outside
            // InitializeObject throws, because the flag is then false.
            if (!_initState) throw new InvalidOperationException("can't invoke method directly");
        }
        protected virtual IEnumerable InitializeAsync()
        {
            Initialize();
            yield return true;
        }

        public virtual bool Initialized { get; private set; }
    }
}
