/*
 * Supplies a mediator with its target: Provide resolves the expected type as a temporary
 * singleton, injects the mediator, then removes the mapping; UnProvide disposes the resolved
 * object if it is IDisposable.
 */
using System;
using Injection;

namespace MVC.Mediator
{
    public class DefaultTargetProvider : IDisposable, IMediatorProvider
    {
        /// <summary>
        /// Must be filled before Provide is called; MediatorMap injects the provider just before
        /// calling Provide.
        /// </summary>
        [Inject]
        protected IInjector _injector;
        protected object _expectedResult;
        
        public DefaultTargetProvider()
        {
        }
        
        public virtual void Provide(object mediator, Type expected)
        {
            _injector.Map(expected).AsSingleton();
            _expectedResult = _injector.Get(expected);
            _injector.Inject(mediator);
            // Unmapped right after injection so the expected type does not stay mapped in the
            // injector.
            _injector.Unmap(expected);
        }

        public virtual void UnProvide()
        {
            if (_expectedResult != null)
            {
                var disposable = _expectedResult as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                _expectedResult = null;
            }

        }

        public virtual void Dispose()
        {
            UnProvide();
            _injector = null;
            _expectedResult = null;
        }
    }
}
