/*
 * Keeps one WindowLayerController per WindowType, each built from the injected
 * WindowMediatorManager, its canvas layer and an id map. Map replaces any controller already
 * registered for that type.
 */
using System.Collections.Generic;
using Injection;
using Managers;
using MVC.Unity;
using MVC.UI;

namespace Base.Managers
{
	public class WindowLayerMap
	{
		[Inject] private WindowMediatorManager _windowMediatorManager;
		
		private readonly Dictionary<WindowType, WindowLayerController> _controllers =
			new Dictionary<WindowType, WindowLayerController>();

		public WindowLayerController Get(WindowType windowType)
		{
			WindowLayerController moduleWindowLayerController;
			// Returns null for a type that was never mapped.
			_controllers.TryGetValue(windowType, out moduleWindowLayerController);

			return moduleWindowLayerController;
		}

		public IEnumerable<WindowLayerController> Collection
		{
			get { return _controllers.Values; }
		}

		public void Map(WindowType windowType, UICanvasLayer layer, WindowIdMap idMap)
		{
			_controllers[windowType] = new WindowLayerController(layer, _windowMediatorManager, idMap);
		}
	}
}
