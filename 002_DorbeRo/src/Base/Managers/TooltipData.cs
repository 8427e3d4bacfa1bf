/*
 * Abstract window data for tooltips, adding a public IsValid flag.
 */
using MVC.UI;

namespace Base.Managers
{
	public abstract class TooltipData : WindowData
	{
		public bool IsValid;
	}
}
