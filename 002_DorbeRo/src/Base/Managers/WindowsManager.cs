/*
 * Sends window and popup requests to one layer controller per window type and republishes each
 * controller's lifecycle events. The constructor builds a private windows context and installs
 * into it the processors, a layer map, an id map and the layer configuration that binds types to
 * UI layers. Initialize, or its stepwise async form, initializes that context. PostInitialize then
 * wires every controller's events into relays and hooks the popup layer, so an opaque popup hides
 * the current window's view and the view returns when the popup queue empties. Calls by id find
 * the window's type in the id map, then that type's controller in the layer map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Managers;
using MVC.Configurations;
using MVC.Initializations;
using MVC.UI;
using MVC.Unity;
using Context;
using Injection;

namespace Base.Managers
{
	public sealed class WindowsManager : Manager, IWindowsManager
	{
		[Inject]
		private IUILayers _uiLayers;

		private readonly WindowLayerMap _layerMap;
		private readonly WindowIdMap _idMap;
		private readonly WindowsContext _context;

		/// <summary>
		/// Fed by every layer controller once PostInitialize has run, so subscribers hear events
		/// from windows and popups alike; nothing in this class invokes them earlier.
		/// </summary>
		private readonly OneListener<WindowId, WindowData> _open = new OneListener<WindowId, WindowData>();
		private readonly OneListener<WindowId> _show = new OneListener<WindowId>();
		private readonly OneListener<WindowId> _hide = new OneListener<WindowId>();
		private readonly OneListener<WindowId> _hideStart = new OneListener<WindowId>();
		private readonly OneListener<WindowId> _close = new OneListener<WindowId>();

		public event Action<WindowId, WindowData> OPEN
		{
			add { _open.Add(value); }
			remove { _open.Remove(value); }
		}

		public event Action<WindowId> SHOW
		{
			add { _show.Add(value); }
			remove { _show.Remove(value); }
		}

		public event Action<WindowId> HIDE
		{
			add { _hide.Add(value); }
			remove { _hide.Remove(value); }
		}

		public event Action<WindowId> HIDE_START
		{
			add { _hideStart.Add(value); }
			remove { _hideStart.Remove(value); }
		}

		public event Action<WindowId> CLOSE
		{
			add { _close.Add(value); }
			remove { _close.Remove(value); }
		}

		/// <summary>
		/// The layer configuration reads the layer and id maps, so both are installed before it;
		/// the same instances stay in fields for the manager's own lookups.
		/// </summary>
		public WindowsManager(IContext context)
		{
			_context = new WindowsContext(context);
			_context.Install(new ConfigurationProcessor());
			_context.Install(new InitializeProcessor());
			_context.Install(new WindowsContextExtensions());
			_context.Install(_layerMap = new WindowLayerMap());
			_context.Install(_idMap = new WindowIdMap());
			_context.Install(new WindowsLayerConfiguration());
		}

		/// <summary>
		/// Sums over every layer controller; for example, 1 opened window and 2 opened popups give
		/// 3.
		/// </summary>
		public int TotalOpened
		{
			get
			{
				return _layerMap.Collection.Sum(s => s.OpenedCount);
			}
		}

		public int TotalLoaded
		{
			get
			{
				return _layerMap.Collection.Sum(s => s.LoadedCount);
			}
		}

		public bool BackDisabled { get; set; }
		/// <summary>
		/// Read live from the layer controllers on each access rather than cached.
		/// </summary>
		public WindowId CurrentWindowId => _layerMap.Get(WindowType.WINDOW).CurrentWindowId;
		public WindowId CurrentPopupId => _layerMap.Get(WindowType.POPUP).CurrentWindowId;
		public WindowId PreviousPopupId => _layerMap.Get(WindowType.POPUP).PreviousWindowId;
		public IWindowLayerController WindowController => _layerMap.Get(WindowType.WINDOW);
		public IWindowLayerController PopupController => _layerMap.Get(WindowType.POPUP);

		/// <summary>
		/// Builds a new list on every read by appending each layer's queue in layer map order;
		/// adding or removing entries does not change the queues themselves.
		/// </summary>
		public List<WindowIdData> WindowIdList
		{
			get
			{
				var list = new List<WindowIdData>();
				foreach (WindowLayerController layer in _layerMap.Collection)
				{
					var queue = layer.Queue;
					list.AddRange(queue);
				}
				return list;
			}
		}

		protected override void Initialize()
		{
			base.Initialize();

			_context.Initialize();
			PostInitialize();
		}

		/// <summary>
		/// Mirrors Initialize but passes on each step of the context's async initialization, so
		/// PostInitialize runs only after the caller has drained every step.
		/// </summary>
		protected override IEnumerable InitializeAsync()
		{
			base.Initialize();

			foreach (object step in _context.InitializeAsync())
			{
				yield return step;
			}

			PostInitialize();
			yield break;
		}

		/// <summary>
		/// Must follow context initialization, because the controllers it subscribes to are the
		/// ones held in the layer map.
		/// </summary>
		private void PostInitialize()
		{
			foreach (WindowLayerController windowLayerController in _layerMap.Collection)
			{
				windowLayerController.OPEN += _open.Invoke;
				windowLayerController.SHOW += _show.Invoke;
				windowLayerController.HIDE += _hide.Invoke;
				windowLayerController.CLOSE += _close.Invoke;
				windowLayerController.HIDE_START += _hideStart.Invoke;
			}
			// Popup layer gets extra handlers: showing a popup may hide the current window's view,
			// and starting to hide one may restore it.
			WindowLayerController layerControllerByType = _layerMap.Get(WindowType.POPUP);
			layerControllerByType.SHOW += OnPopupDisplayed;
			layerControllerByType.HIDE_START += OnPopupHide;
		}

		/// <summary>
		/// UNDEFINED is ignored; any other id goes to the controller for its window type.
		/// </summary>
		public void Open(WindowId id, WindowData data = null)
		{
			if (id == WindowId.UNDEFINED)
			{
				return;
			}

			WindowLayerController layerControllerById = GetLayerControllerById(id);
			layerControllerById.Open(id, data);
		}

		public void ForceOpen(WindowId id, WindowData data = null, bool destroyChain = false)
		{
			if (id == WindowId.UNDEFINED)
			{
				return;
			}

			WindowLayerController layerControllerById = GetLayerControllerById(id);
			layerControllerById.ForceOpen(id, data, destroyChain);
		}

		/// <summary>
		/// No UNDEFINED check here; the id goes straight to the id map lookup.
		/// </summary>
		public void Close(WindowId id)
		{
			WindowLayerController layerControllerById = GetLayerControllerById(id);
			layerControllerById.Close(id);
		}

		public void CloseAll(WindowType type)
		{
			WindowLayerController layerControlletByType = GetLayerControlletByType(type);
			layerControlletByType.CloseAll();
		}

		public void CloseAll()
		{
			foreach (WindowLayerController windowLayerController in _layerMap.Collection)
			{
				windowLayerController.CloseAll();
			}
		}

		public void Back(WindowId id)
		{
			if (BackDisabled)
			{
				return;
			}
			WindowLayerController layerControllerById = GetLayerControllerById(id);
			layerControllerById.Back();
		}

		/// <summary>
		/// Result reflects the opened count taken before Back runs, so 2 opened popups give true
		/// and 0 give false; Back is still called when the count is 0.
		/// </summary>
		public bool Back(WindowType type)
		{
			if (BackDisabled)
			{
				return false;
			}
			WindowLayerController layerControlletByType = GetLayerControlletByType(type);
			int openedCount = layerControlletByType.OpenedCount;
			layerControlletByType.Back();
			return openedCount != 0;
		}

		/// <summary>
		/// Does not navigate; it only reports whether the layer currently has a window, and returns
		/// false while BackDisabled is set.
		/// </summary>
		public bool BackByEscape(WindowType type)
		{
			if (BackDisabled)
			{
				return false;
			}
			WindowLayerController layerControlletByType = GetLayerControlletByType(type);
			if (layerControlletByType.CurrentWindow != null)
			{
				return true;
			}
			return false;
		}

		public WindowBackgroundType GetBackType(WindowId id)
		{
			return _idMap.GetInfo(id).BackgroundType;
		}

		/// <summary>
		/// Returns the Size value from the window's id map info.
		/// </summary>
		public int GetAnimation(WindowId id)
		{
			return _idMap.GetInfo(id).Size;
		}

		public string GetPathById(WindowId id)
		{
			// Converts the id through the id map, then asks the context's WindowMediatorManager
			// for the path of that value.
			return _context.Get<WindowMediatorManager>().PathByType(_idMap.Get(id));
		}

		private WindowLayerController GetLayerControllerById(WindowId id)
		{
			WindowType windowType = _idMap.GetWindowType(id);
			return GetLayerControlletByType(windowType);
		}

		private WindowLayerController GetLayerControlletByType(WindowType type)
		{
			return _layerMap.Get(type);
		}

		/// <summary>
		/// Background type starts as DEFAULT, takes the current window's type if a window is open,
		/// and a non-DEFAULT popup type overrides both. The window's view is hidden only when the
		/// result is DEFAULT. For example, a non-DEFAULT current window under a DEFAULT popup stays
		/// visible, while both DEFAULT hides it.
		/// </summary>
		private void OnPopupDisplayed(WindowId id)
		{
			WindowLayerController layerControlletByType = GetLayerControlletByType(WindowType.WINDOW);
			WindowBackgroundType backgroundType = WindowBackgroundType.DEFAULT;
			if (layerControlletByType.CurrentWindowId != WindowId.UNDEFINED)
			{
				backgroundType = GetBackType(layerControlletByType.CurrentWindowId);
			}
			if (GetBackType(id) != WindowBackgroundType.DEFAULT)
			{
				backgroundType = GetBackType(id);
			}
			if (layerControlletByType.CurrentWindow != null && backgroundType == WindowBackgroundType.DEFAULT)
			{
				layerControlletByType.CurrentWindow.HideView();
			}
		}

		/// <summary>
		/// Restores the current window's view only while the popup queue is empty; if other popups
		/// remain queued, the window stays hidden.
		/// </summary>
		private void OnPopupHide(WindowId id)
		{
			WindowLayerController popupLayer = GetLayerControlletByType(WindowType.POPUP);
			WindowLayerController windowLayer = GetLayerControlletByType(WindowType.WINDOW);
			if (windowLayer.CurrentWindow != null && popupLayer.Queue.Count == 0)
			{
				windowLayer.CurrentWindow.ShowView();
			}
		}
	}
}
