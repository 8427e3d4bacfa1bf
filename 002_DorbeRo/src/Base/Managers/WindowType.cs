/*
 * Two window kinds; WINDOW is zero and therefore the default value.
 */
namespace Base.Managers
{
    public enum WindowType
    {
        WINDOW,
        POPUP
    }
}
