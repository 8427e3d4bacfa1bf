/*
 * When configured, binds popups to the popup UI layer and ordinary windows to the windows layer
 * through the base class's injected maps.
 */
using Context;
using MVC.Configurations;
using MVC.Unity;

namespace Base.Managers
{
	public class WindowsLayerConfiguration : WindowsLayerConfigurationBase, IConfigurable
	{
		public void Config(IContext context)
		{
			Map(WindowType.POPUP, GetLayer(UILayer.POPUP));
			Map(WindowType.WINDOW, GetLayer(UILayer.WINDOWS));
		}
	}
}
