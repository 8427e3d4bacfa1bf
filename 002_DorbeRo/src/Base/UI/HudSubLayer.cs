/*
 * Sub-layers within the HUD; Default is zero and the default value.
 */
namespace Base.UI
{
    public enum HudSubLayer
    {
        Default,
        InfoBubble,
    }
}
