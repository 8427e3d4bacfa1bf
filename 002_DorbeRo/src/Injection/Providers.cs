using System;

namespace Injection
{
    public class ValueProvider : IProvider
    {
        private readonly object _value;

        public ValueProvider(Type mapType, object value)
        {
            _value = value;
        }

        public object Apply(IInjector injector, Type type)
        {
            return _value;
        }
    }

    /// <summary>
    /// Builds the type once and gives that instance afterwards. With oneInstance, a type mapped
    /// under another type (an interface) shares the instance mapped under the type itself.
    /// </summary>
    public class SingletonProvider : IProvider
    {
        private readonly Type _mapType;
        private readonly Type _type;
        private readonly bool _oneInstance;
        private object _instance;

        public SingletonProvider(Type mapType, Type type, bool oneInstance)
        {
            _mapType = mapType;
            _type = type;
            _oneInstance = oneInstance;
        }

        public object Apply(IInjector injector, Type type)
        {
            if (_instance == null)
            {
                if (_oneInstance && _type != _mapType && injector is Injector && ((Injector) injector).IsMapped(_type))
                    return injector.Get(_type);
                _instance = ((Injector) injector).Create(_type, instance => _instance = instance);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Builds a new instance of the type each time it is asked for.
    /// </summary>
    public class FactoryProvider : IProvider
    {
        private readonly Type _type;
        private readonly bool _inject;

        public FactoryProvider(Type mapType, Type type, bool inject)
        {
            _type = type;
            _inject = inject;
        }

        public object Apply(IInjector injector, Type type)
        {
            var concrete = (Injector) injector;
            return _inject ? concrete.Create(_type, null) : concrete.Construct(_type);
        }
    }
}
