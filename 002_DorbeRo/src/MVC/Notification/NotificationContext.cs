/*
 * Child dependency scope for notifications: it wraps a Context built on the given parent and
 * registers its own MediatorContext in that scope's injector. It forwards lookups, installs and
 * initialization to the inner context, and skips Initialize once the inner context is initialized.
 */
using System;
using Context;
using Injection;
using MVC.Mediator;

namespace MVC.Notification
{
	public class NotificationContext : IDisposable, IContext
	{
		private readonly Context.Context _context;
		private readonly MediatorContext _mediatorContext;

		public NotificationContext(IContext parent)
		{
			_context = new Context.Context(parent);
			Parent = parent;
			_mediatorContext = new MediatorContext(this);

			this.Injector.Map<IMediatorContext>().ToValue(_mediatorContext);
		}

		public IContext Parent { get; private set; }

		public IInjector Injector
		{
			get { return _context.Injector; }
		}

		public T Get<T>() where T : class
		{
			return _context.Get<T>();
		}

		public object Get(Type type)
		{
			return _context.Get(type);
		}

		public IContext Install(params object[] objects)
		{
			_context.Install(objects);
			return this;
		}

		public virtual void Initialize()
		{
			if (!_context.Initialized)
			{
				_context.Initialize();
			}
		}

		public void Dispose()
		{
			// The mediator context is disposed before the inner context it was registered in.
			_mediatorContext.Dispose();
			_context.Dispose();
		}
	}
}
