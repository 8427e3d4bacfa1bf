/*
 * Gives the HUD its own dependency scope and ties HUD views to their mediators. HUDContext wraps a
 * child Context of the given parent and registers its own MediatorContext in that scope's
 * injector. HUDMediatorManager swaps in HUDPrefabProvider for each mapped view. That provider puts
 * UI targets on the HUD layer and turns SetActive into the mediator's Show or Hide, but only while
 * the mediator is mediated.
 */
using System;
using Context;
using Injection;
using MVC.Mediator;
using MVC.Unity;
using UnityEngine;

namespace MVC.HUD
{
	public class HUDContext : IDisposable, IContext
	{
		private readonly Context.Context _context;
		private readonly MediatorContext _mediatorContext;

		public HUDContext(IContext parent)
		{
			_context = new Context.Context(parent);
			Parent = parent;

			_mediatorContext = new MediatorContext(this);

			// Registering the value here is what makes an injected IMediatorContext in this scope
			// resolve to this context's own instance.
			this.Injector.Map<IMediatorContext>().ToValue(_mediatorContext);
		}

		public T GetMediator<T>() where T : class, IMediator
		{
			return _mediatorContext.Get<T>();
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
			// The guard makes a later Initialize call do nothing once the inner context reports
			// itself initialized.
			if (!_context.Initialized)
			{
				_context.Initialize();
			}
		}

		public void Dispose()
		{
			_context.Dispose();
		}
	}

	public abstract class HUDMediatorManager : StatePrefabMediatorManager
	{
		protected HUDMediatorManager(IMediatorContext context, IStateListener stateListener) : base(context, stateListener)
		{
		}

		/// <summary>
		/// The state list is not passed on; each HUD provider is built from the prefab path alone.
		/// </summary>
		protected override IMonoBehaviourTargetPrefabProvider ProviderFatory<TTarget>(string prefabPath, State[] stateList)
		{
			return new HUDPrefabProvider<TTarget>(prefabPath);
		}
	}

	public class HUDPrefabProvider<T> : StatePrefabTargetProvider<T> where T : MonoBehaviour
	{
		[Inject]
		private IUILayers _layers;

		protected bool _mediated = false;

		public HUDPrefabProvider(string prefabPath)
			: base(prefabPath)
		{
		}

		protected IHUDMediator<T> HudMediator
		{
			// The mediator must implement IHUDMediator<T>; otherwise the cast gives null and Show
			// or Hide throws.
			get { return this.Mediator as IHUDMediator<T>; }
		}

		public override void SetActive(bool value)
		{
			base.SetActive(value);

			// Before mediation, and after unmediation, only the base provider sees the change.
			if (!_mediated) {
				return;
			}

			SetActiveValue(value);
		}

		protected void SetActiveValue(bool value)
		{
			if (value)
			{
				this.HudMediator.Show();
			}
			else
			{
				this.HudMediator.Hide();
			}
		}

		protected override void OnPostMediate(T target)
		{
			base.OnPostMediate(target);
			_mediated = true;
			SetActiveValue(true);
		}

		protected override void OnPreUnmediate()
		{
			base.OnPreUnmediate();
			SetActiveValue(false);
			_mediated = false;
		}

		protected override void OnSetTarget(T target)
		{
			// Only targets with a RectTransform join the HUD layer; null or non-UI targets are
			// left where they are.
			if (target != null && target.GetComponent<RectTransform>())
			{
				_layers.GetLayer(UILayer.HUD).Add(target);
			}
		}
	}
}
