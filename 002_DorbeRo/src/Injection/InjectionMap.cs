using System;

namespace Injection
{
    /// <summary>
    /// Returned by Injector.Map: sets the provider for the mapped type.
    /// </summary>
    public class InjectionMap : IInjectionMap
    {
        private readonly Injector _injector;
        private readonly Type _mapType;

        public InjectionMap(Injector injector, Type mapType)
        {
            _injector = injector;
            _mapType = mapType;
        }

        /// <summary>
        /// Every method ends in ToProvider, which returns this map so calls can chain.
        /// </summary>
        public IInjectionMap ToValue(object value)
        {
            return ToProvider(new ValueProvider(_mapType, value));
        }

        public IInjectionMap AsSingleton()
        {
            return ToSingleton(_mapType);
        }

        public IInjectionMap ToSingleton(Type type, bool oneInstance = true)
        {
            // Checked when mapping, so a type that can't be built fails here, not when first asked
            // for.
            if (type.IsInterface || type.IsAbstract)
                throw new ArgumentException("Can't build " + type + " mapped under " + _mapType);
            return ToProvider(new SingletonProvider(_mapType, type, oneInstance));
        }

        public IInjectionMap AsFactory()
        {
            return ToFactory(_mapType);
        }

        public IInjectionMap ToFactory(Type type)
        {
            if (type.IsInterface || type.IsAbstract)
                throw new ArgumentException("Can't build " + type + " mapped under " + _mapType);
            return ToProvider(new FactoryProvider(_mapType, type, true));
        }

        public IInjectionMap ToProvider(IProvider provider)
        {
            _injector.SetProvider(_mapType, provider);
            return this;
        }
    }
}
