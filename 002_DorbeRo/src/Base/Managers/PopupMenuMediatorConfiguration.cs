/*
 * Provides a configuration step whose Map call registers one menu in two places: the id map, which
 * links a MenuId to a mediator type, and the mediator manager, which builds that mediator's view
 * from a prefab path. Config runs ConfigAsync to completion synchronously, and ConfigAsync only
 * yields a single value.
 */
using MVC.Configurations;
using System.Collections;
using Context;
using MVC.Mediator;
using Base.UI;

namespace Base.Managers
{
    public class PopupMenuMediatorConfiguration : IConfigurable, IAsyncConfigurable
    {
        [Injection.Inject]
        private IMenuMediatorManager _mediatorManager;

        [Injection.Inject]
        private MenuIdMap _idMap;

        public void Config(IContext context)
        {
            foreach (var i in ConfigAsync(context))
            { }
        }

        public IEnumerable ConfigAsync(IContext context)
        {
            yield return true;
        }

        /// <summary>
        /// Both injected fields must be set before the first call. Mapping the same TMediator twice
        /// makes the manager's dictionary Add throw.
        /// </summary>
        public void Map<TMediator, TView>(MenuId id, string prefabPath, bool isMoveble)
                                                    where TMediator : BaseMenuMediator
                                                    where TView : BaseMenuView
        {
            _idMap.Map<TMediator>(id, isMoveble);
            _mediatorManager.Map<TMediator, TView>(prefabPath);
        }
    }
}
