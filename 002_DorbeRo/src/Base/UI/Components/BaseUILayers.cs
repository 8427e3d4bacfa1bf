/*
 * Combines the UILayers base class with the IUILayers interface and adds no members.
 */
using MVC.Unity;

namespace Base.UI.Components
{
	public class BaseUILayers : UILayers, IUILayers
	{
	}
}
