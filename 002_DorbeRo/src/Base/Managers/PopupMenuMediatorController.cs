/*
 * Shows and hides popup menus by id. The id is resolved to a mediator type through MenuIdMap, and
 * the mediator instance is fetched from the mediator manager. On show, the mediator is initialized
 * on the GUI menu layer and then shown. On hide, the mediator is hidden and its type is passed to
 * ReMap, which unmaps it and registers it again with its stored view type and provider.
 */
using System;
using Base.UI;
using MVC.Mediator;
using MVC.Unity;

namespace Base.Managers
{
    public class PopupMenuMediatorController 
    {       
        [Injection.Inject]
        private IMenuMediatorManager _mediatorManager;

        [Injection.Inject]
        private MenuIdMap _idMap;

        [Injection.Inject]
        private IUILayers _uiLayers;

        public void Show(MenuId id, MenuData data)
        {
            BaseMenuMediator mediator =  GetMediator(id);

            // An id with no mediator instance makes Show return without doing anything.
            if (mediator == null)
                return;

            mediator.Initialization(id, data, _uiLayers.GetLayer(UILayer.GUI_MENU));
            mediator.Show();
        }

        public void Hide(MenuId id)
        {
            BaseMenuMediator mediator = GetMediator(id);

            if (mediator != null)
            {
                mediator.Hide();
                _mediatorManager.ReMap(mediator.GetType());
            }
        }

        private BaseMenuMediator GetMediator(MenuId id)
        {
            Type mediatorType = GetMediatorType(id);
            return (BaseMenuMediator)_mediatorManager.Get(mediatorType);
        }

        private Type GetMediatorType(MenuId id)
        {
            return _idMap.Get(id);
        }
    }
}
