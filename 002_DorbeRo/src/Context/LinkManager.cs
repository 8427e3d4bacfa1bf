/*
 * Holds links in two lists: queued ones added through Add, and installed ones that have been
 * mapped into the context's injector and given an instance. Initialize maps every queued link
 * under its Api, as a singleton for Type instances or as the given value otherwise. It then
 * resolves or injects each link and moves it into the installed list. Lookups by name or type and
 * the Collection and Distinct arrays cover installed links only. Both arrays are rebuilt lazily
 * after each Install.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Injection;

namespace Context
{
    public class LinkManager : IDisposable
    {
        #region Variables

        private IContext			_context;

        private List<Link> 			_links;
        /// <summary>
        /// Links queued by Add and not yet mapped; emptied by Initialize.
        /// </summary>
        private List<Link> 			_raw;
        private Link[] 				_resultCollection;
        /// <summary>
        /// Installed links with repeated Instance objects removed, keeping the first of each.
        /// </summary>
        private Link[] 				_distinctCollection;

        private bool 				_linksInvalid;
        /// <summary>
        /// Re-entry guard: a link's Dispose that leads back into this Dispose does nothing.
        /// </summary>
        private bool 				_disposeState;

        #endregion
        //===================================================================
        #region Initialization

        public LinkManager (IContext context)
		{
			_context	= context;
			
			_links		= new List<Link> (64);
			_raw		= new List<Link> (64);
		}
		
		//---------------------------------------------------------------------

		public void Dispose ()
		{
			if (_links != null && !_disposeState)
			{
				_disposeState = true;
				
				// Links are disposed in reverse install order, so a link is disposed before those
				// installed earlier than it.
				_links.Reverse ();
				
				foreach (var link in _links)
					link.Dispose ();
				
				_links.Clear ();
				_raw.Clear ();
				
				_disposeState = false;
			}
		}

		#endregion
        //===================================================================
        #region Public Methods

		public Link Find (string name)
		{
			// Returns the first installed link whose Name equals name; a null name matches the
			// first link installed without a name.
			foreach (var link in _links)
				if (link.Name == name)
					return link;
			
			return null;
		}
		
		//---------------------------------------------------------------------

		public Link Find (Type type)
		{
			// Matches the concrete type or any subclass of it. IsSubclassOf is false for
			// implemented interfaces, so an interface type matches only by equality.
			foreach (var link in _links)
                if (link.Type.Equals(type) || link.Type.IsSubclassOf(type))
                    return link;
			
			return null;
		}

		//---------------------------------------------------------------------

		public Link Install (Link link)
		{
			_links.Add (link);
			_linksInvalid = true;
			
			return link;
		}
		
		//---------------------------------------------------------------------

		public IEnumerable InitializeAsync ()
		{
			var injector = _context.Injector;
			
			foreach (var link in _raw)
			{
				if (link.Instance is Type)
				{
				    injector.Map (link.Api).ToSingleton (link.Instance as Type, true);
				}
				else
				{
					injector.Map(link.Api).ToValue(link.Instance);
				}
				
			    yield return link;
			}
					
			foreach (var link in _raw)
			{
				if (link.Instance is Type)
				{
					link.Instance = injector.Get(link.Api);
				}
				else
				{
					injector.Inject(link.Instance);
				}
				
				Install (link);
				
				yield return link;
			}
			
			_raw.Clear ();
		}

        //---------------------------------------------------------------------

        public void Initialize ()
        {
            var inj = _context.Injector;

            foreach (var link in _raw)
            {
                if (link.Instance is Type)
                {
                    
                    // Type instances are mapped as singletons of that type under the link's Api;
                    // objects are mapped as fixed values.
                    inj.Map (link.Api).ToSingleton (link.Instance as Type, true);
                }
                else
                {
                    inj.Map(link.Api).ToValue(link.Instance);
                }
            }

            // Resolving starts only after every queued link is mapped, so mappings for the whole
            // batch already exist when any of them is created or injected.
            foreach (var link in _raw)
            {
                if (link.Instance is Type)
                {
                    // The Type stored in Instance is replaced by the resolved object, so after
                    // this pass Instance holds the created object rather than a Type.
                    link.Instance = inj.Get(link.Api);
                }
                else
                {
                    inj.Inject (link.Instance);
                }
                Install (link);
            }

            _raw.Clear ();
        }

        #endregion
        //===================================================================

        #region Properties

        public Link[] Collection
		{
			get
			{
				// Both arrays are rebuilt together whenever either is missing or a link was
				// installed since the last build, so Collection and Distinct always reflect the
				// same links.
				if (_resultCollection == null || _distinctCollection == null || _linksInvalid)
				{
					_resultCollection	= _links.ToArray ();
					_linksInvalid		= false;
				
					_distinctCollection = _links.Distinct(Comparer.Default).ToArray();
					_linksInvalid		= false;
				}

                return _resultCollection;
			}
		}
		
		//---------------------------------------------------------------------

		public Link[] Distinct
		{
			get
			{
				if (_resultCollection == null || _distinctCollection == null || _linksInvalid)
				{
					_resultCollection	= _links.ToArray ();
					_linksInvalid		= false;

					_distinctCollection = _links.Distinct(Comparer.Default).ToArray();
					_linksInvalid		= false;
				}
				
				return _distinctCollection;
			}
		}
		#endregion
        //===================================================================
        #region Add link classes

        //---------------------------------------------------------------------
        //Link manager
        internal Link Add(object  extension)
        {
            if (extension is Type)
            {
                var link = new Link(extension, null, null);
                _raw.Add(link);
                return link;
            }
            else
            {
                // A Link passed in is queued as it is; any other object is wrapped, with its
                // runtime type as both Type and Api.
                var link = (extension as Link) ?? new Link(extension);
                _raw.Add(link);
                return link;
            }   

            
        }

        #endregion


        //===================================================

                #region Nested classes

        private class Comparer : IEqualityComparer<Link>
        {
            public static readonly Comparer Default = new Comparer();

            public bool Equals(Link x, Link y)
            {
                // Equality is by reference on Instance, so two links to the same object count as
                // one; GetHashCode throws for a null Instance.
                return x.Instance == y.Instance;
            }

            public int GetHashCode(Link obj)
            {
                return obj.Instance.GetHashCode();
            }
        }

        #endregion
    }
}
