/*
 * Abstract window data for menus, adding a public IsValid flag.
 */
using MVC.UI;

namespace Base.Managers
{
	public abstract class MenuData : WindowData
	{
		public bool IsValid;
	}
}
