using System;

namespace Injection
{
    /// <summary>
    /// Maps types to providers and resolves them; a type not mapped here is looked up in Parent.
    /// </summary>
    public interface IInjector : IInject, IDisposable
    {
        IInjector Parent { get; set; }
        DescriptionProvider DescriptionProvider { get; }

        IInjectionMap Map<T>();
        IInjectionMap Map(Type type);
        void Unmap<T>();
        void Unmap(Type type);

        IProvider GetProvider(Type type);
        T Get<T>() where T : class;
        object Get(Type type);
    }
}
