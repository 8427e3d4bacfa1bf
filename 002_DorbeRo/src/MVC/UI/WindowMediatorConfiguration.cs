using Context;

namespace MVC.UI
{
	/// <summary>
	/// Installed by WindowsContextExtensions. Config does nothing here.
	/// </summary>
	public class WindowMediatorConfiguration
	{
		public void Config(IContext context)
		{
		}
	}
}
