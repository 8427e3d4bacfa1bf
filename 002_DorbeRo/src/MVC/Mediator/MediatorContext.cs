/*
 * A context holding only its own Injector, optionally built on a parent context's injector, whose
 * Map calls register a MediatorMap as the provider for a type and return it for configuration. Get
 * resolves through that injector; Install is not supported.
 */
using System;
using Context;
using Injection;

namespace MVC.Mediator
{
    public class MediatorContext : IDisposable, IContext, IMediatorContext
    {
        private readonly Injector _injector;

        public MediatorContext()
        {
            _injector = new Injector();
        }
        public MediatorContext(IContext context)
        {
            // Builds on the parent's injector and records the parent; the parameterless
            // constructor leaves Parent null.
            _injector = new Injector(context.Injector);
            Parent = context;
        }
        public void Unmap<T>() where T : class
        {
            Unmap(typeof (T));
        }

        public void Unmap(Type type)
        {
            _injector.Unmap(type);
        }

        public IMediatorMap<T> Map<T>() where T : class
        {
            // Reuses the MediatorMap<T> already registered for T, so repeated Map<T> calls
            // configure the same map instead of replacing it.
            var provider = _injector.GetProvider(typeof(T)) as MediatorMap<T>;
            if (provider == null)
            {
                _injector.Map<T>()
                         .ToProvider(provider = new MediatorMap<T>(_injector, typeof(T)));
            }
            return provider;
        }

        public IMediatorMap Map(Type type)
        {
            var provider = _injector.GetProvider(type) as MediatorMap;
            if (provider == null)
            {
                _injector.Map(type)
                         .ToProvider(provider = new MediatorMap(_injector, type));
            }
            return provider;
        }

        public Context.IContext Parent { get; private set; }
        public IInjector Injector
        {
            get { return _injector; }
        }

        public T Get<T>() where T : class
        {
            return _injector.Get<T>();
        }

        public Object Get(Type type)
        {
            return _injector.Get(type);
        }


        #region IContext Members

        public IContext Install(params Object[] objects)
        {
            // Always throws NotSupportedException, whatever is passed.
            throw new NotSupportedException();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            _injector.Dispose();
        }

	    #endregion
    }


}
