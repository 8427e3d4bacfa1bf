/*
 * Extends DefaultTargetProvider so that, once the expected object is resolved and injected into
 * the mediator, a mediator implementing IMediator (or IMediator<T> in the generic form) is told to
 * Mediate that object, and on UnProvide to UnMediate before the object is disposed.
 */
using System;
using Injection;

namespace MVC.Mediator
{
    public class DefaultMediatorTargetProvider : DefaultTargetProvider
    {
        public DefaultMediatorTargetProvider()
        {
        }
       
        private IMediator _target;

        public override void Provide(object mediator, Type expected)
        {
            // The base runs first so _expectedResult is set before Mediate receives it.
            base.Provide(mediator, expected);
            _target = mediator as IMediator;
            if (_target != null)
            {
                _target.Mediate(_expectedResult);
            }
        }

        public override void UnProvide()
        {
            if (_target != null)
            {
                // UnMediate runs before base.UnProvide disposes the target, so the mediator
                // detaches while the target is still intact.
                _target.UnMediate();
                _target = null;
            }
            base.UnProvide();
        }

        public override void Dispose()
        {
            base.Dispose();
            _target = null;
        }
    }
    public class DefaultMediatorTargetProvider<T> : DefaultMediatorTargetProvider
    {
        public DefaultMediatorTargetProvider()
        {
        }
        private IMediator<T> _target;

        public override void Provide(object mediator, Type expected)
        {
            base.Provide(mediator, expected);
            _target = mediator as IMediator<T>;
            if (_target != null)
            {
                // The cast throws InvalidCastException when the resolved object is not a T; a null
                // result passes through.
                _target.Target = (T) _expectedResult;
                _target.Mediate(_expectedResult);
            }
        }

        public override void UnProvide()
        {
            if (_target != null)
            {
                _target.UnMediate();
                _target.Target = default(T);
            }
            base.UnProvide();
        }

        public override void Dispose()
        {
            base.Dispose();
            _target = null;
        }
    }
}
