using System;

namespace Injection
{
    /// <summary>
    /// Gives the object mapped under a type.
    /// </summary>
    public interface IProvider
    {
        object Apply(IInjector injector, Type type);
    }
}
