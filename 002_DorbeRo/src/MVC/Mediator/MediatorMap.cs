/*
 * Serves as the injector provider for one mapped type while attaching a mediator to each result.
 * The To and As methods choose how the instance is made and store it in _provider; Target and
 * TargetProvider choose the expected type and the IMediatorProvider. On the first Apply the
 * instance is produced and the mediator provider is created, injected and asked to Provide; later
 * Apply calls return the instance without mediating again until Target, TargetProvider or Dispose
 * resets the provided flag. MediatorMap<T> adds a typed Target.
 */
using System;
using Injection;

namespace MVC.Mediator
{
    /// <summary>
    /// Typed map; Target&lt;TTypeTo&gt; sets the expected type to TTypeTo.
    /// </summary>
    public class MediatorMap<T> : MediatorMap, IMediatorTarget<T>, IMediatorMap<T> where T : class
    {
        public MediatorMap(IInjector injector, Type mapType) : base(injector, mapType)
        {
        }

        protected override void ApplyMediatorProvider(object result)
        {
            _mediatorProvider = GetMediatorProvider();
            _injector.Inject(_mediatorProvider);
            _mediatorProvider.Provide(result, _expected);
        }
        
        /// <summary>
        /// Disposes the current mediator provider before storing the new expected type and
        /// provider, so the next Apply mediates afresh.
        /// </summary>
        public IMediatorMap<T> Target<TTypeTo>(IMediatorProvider<T> provider = null) where TTypeTo : class
        {
            DisposeTarget();
            _expected = typeof (TTypeTo);
            _mediatorProvider = provider;
            return this;
        }
    }
    public class MediatorMap : IDisposable, IProvider, IMediatorTarget,IMediatorMap
    {
        protected IInjector _injector;
        protected IProvider _provider;
       
        protected Type _expected;
        protected IMediatorProvider _mediatorProvider;
        protected Type _mediatorProviderType;
        protected Type _mapType;
        protected bool _provided;

        /// <summary>
        /// Last value produced by Apply; Dispose disposes it if it is IDisposable.
        /// </summary>
        private object _result;
        public MediatorMap(IInjector injector, Type mapType)
        {
            // Wraps the given injector in a new Injector so the temporary mediator-provider
            // mappings made by GetMediatorProvider go into this map's own injector.
            _injector = new Injector(injector);
            _mapType = mapType;
        }

        public IMediatorTarget ToFactory<TF>() where TF : class
        {
            return ToFactory(typeof (TF));
        }

        public IMediatorTarget ToFactory(Type type)
        {
            // Interfaces and abstract types cannot be instantiated, so they are rejected with an
            // ArgumentException that carries no message.
            if (type.IsInterface || type.IsAbstract)
            {
                throw new ArgumentException();
            }
            return ToProvider(new FactoryProvider(_mapType, type, true));
        }

        public IMediatorTarget AsFactory()
        {
            if (_mapType.IsInterface || _mapType.IsAbstract)
            {
                throw new ArgumentException();
            }
            return ToFactory(_mapType);
        }

        public IMediatorTarget ToValue(object value)
        {
            return ToProvider(new ValueProvider(_mapType, value));
        }

        public IMediatorTarget ToSingleton<TS>(bool oneInstance = true) where TS : class 
        {
            return ToSingleton(typeof (TS),oneInstance);
        }

        public IMediatorTarget ToSingleton(Type type, bool oneInstance = true)
        {
            if (type.IsInterface || type.IsAbstract)
            {
                throw new ArgumentException();
            }
            return ToProvider(new SingletonProvider(_mapType, type, oneInstance));
        }

        public IMediatorTarget ToProvider(IProvider provider)
        {
            // Replacing the provider does not reset _provided, so a map already applied keeps its
            // current mediator provider.
            _provider = provider;
            return this;
        }

        public IMediatorTarget AsSingleton()
        {
            if (_mapType.IsInterface || _mapType.IsAbstract)
            {
                throw new ArgumentException();
            }
            return ToSingleton(_mapType);
        }

        public IMediatorMap Target<T>(IMediatorProvider provider = null) where T : class
        {
            return Target(typeof(T), provider);
        }


        public IMediatorMap Target(Type type, IMediatorProvider provider = null)
        {
            DisposeTarget();
            _expected = type;
            _mediatorProvider = provider;
            return this;
        }

        /// <summary>
        /// DisposeTarget clears any explicit mediator provider so the stored type is used on the
        /// next Apply; a later Target call clears this type again.
        /// </summary>
        public IMediatorMap TargetProvider<T>() where T : IMediatorProvider
        {
            DisposeTarget();
            _mediatorProviderType = typeof (T);
            return this;
        }

        #region IProvider Members

        public virtual object Apply(IInjector injector, Type type)
        {
            if (_provider == null)
            {
                // With nothing configured the map defaults to a singleton of its own type; for an
                // interface, as in Map<IFoo>(), the first Get therefore throws ArgumentException
                // from AsSingleton.
                AsSingleton();
            }

            _result = _provider.Apply(injector, type);

            // Mediation happens once per configuration: two Gets of a singleton map return the
            // same instance, and Provide runs on the first only.
            if (!_provided)
            {
                _provided = true;
                ApplyMediatorProvider(_result); 
            }

            return _result;
        }

        #endregion

        protected virtual void DisposeTarget()
        {
            if (_mediatorProvider != null)
            {
                _mediatorProvider.UnProvide();
                _mediatorProvider.Dispose();
                _mediatorProvider = null;
            }
            _mediatorProviderType = null;
            _provided = false;
        }


        protected virtual void ApplyMediatorProvider(object result)
        {
            _mediatorProvider = GetMediatorProvider();
            _injector.Inject(_mediatorProvider);
            _mediatorProvider.Provide(result, _expected);
        }

        protected virtual IMediatorProvider GetMediatorProvider()
        {
            // Precedence: an explicit provider, then a provider type built through a temporary
            // factory mapping, then a new DefaultTargetProvider.
            if (_mediatorProvider == null)
            {
                if (_mediatorProviderType != null)
                {
                    _injector.Map(_mediatorProviderType).AsFactory();
                    _mediatorProvider = _injector.Get(_mediatorProviderType) as IMediatorProvider;
                    _injector.Unmap(_mediatorProviderType);
                }
                else
                {
                    _mediatorProvider = new DefaultTargetProvider();
                }
            }
            return _mediatorProvider;
        }

        #region IDisposable Members

        public virtual void Dispose()
        {
            DisposeTarget();
            // Also disposes the last produced instance, including a value supplied through
            // ToValue.
            if (_result != null)
            {
                var disposable = _result as IDisposable; 
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                _result = null;
            }
            _provided = false;

            _injector = null;
            _provider = null;

            _expected = null;
            _mediatorProvider = null;
            _mapType = null;
        }

        #endregion
    }
}
