using System;
using Injection;

namespace MVC.Mediator
{
    /// <summary>
    /// Sets the view a mapped mediator gets and the provider that gives it.
    /// </summary>
    public interface IMediatorTarget
    {
        IMediatorMap Target<T>(IMediatorProvider provider = null) where T : class;
        IMediatorMap Target(Type type, IMediatorProvider provider = null);
        IMediatorMap TargetProvider<T>() where T : IMediatorProvider;
    }

    public interface IMediatorTarget<T> : IMediatorTarget where T : class
    {
        IMediatorMap<T> Target<TTypeTo>(IMediatorProvider<T> provider = null) where TTypeTo : class;
    }

    /// <summary>
    /// Sets how a mediator is built; the view is set on the result.
    /// </summary>
    public interface IMediatorMap : IMediatorTarget
    {
        IMediatorTarget ToFactory<TF>() where TF : class;
        IMediatorTarget ToFactory(Type type);
        IMediatorTarget AsFactory();
        IMediatorTarget ToValue(object value);
        IMediatorTarget ToSingleton<TS>(bool oneInstance = true) where TS : class;
        IMediatorTarget ToSingleton(Type type, bool oneInstance = true);
        IMediatorTarget ToProvider(IProvider provider);
        IMediatorTarget AsSingleton();
    }

    public interface IMediatorMap<T> : IMediatorMap, IMediatorTarget<T> where T : class
    {
    }
}
