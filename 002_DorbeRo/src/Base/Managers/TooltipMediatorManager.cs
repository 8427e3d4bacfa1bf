/*
 * Keeps tooltip mediator-to-view bindings in a mediator context. It records each view type and
 * provider by mediator type, so a binding can be removed and later rebuilt by ReMap.
 */
using System;
using System.Collections.Generic;
using Context;
using Injection;
using MVC.Mediator;

namespace Base.Managers {
	public class TooltipMediatorManager : MVC.Initializations.IInitialize, ITooltipMediatorManager {
		private readonly IMediatorContext _context;

		private readonly Dictionary<Type, TooltipMediatorInfo> _providersMap;

		public TooltipMediatorManager(IMediatorContext context) {
			_context      = context;
			_providersMap = new Dictionary<Type, TooltipMediatorInfo>();
		}

		public void Map<TMediator, TView>(string prefabPath, IMediatorProvider provider = null)
			where TMediator : class
			where TView : class {
			// Without an explicit provider, a TooltipPrefabProvider loads the view from
			// prefabPath.
			if (provider == null) provider = new TooltipPrefabProvider<TView>(prefabPath);
			// Dictionary.Add throws if the same mediator type is mapped twice.
			_providersMap.Add(typeof(TMediator), new TooltipMediatorInfo(typeof(TView), provider));
			_context.Map<TMediator>().AsSingleton().Target<TView>(provider);
		}

		public void UnloadView<TMediator>() where TMediator : class {
			_context.Map<TMediator>().Target(null, null);
		}

		public void UnMap<TMediator>() where TMediator : class {
			// Unmapping leaves the stored entry in _providersMap, which ReMap relies on.
			_context.Unmap<TMediator>();
		}

		public void UnMap(Type type) {
			_context.Unmap(type);
		}

		public void ReMap(Type type) {
			UnMap(type);
			// Throws KeyNotFoundException for a type that was never passed to Map.
			Type viewType = _providersMap[type].ViewType;
			IMediatorProvider provider = _providersMap[type].Provider;
			_context.Map(type).AsSingleton().Target(viewType, provider);
		}
		
		public object Get(Type mediatorType) {
			return _context.Get(mediatorType);
		}

		public override void Dispose() { }

		private class TooltipMediatorInfo {
			public readonly Type             ViewType;
			public readonly IMediatorProvider Provider;

			public TooltipMediatorInfo(Type viewType, IMediatorProvider provider) {
				ViewType = viewType;
				Provider = provider;
			}
		}
	}
}
