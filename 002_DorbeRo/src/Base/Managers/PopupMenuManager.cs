/*
 * Manager that owns a menu context holding configuration and initialization processors, popup menu
 * extensions and a MenuIdMap. It forwards menu calls to a MenuMediatorController created once that
 * context has initialized.
 */
using System.Collections;
using Managers;
using Context;
using Injection;
using MVC.Configurations;
using MVC.Initializations;

namespace Base.Managers
{
	public sealed class PopupMenuManager : Manager, IMenuManager
	{
		private readonly MenuContext _context;
		private MenuMediatorController _controller;

		public PopupMenuManager(IContext context)
		{
			_context = new MenuContext(context);
			_context.Install(new ConfigurationProcessor(),
				new InitializeProcessor(),
				new PopupMenuContextExtensions(),
				new MenuIdMap());
		}

		protected override void Initialize()
		{
			base.Initialize();
			_context.Initialize();
			PostInitialize();
		}
		
		protected override IEnumerable InitializeAsync()
		{
			base.Initialize();
			
			foreach (var result in _context.InitializeAsync())
			{
				yield return result;
			}
			
			PostInitialize();
		}
		
		private void PostInitialize()
		{
			// The null check stops repeated initialization from creating a second controller.
			// Show, Hide, CurrentMenuId and IsDisplayed need the controller, so they work only
			// after Initialize or a fully enumerated InitializeAsync.
			if (_controller == null)
			{
				_controller = new MenuMediatorController();
				_context.Install(_controller);
			}
		}
		
		public void Show(MenuId id, MenuData data)
		{
			_controller.Show(id, data);
		}

		public void Hide(MenuId id)
		{
			_controller.Hide(id);
		}

		public MenuId CurrentMenuId
		{
			get { return _controller.CurrentMenuId; }
		}

		public bool IsDisplayed(MenuId id)
		{
			return _controller.IsDisplayed(id);
		}
	}
}
