/*
 * Owns one injector and three managers, and routes whatever is installed to them. Extension types
 * or instances go to the extension manager, processor types or instances to the processor manager,
 * and everything else goes to the link manager as links. Items installed before initialization are
 * only queued. Initialize or InitializeAsync then runs the managers in the order extensions,
 * links, processors, and hands the distinct links to the processors. After initialization, Install
 * sets up new items at once and processes only the links added by that call. A parent context's
 * injector becomes this injector's parent.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Injection;

namespace Context
{
	/// <summary>
	/// Context.
	/// </summary>
    public class Context : IDisposable,IContext
	{
		#region Variables
		/// <summary>
		/// Set only after a full initialization pass; it decides whether Install only queues items
		/// or also sets them up immediately.
		/// </summary>
		private bool                    _initialized;						// is context initialized
        private IContext                _parent = null;				        // parent context

        private Injector				_injector;							// context's injector

		private ExtensionManager 		_extensionManager;					// context's extention manager
        private LinkManager 			_linkManager;						// context's link manager
        private ProcessorManager 		_processorManager;					// context's processor manager

        /// <summary>
        /// Reused buffer of links added by the current Install call after initialization; cleared
        /// at the start of every Install call.
        /// </summary>
        private List<Link> 				_tempList = null;

        #endregion

		public bool Initialized { get { return _initialized; } }

		//---------------------------------------------------------------------
		#region Injector
		//---------------------------------------------------------------------
		
		public IInjector Injector {get{ return _injector; }}

		//---------------------------------------------------------------------

		public T Get<T> () where T : class
		{
			return _injector.Get<T> ();
		}

		//---------------------------------------------------------------------

		public object Get (Type type)
		{
			return _injector.Get (type);
		}
		
		//---------------------------------------------------------------------
		#endregion
		#region Links
		//---------------------------------------------------------------------
		
		public Link GetLink (string name)
		{
			// Searches installed links only, so a link still queued before initialization is not
			// found.
			return _linkManager.Find (name);
		}
		
		//---------------------------------------------------------------------

		public Link GetLink (Type type)
		{
			return _linkManager.Find (type);
		}
		
		//---------------------------------------------------------------------

		public Link GetLink<T> ()
		{
			return _linkManager.Find (typeof(T));
		}
		
		//---------------------------------------------------------------------

		public Link[] Links { get { return _linkManager.Collection; } }
		
		//---------------------------------------------------------------------
		#endregion
		#region Other
		//---------------------------------------------------------------------

        public void SetPriority (LinkProcessPriority priority, params Type[] types)
        {
            _processorManager.SetPriority (priority, types);
        }

        #endregion
        //---------------------------------------------------------------------
        //---------------------------------------------------------------------
        #region Constructors
        //---------------------------------------------------------------------

        public Context (IContext parent = null)
		{
			_injector           = new Injector();
            // The Parent setter also sets the injector's parent, so it needs the injector created
            // on the line above.
            Parent              = parent;

            _extensionManager              = new ExtensionManager(this);
            _linkManager                   = new LinkManager(this);
            _processorManager              = new ProcessorManager(this);

            // The injector (as itself and as IInjector), its IInject view and the context itself are mapped into the injector,
            // so any injected object can ask for them.
            _injector.Map<IInjector> ().ToValue (_injector);

            _injector.Map<Injector> ().ToValue (_injector);

			_injector.Map<IInject> ().ToValue (_injector);

            _injector.Map<IContext> ().ToValue (this);
        }

        //---------------------------------------------------------------------

        #endregion

        //===============================================================================
        #region IContext Implementation

        //---------------------------------------------------------------------

        public IEnumerable InitializeAsync ()
        {
            // Repeated calls yield nothing. _initialized is set only after the caller has
            // enumerated every step, so abandoning the enumeration leaves the context
            // uninitialized and a later call runs initialization again.
            if (!_initialized)
            {
                foreach (var item in InitializeContextAsync())
                {
                    yield return item;
                }
                _initialized = true;
            }
        }

        //---------------------------------------------------------------------

        public void Initialize ()
        {
            if (!_initialized)
            {
                InitializeContext ();
                _initialized = true;
            }
        }
        
        //---------------------------------------------------------------------

        public IContext Install (params Object[] extensions)
        {

            if (_tempList == null)
            {
                _tempList = new List<Link>();
            }
            else
            {
                _tempList.Clear();
            }

            for (int i =0; i < extensions.Length;i++)
            {
                var extension = extensions[i];
                Link link = default(Link);

                // A Type argument is sorted by what it is assignable to, checking IExtension
                // first, so a type implementing both IExtension and IProcessor is treated only as
                // an extension.
                if (extension is Type)
                {
                    if (typeof(IExtension).IsAssignableFrom(extension as Type))
                    {
                       
                        _extensionManager.Add(extension as Type);
                    }
                    else if (typeof(IProcessor).IsAssignableFrom(extension as Type))
                    {
                        _processorManager.Add(extension as Type);
                    }
                    else
                    {
                        link = _linkManager.Add(extension as Type);
                        // New links are remembered only after initialization; before it they are
                        // processed together with all other links by Initialize.
                        if (_initialized)
                           _tempList.Add(link);
                    }
                }
                else if (extension != null)
                {
                    var itemAsExtension = extension as IExtension;
                    var itemAsProcessor = extension as IProcessor;

                    if (itemAsExtension != null)
                    {
                        _extensionManager.Add(itemAsExtension);
                    }
                    else if (itemAsProcessor != null)
                    {                   
                        _processorManager.Add(itemAsProcessor);
                    }
                    else
                    {
                        link = _linkManager.Add(extension);
                        if (_initialized)
                           _tempList.Add(link);
                    }
                }
            }

            // After initialization, queued extensions, links and processors are set up in the same
            // order as in Initialize, and processors then run only over the links this call added.
            // For example, installing one new link into an initialized context processes an array
            // of length one.
            if (_initialized)
            {
                // The snapshot is taken before the managers initialize, because an extension's
                // Extend may call Install again, which reuses and clears this same list.
                var links = _tempList.ToArray();
                _tempList.Clear();

                _extensionManager.Initialize ();
                _linkManager.Initialize ();
                _processorManager.Initialize ();
                _processorManager.Process (links);
            }
            
            // Returning the context lets Install calls be chained.
            return this;
        }

        #endregion

        //===============================================================================
        #region IDisposable Implementation

        public virtual void Dispose ()
        {
            // Disposal order is injector first, then extensions, links and processors.
            _injector.Dispose ();

            _extensionManager.Dispose ();
            _linkManager.Dispose ();
            _processorManager.Dispose ();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setting null also clears the injector's parent; otherwise the parent context's injector
        /// becomes this injector's parent.
        /// </summary>
        public IContext Parent { get { return _parent; } set { _parent = value; _injector.Parent = value == null ? null : value.Injector; } }

        #endregion

        #region Private methods

        //===============================================================================
        #region Private Context Initialization

        private IEnumerable InitializeContextAsync ()
        {
            // Extensions go first because their Extend may install further links and processors,
            // which the next two managers pick up in the same pass.
            _extensionManager.Initialize ();
            _linkManager.Initialize ();
            _processorManager.Initialize ();

            // Only processing yields steps; the three manager initializations above run
            // synchronously on the first MoveNext.
            foreach (var processor in _processorManager.ProcessAync (_linkManager.Distinct))
                yield return processor;
        }

        //---------------------------------------------------------------------

        private void InitializeContext ()
        {
            _extensionManager.Initialize ();
            _linkManager.Initialize ();
            _processorManager.Initialize ();
            // Processors receive the distinct links, so a single instance reached through several
            // links is processed once.
            _processorManager.Process (_linkManager.Distinct);
        }

        #endregion
        //===============================================================================

        #endregion
    }
}
