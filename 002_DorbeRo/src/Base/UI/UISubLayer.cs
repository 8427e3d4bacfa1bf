/*
 * UI sub-layers in declared order, from UI_ROOT at zero through UI_NOTIFICATION at seven.
 */
namespace Base.UI
{
    public enum UISubLayer
    {
        UI_ROOT,
        UI_TOOLTIP,
        UI_HUD,
        UI_WINDOWS,
        UI_OVERLAYS,
        UI_POPUP,
        UI_GUI_MENU,
        UI_NOTIFICATION,
    }
}
