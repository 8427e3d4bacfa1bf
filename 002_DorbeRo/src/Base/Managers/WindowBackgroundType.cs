/*
 * Background styles for a window, numbered explicitly from DEFAULT at zero.
 */
namespace Base.Managers
{
    public enum WindowBackgroundType
    {
        DEFAULT = 0,
        ONLY_DARK_BACK = 1,
        WITHOUT_BACKGROUND = 2,
        WITHOUT_BACKGROUND_AND_HUD = 3
    }
}
