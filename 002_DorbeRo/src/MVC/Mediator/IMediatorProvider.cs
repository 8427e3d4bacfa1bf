using System;

namespace MVC.Mediator
{
    /// <summary>
    /// Gives a mediator the view of the expected type (Provide) and takes it back (UnProvide).
    /// </summary>
    public interface IMediatorProvider : IDisposable
    {
        void Provide(object mediator, Type expected);
        void UnProvide();
    }

    public interface IMediatorProvider<T> : IMediatorProvider
    {
    }
}
