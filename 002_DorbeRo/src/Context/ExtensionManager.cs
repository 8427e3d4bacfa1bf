/*
 * Queues extensions as types or instances, then installs them in batches through the context's
 * injector. Each batch first maps every queued type as a singleton, or every instance under its
 * runtime type. It then resolves each entry, removes that temporary mapping, and calls Extend with
 * the context once per distinct extension. The batch loop repeats while Extend calls queue new
 * entries, so extensions installed by other extensions are set up within the same Initialize call.
 * InitializeAsync does the same work as an enumerator, yielding between steps and passing on the
 * steps of asynchronous extensions.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Context
{
    public class ExtensionManager:IDisposable
    {
        #region --------------------Variables-------------------------------

        IContext    _context=null;
        /// <summary>
        /// Extensions already installed; used to skip duplicates and to dispose them.
        /// </summary>
        List<IExtension> _extensions;
        /// <summary>
        /// Types and instances waiting for the next Initialize or InitializeAsync.
        /// </summary>
        List<Object> _rawList = null;
        
        #endregion

        #region ------------------- Constructors-----------------------------
		
		public ExtensionManager (IContext context)
		{
            _context = context;
            _extensions = new List<IExtension>(256);
            _rawList = new List<object>(256);
		}

        #endregion

        #region--------------------IDisposable-----------------------------
    
        //---------------------------------------------------------------------

        public void Dispose ()
        {
            if (_extensions != null)
            {
                foreach (var extension in _extensions)
                {
                    if (extension is IDisposable) (extension as IDisposable).Dispose ();
                }

                _extensions.Clear ();
            }
        }

        #endregion IDisposable Implementation

        #region Public methods
        
        public IEnumerable InitializeAsync()
        {
            // Loops until the queue stays empty, because installing an extension may queue more.
            // The snapshot and clear come first, so new entries go to the next round instead of
            // changing the array being walked.
            while (_rawList.Count != 0)
            {
                var itemList = _rawList.ToArray();
                _rawList.Clear();
                
                foreach (var item in InitializeExtensionsAsync(itemList))
                    yield return item;
            }       
        }

        //=======================================================================

        //---------------------------------------------------------------------

        public void Initialize ()
        {
            while (_rawList.Count != 0)
            {
                var itemList= _rawList.ToArray();
                _rawList.Clear();

                InitializeExtensions(itemList);
            }
        } 

        //=======================================================================

        //---------------------------------------------------------------------

        public IEnumerable InstallAsync(IExtension extension)
        {
            // An extension already installed is neither added nor extended again; Install keeps
            // the same rule.
            if (!_extensions.Contains(extension))
            {
                _extensions.Add (extension);

                //=======================================================================

                if (extension is IAsyncExtension)
                {
                    // Asynchronous extensions extend through an enumerator whose steps are passed
                    // on to the caller; all others extend in one synchronous call.
                    foreach (var item in ((extension) as IAsyncExtension).AsyncExtend(_context))
                    {
                        yield return item;
                    }                    
                }
                else
                {
                    extension.Extend(_context);
                }

                //=======================================================================
            }
        }

        //=======================================================================
        public void Install(IExtension extension)
        {
                if (!_extensions.Contains(extension))
                {
                    _extensions.Add(extension);
                    extension.Extend(_context);
                }
        }
        //---------------------------------------------------------------------

        public void Add (IExtension item)
        {
            _rawList.Add(item);
        }

        //---------------------------------------------------------------------

        //Добавляет расширения
        public void Add(Type item)
        {						
            _rawList.Add (item);				
        }

        #endregion

        #region Private methods
        //=======================================================================

        //---------------------------------------------------------------------

        private IEnumerable InitializeExtensionsAsync(object[] list)
        {
            int i = 0;
            var inj = _context.Injector;

            foreach (var item in list)
            {

                if (item is Type)
                {
                    // Every entry is mapped before any is resolved, so mappings for the whole
                    // batch already exist while each one is created.
                    inj.Map(item as Type).AsSingleton();
                }
                else
                {
                    inj.Map(item.GetType()).ToValue(item);
                }
                // Mapping steps are yielded too, so each entry is yielded once while mapping and
                // again after it is installed.
                yield return item;
            }

            foreach (var entry in list)
            {
                IExtension extension = null;
                if (entry is Type)
                {
                    extension = inj.Get(entry as Type) as IExtension;
                    // The mapping is removed right after resolving, so the extension does not stay
                    // registered in the injector; only the resolved object is kept.
                    inj.Unmap(entry as Type);
                }
                else
                {
                    extension = entry as IExtension;
                    if (entry != null)
                        inj.Unmap(entry.GetType());
                }

                foreach (var item in InstallAsync(extension))
                    yield return item;
                
                i++;
                yield return entry;
            }
        }

        //---------------------------------------------------------------------

        private void InitializeExtensions(object[] list)
        {
            int i = 0;
            var inj = _context.Injector;

            foreach (var item in list)
            {                
                if (item is Type)
                {
                    // Every entry is mapped before the second loop resolves any, so mappings for
                    // the whole batch already exist while each one is created.
                    inj.Map(item as Type).AsSingleton();
                }
                else
                {
                    inj.Map(item.GetType()).ToValue(item);
                }
            }

            foreach (var entry in list)
            {
                IExtension extension = null;

                if (entry is Type)
                {
                    extension = inj.Get(entry as Type) as IExtension;
                    // The temporary mapping is removed at once; the extension lives on only in the
                    // installed list.
                    inj.Unmap(entry as Type);
                }
                else
                {
                    extension = entry as IExtension;
                    if (entry != null)
                        inj.Unmap (entry.GetType ());
                }

                Install (extension);

                i++;
            }
            
        }

        #endregion
    }
}
