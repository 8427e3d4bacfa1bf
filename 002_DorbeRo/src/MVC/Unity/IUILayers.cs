namespace MVC.Unity
{
	/// <summary>
	/// The canvases of the UI, one a layer.
	/// </summary>
	public interface IUILayers
	{
		UICanvasLayer GetLayer(UILayer layer);
	}

	/// <summary>
	/// The value is the index of the layer's canvas in UILayers.
	/// </summary>
	public enum UILayer
	{
		ROOT,
		GUI,
		HUD,
		WINDOWS,
		POPUP,
		GUI_MENU,
		TOOLTIP,
		NOTIFICATION,
		TUTORIAL,
		LOADING
	}
}
