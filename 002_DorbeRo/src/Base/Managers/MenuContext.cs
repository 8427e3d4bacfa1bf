/*
 * Wraps a child Context of the given parent together with a MediatorContext bound to this wrapper.
 * The MediatorContext is registered in the injector as IMediatorContext. Get, Install and Injector
 * forward to the inner context, and Install returns this for chaining.
 */
using System;
using System.Collections;
using Context;
using Injection;
using MVC.Configurations;
using MVC.Initializations;
using MVC.Mediator;
using UnityEngine;

namespace Base.Managers
{
	public class MenuContext : IDisposable, IContext
	{
		private readonly Context.Context _context;
		private readonly MediatorContext _mediatorContext;

		public MenuContext(IContext parent)
		{
			_context = new Context.Context(parent);
			Parent = parent;
			_mediatorContext = new MediatorContext(this);
			Injector.Map<IMediatorContext>().ToValue(_mediatorContext);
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
			// The Initialized check lets Initialize and InitializeAsync be called again without
			// re-running setup.
			if (!_context.Initialized)
			{
				_context.Initialize();
			}
		}

		public virtual IEnumerable InitializeAsync()
		{
			if (!_context.Initialized)
			{
				foreach (var result in _context.InitializeAsync())
				{
					yield return result;
				}
			}
		}

		public void Dispose()
		{
			// The mediator context is disposed before the inner context whose injector holds it.
			_mediatorContext.Dispose();
			_context.Dispose();
		}
	}
}
