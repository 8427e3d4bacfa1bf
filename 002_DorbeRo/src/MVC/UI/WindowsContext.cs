/*
 * Child dependency scope for windows that registers its own MediatorContext in the wrapped
 * Context's injector and forwards lookups and installs to it. It can be initialized in one call,
 * or step by step through InitializeAsync, whose enumeration the caller drives to decide how many
 * steps run at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Context;
using Injection;
using MVC.Mediator;

namespace MVC.UI
{
	public class WindowsContext : IDisposable, IContext
	{
		private readonly Context.Context _context;
		private readonly MediatorContext _mediatorContext;

		public WindowsContext(IContext parent)
		{
			_context = new Context.Context(parent);
			Parent = parent;

			_mediatorContext = new MediatorContext(this);

			this.Injector.Map<IMediatorContext>().ToValue(_mediatorContext);
		}

		public IMediatorContext MediatorContext
		{
			get { return _mediatorContext; }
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

		/// <summary>
		/// When already initialized the sequence is empty; otherwise each step of the inner context
		/// is passed through unchanged.
		/// </summary>
		public virtual IEnumerable InitializeAsync()
		{
			if (!_context.Initialized)
			{
				foreach (var step in _context.InitializeAsync())
					yield return step;
			}
			yield break;
		}

		public void Dispose()
		{
			// Mediator context first, then the inner context.
			_mediatorContext.Dispose();
			_context.Dispose();
		}
	}
}
