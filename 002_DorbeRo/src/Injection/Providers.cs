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
    /// Builds the type once and gives that instance afterwards. With oneInstance, the maps of one
    /// type under several types (its interfaces) share one instance: the one mapped under the type
    /// itself, else the first one built.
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
                var concrete = (Injector) injector;
                if (_oneInstance && _type != _mapType && concrete.IsMapped(_type))
                    return injector.Get(_type);
                _instance = _oneInstance ? concrete.GetShared(_type) : null;
                if (_instance == null)
                    _instance = concrete.Create(_type, instance =>
                    {
                        _instance = instance;
                        if (_oneInstance)
                            concrete.SetShared(_type, instance);
                    });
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
