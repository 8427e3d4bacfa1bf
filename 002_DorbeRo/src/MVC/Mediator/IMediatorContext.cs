using System;

namespace MVC.Mediator
{
    /// <summary>
    /// The mediators of a part of the UI, mapped by type.
    /// </summary>
    public interface IMediatorContext
    {
        IMediatorMap<T> Map<T>() where T : class;
        IMediatorMap Map(Type type);
        void Unmap<T>() where T : class;
        void Unmap(Type type);
        object Get(Type type);
    }
}
