/*
 * Wraps a Context.Context and forwards every IContext, initialization and disposal member to it,
 * so an MVCContext behaves like the inner context with the MVC bundle already installed.
 */
using System;
using Context;
using Injection;
using MVC;

namespace MVC.MVCContext.MVC
{
    public class MVCContext : IDisposable, IContext
    {
        private readonly Context.Context _context;
        public MVCContext(IContext parent = null)
        {
            // The parent may be null; it is handed to the inner context as given.
            _context = new Context.Context(parent);
            // Installing here means configuration, initialize and mediator support exist before
            // any caller installs its own objects.
            _context.Install(new MVCBundle());
        }

        #region IContext Members

        public Link[] Links
        {
            get { return _context.Links; }
        }

        public IContext Parent
        {
            get { return _context.Parent; }
        }

        public IInjector Injector
        {
            get { return _context.Injector; }
        }

        public T Get<T>() where T : class
        {
            return _context.Get<T>();
        }

        public object Get(Type type)
        {
            return _context.Get(type);
        }

        public IContext Install(params object[] objects)
        {
            return _context.Install(objects);
        }

        #endregion

        #region IInitializable Members

        public bool Initialized
        {
            get { return _context.Initialized; }
        }
        public System.Collections.IEnumerable InitializeAsync()
        {
            // Re-yields the inner context's steps lazily, so nothing happens until the result is
            // enumerated.
            foreach (var task in _context.InitializeAsync())
            {
                yield return task;
            }
        }

       
        public void Initialize()
        {
            _context.Initialize();
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            _context.Dispose();
        }

        #endregion

        /// <summary>
        /// Forwards the priority and the types unchanged to the inner context's SetPriority.
        /// </summary>
        public void SetPriority(Context.LinkProcessPriority  priority, params Type[] types)
        {
            _context.SetPriority(priority,types);
        }
    }
}
