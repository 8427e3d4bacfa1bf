/*
 * Queues processors as types or instances, registers them in the context's injector, and runs them
 * over arrays of links. Processing calls Initialize on every processor and splits the links into
 * priority groups. For each group it calls Setup on all processors before calling Process on any,
 * so every processor sees the whole group before processing starts. Asynchronous processors yield
 * their steps through ProcessAync, while Process drains the same enumerator at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Injection;

namespace Context
{
    public class ProcessorManager:IDisposable
    {
        #region Variables
        private readonly IContext 				_context;
        private readonly List<IProcessor> 		_processors;
	    private readonly List<Object> 		        _raw;
	    /// <summary>
	    /// Priority per concrete link type; types absent here count as Normal.
	    /// </summary>
	    private readonly Dictionary<Type,LinkProcessPriority> 	_prioritiesMap;
        
        #endregion Variables

        #region Constructors

        public ProcessorManager (IContext context)
		{
			_context		        = context;
			_processors 	        = new List<IProcessor> (64);
			_raw					= new List<Object>(64);
			_prioritiesMap			= new Dictionary<Type, LinkProcessPriority> (3);
        }
        #endregion Constructors

        #region IDisposable Implementation

        //---------------------------------------------------------------------

        public void Dispose ()
        {
            if (_processors != null)
            {
                foreach (var processor in _processors)
                {
                    if (processor is IDisposable) (processor as IDisposable).Dispose ();
                }

                _processors.Clear ();
				_raw.Clear ();
            }
        }
        #endregion IDisposable Implementation

        #region Public methods
        //---------------------------------------------------------------------

        public void Initialize ()
        {
            IInjector inj = _context.Injector;

		    // Three passes: map every entry, then resolve types or inject instances, then install.
		    // Each pass therefore sees mappings for the whole queue.
		    foreach (var entry in _raw)
		    {
				if (entry is Type)
				{
					inj.Map(entry as Type).AsSingleton();
				}
				else
				{
					inj.Map(entry.GetType()).ToValue(entry);					
				} 
			}

			foreach (var item in _raw)
			{				
				if (item is Type)
				{
					// The resolved object is not kept here; the install pass below resolves the
					// type again through the same mapping.
					IProcessor processor = inj.Get(item as Type) as IProcessor;
				}
				else
				{
				    inj.Inject (item);					
                }
            }

			foreach (var item in _raw)
			{
				// Instances are used directly; for type entries the cast yields null and the type
				// is resolved from the injector.
				IProcessor processor = item as IProcessor ?? inj.Get(item as Type) as IProcessor;
				Install (processor);
                           
            }

			_raw.Clear ();
		}

		//---------------------------------------------------------------------

		public void Install (IProcessor processor, bool inject = false)
        {
            if (!_processors.Contains (processor))
            {
                _processors.Add (processor);
				// The processor is mapped under its concrete type, so it can be resolved from the
				// injector afterwards. A processor already present is neither mapped nor injected
				// again.
				_context.Injector.Map(processor.GetType()).ToValue (processor);

                if (inject)
                    _context.Injector.Inject (processor);
            }
        }

		#endregion

		//---------------------------------------------------------------------

		public IEnumerable ProcessAync (Link[] links)
		{
			foreach (var item in SetupAndProcess(links))
				yield return item;
		}

		//---------------------------------------------------------------------

		public void Process (Link[] links)
		{
			// Enumerating without using the items runs every step synchronously, including those
			// of asynchronous processors.
			foreach (var i in SetupAndProcess(links)) { }
		}

		//---------------------------------------------------------------------

		public void SetPriority (LinkProcessPriority priority, params Type[] types)
		{
			// A type given again takes the new priority, replacing the old one.
			foreach (var type in types)
			{
				if (_prioritiesMap.ContainsKey (type))
					_prioritiesMap.Remove (type);

				_prioritiesMap.Add (type, priority);
			}
		}

        #region Private Methods

        private IEnumerable SetupAndProcess (Link[] allLinks)
        {
            // Initialize runs on each processor once per processing call, before any group is set
            // up.
            foreach (var p in _processors)
                p.Initialize ();

            List<Link[]> grouppedLinks = GroupLinksByPriority (allLinks);

            foreach (var links in grouppedLinks)
            {
                foreach (var p in _processors)
                    p.Setup (links);
                foreach (var p in _processors)
                {
                    if (p is IAsyncProcess)
                    {
                        foreach (var init in ((p) as IAsyncProcess).ProcessAsync(links))
                        {
                            yield return init;
                        }
                    }
                    else
                    {
                        p.Process(links);
                    }
                }                   
            }
        }

        //---------------------------------------------------------------------

        private List<Link[]> GroupLinksByPriority (Link[] allLinks)
        {
            List<Link[]> results = new List<Link[]> (3);

            // With no priorities set, all links form a single group in their given order.
            if (_prioritiesMap.Count == 0)
            {
                results.Add (allLinks);
                return results;
            }

            var dictionary = new Dictionary<LinkProcessPriority, List<Link>> ();

            foreach (var link in allLinks)
            {
                // Lookup is by exact link Type, so a subclass of a prioritised type gets Normal.
                var priority = _prioritiesMap.ContainsKey (link.Type) ? _prioritiesMap [link.Type] : LinkProcessPriority.Normal;

                if (!dictionary.ContainsKey (priority))
                    dictionary.Add (priority, new List<Link> ());

                dictionary [priority].Add (link);
            }

            // Groups are emitted from numeric value 1 down to -1, so a higher value is processed
            // first. A priority with an empty bucket adds no group, and priorities with other
            // numeric values go into no group.
            for (int i = 1; i >= -1; i--)
            {
                if (dictionary.ContainsKey ((LinkProcessPriority)i))
                    results.Add (dictionary [(LinkProcessPriority)i].ToArray());
            }

            return results;
        }

		#endregion
		#region Add Classes

		//Processor Manager
		public void Add (Type type)
		{
			_raw.Add (type);
		}
		
		//---------------------------------------------------------------------

		public void Add (IProcessor processor)
		{
			_raw.Add (processor);
		}

		#endregion
	}
}
