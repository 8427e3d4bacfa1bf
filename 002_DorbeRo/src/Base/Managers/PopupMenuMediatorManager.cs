/*
 * Registers menu mediators in an IMediatorContext as singletons, each bound to a view type and a
 * provider. The manager keeps its own copy of each view type and provider, keyed by mediator type,
 * so that ReMap can unmap a mediator and register it again the same way. Map is the only method
 * that writes that dictionary.
 */
using MVC.Initializations;
using MVC.Mediator;
using System;
using Context;
using System.Collections.Generic;

namespace Base.Managers
{
    public class PopupMenuMediatorManager : IInitialize, IMenuMediatorManager
    {
        private readonly IMediatorContext _context;
        /// <summary>
        /// Filled only by Map. ReMap reads it, and nothing removes entries from it, including
        /// UnMap.
        /// </summary>
        private readonly Dictionary<Type, PopupMenuMediatorInfo> _providersMap;

        public PopupMenuMediatorManager(IMediatorContext context)
        {
            _context = context;  
            _providersMap = new Dictionary<Type, PopupMenuMediatorInfo>();
        }      

        public void Map<TMediator, TView>(string prefabPath, IMediatorProvider provider = null)
            where TMediator : class
            where TView : class
        {
            // Without an explicit provider, the view comes from a PopupMenuPrefabProvider for
            // TView built from prefabPath.
            if (provider == null)
            {
                provider = new PopupMenuPrefabProvider<TView>(prefabPath);
            }
            
            // Dictionary.Add throws ArgumentException if the same mediator type is mapped a second
            // time.
            _providersMap.Add(typeof(TMediator), new PopupMenuMediatorInfo(typeof(TView), provider));
            _context.Map<TMediator>().AsSingleton().Target<TView>(provider);
        }

        public void UnloadView<TMediator>() where TMediator : class
        {
            _context.Map<TMediator>().Target(null, null);
        }

        public void UnMap<TMediator>() where TMediator : class
        {
            _context.Unmap<TMediator>();
        }

        /// <summary>
        /// The unmap runs before the dictionary lookup. A type never passed to Map is therefore
        /// unmapped first, and then the lookup throws KeyNotFoundException.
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
            return _context.Get(mediatorType);
        }

        public override void Dispose()
        {

        }
        #region Inner

        private class PopupMenuMediatorInfo
        {
            public readonly Type ViewType;
            public readonly IMediatorProvider Provider;

            public PopupMenuMediatorInfo(Type viewType, IMediatorProvider provider)
            {
                ViewType = viewType;
                Provider = provider;
            }
        }

        #endregion

    }
}
