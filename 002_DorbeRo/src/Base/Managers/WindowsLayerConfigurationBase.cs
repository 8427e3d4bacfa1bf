/*
 * Lets subclasses bind a window type to a canvas layer using injected services. Map forwards the
 * window id map along with each binding.
 */
using MVC.Configurations;
using MVC.Unity;
using Context;
using Injection;

namespace Base.Managers
{
	public class WindowsLayerConfigurationBase
	{
		[Inject]
		private WindowIdMap _idMap;

		[Inject]
		private WindowLayerMap _layerMap;

		[Inject]
		private IUILayers _layers;

		/// <summary>
		/// Depends on injection having filled the fields first; before that, the layer map is
		/// unset.
		/// </summary>
		public void Map(WindowType windowType, UICanvasLayer layer)
		{
			_layerMap.Map(windowType, layer, _idMap);
		}

		protected UICanvasLayer GetLayer(UILayer layer)
		{
			return _layers.GetLayer(layer);
		}
	}
}
