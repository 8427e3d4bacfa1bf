/*
 * Adds window support to a context by installing the WindowMediatorManager type, then the
 * WindowMediatorConfiguration that fills it.
 */
using Context;

namespace MVC.UI
{
	public class WindowsContextExtensions : IExtension
	{
		#region Implementation of IExtension

		public void Extend(IContext context)
		{
			context.Install(typeof (WindowMediatorManager));
			context.Install(typeof (WindowMediatorConfiguration));
		}
		#endregion
	}


}
