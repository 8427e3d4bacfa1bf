/*
 * Shows and hides menus. It resolves a menu id to a mediator type through MenuIdMap, then to a
 * mediator from the injected mediator manager, and tracks the id most recently shown.
 */
using Base.UI;
using MVC.Unity;
using System;
using Injection;

namespace Base.Managers
{
	public class MenuMediatorController
	{
		[Inject]
		private IMenuMediatorManager _mediatorManager;

		private MenuId _currentMenuId;

		[Inject]
		private MenuIdMap _idMap;

		[Inject]
		private IUILayers _uiLayers;

		public MenuId CurrentMenuId
		{ 
			get { return _currentMenuId; }
		}

		public bool IsDisplayed(MenuId id)
		{
			var mediator = GetMediator(id);
			return mediator != null && mediator.IsDisplayed;
		}

		public void Show(MenuId id, MenuData data)
		{
			var mediator = GetMediator(id);
			if (mediator != null)
			{
				_currentMenuId = id;
				mediator.Initialization(id, data, _uiLayers.GetLayer(UILayer.GUI_MENU));
				mediator.Show();
			}
		}

		public void Hide(MenuId id)
		{
			var mediator = GetMediator(id);
			if (mediator != null)
			{
				// The current id is reset even when a different menu is hidden. After hiding, the
				// mediator's type is passed to ReMap.
				_currentMenuId = MenuId.Undefined;
				mediator.Hide();
				_mediatorManager.ReMap(mediator.GetType());
			}
		}

		private BaseMenuMediator GetMediator(MenuId id)
		{
			var type = GetMediatorType(id);
			return (BaseMenuMediator)_mediatorManager.Get(type);
		}

		private Type GetMediatorType(MenuId id)
		{
			return _idMap.Get(id);
		}
	}
}
