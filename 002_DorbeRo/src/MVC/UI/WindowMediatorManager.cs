/*
 * Binds window mediator types to views in the mediator context as singletons. For each mediator
 * type it keeps the view type, provider and prefab path it used. A binding can then be looked up
 * by path, cleared, removed, or rebuilt with the same provider instance.
 */
using System;
using System.Collections.Generic;
using Context;
using MVC.Initializations;
using MVC.Mediator;
using MVC.Unity;
using Tasks;

namespace MVC.UI
{
	public class WindowMediatorManager : IInitialize
	{
		private readonly IMediatorContext _context;

		private readonly Dictionary<Type, WindowMediatorInfo> _providersMap;

		public WindowMediatorManager(IMediatorContext context)
		{
			_context = context;
			_providersMap = new Dictionary<Type, WindowMediatorInfo>();
		}

		public string PathByType(Type type)
		{
			return _providersMap.ContainsKey(type) ? _providersMap[type].Path : null;
		}

		public void Map<TMediator, TView>(string prefabPath, IMediatorProvider provider = null)
			where TMediator : class, IWindowMediator<TView>
			where TView : class
		{
			if (provider == null)
			{
				provider = new WindowPrefabProvider<TView>(prefabPath);
			}
			// Add throws ArgumentException for a mediator type mapped twice, before the context is
			// touched.
			_providersMap.Add(typeof (TMediator), new WindowMediatorInfo(typeof (TView), provider, prefabPath));
			_context.Map<TMediator>().AsSingleton().Target<TView>(provider);
		}

		public void UnloadView<TMediator>() where TMediator : class
		{
			// Only the context's view binding is cleared; the stored info stays, so ReMap can
			// restore it.
			_context.Map<TMediator>().Target(null, null);
		}

		public void UnMap<TMediator>() where TMediator : class
		{
			_providersMap.Remove(typeof (TMediator));
			_context.Unmap<TMediator>();
		}

		/// <summary>
		/// The type must still be in the map. The lookup comes after the context unmap, so a
		/// missing type throws KeyNotFoundException with the context binding already gone.
		/// </summary>
		public void ReMap(Type type)
		{
			_context.Unmap(type);
			var viewType = _providersMap[type].ViewType;
			var provider = _providersMap[type].Provider;
			_context.Map(type).AsSingleton().Target(viewType, provider);
		}

		public object Get(Type mediatorType)
		{
			return ((IContext) _context).Get(mediatorType);
		}

		public override void Dispose()
		{
		}

		private class WindowMediatorInfo
		{
			public readonly Type ViewType;
			public readonly IMediatorProvider Provider;
			public readonly string Path;

			public WindowMediatorInfo(Type viewType, IMediatorProvider provider, string path)
			{
				ViewType = viewType;
				Provider = provider;
				Path = path;
			}
		}
	}
}
