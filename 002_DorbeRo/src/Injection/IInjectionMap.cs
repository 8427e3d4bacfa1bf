using System;

namespace Injection
{
    /// <summary>
    /// What a type is mapped to: a value, one shared instance, a new instance each time, or a
    /// provider.
    /// </summary>
    public interface IInjectionMap
    {
        IInjectionMap ToValue(object value);
        IInjectionMap AsSingleton();
        IInjectionMap ToSingleton(Type type, bool oneInstance = true);
        IInjectionMap AsFactory();
        IInjectionMap ToFactory(Type type);
        IInjectionMap ToProvider(IProvider provider);
    }
}
