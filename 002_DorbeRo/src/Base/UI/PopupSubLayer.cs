/*
 * Popup sub-layers; Default is zero and PopupWindowName is one.
 */
namespace Base.UI
{
	public enum PopupSubLayer
	{
		Default,
		PopupWindowName
	}
}
