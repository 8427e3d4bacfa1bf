/*
 * A disposable context with a parent, an injector and typed lookups. Install returns an IContext.
 */
using System;

namespace Context
{
    public interface IContext : IDisposable
    {
        IContext Parent { get; }
        Injection.IInjector Injector { get; }
        T Get<T>() where T : class;
        object Get(Type type);
        IContext Install(params object[] objects);
    }
}
