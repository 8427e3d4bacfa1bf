/*
 * Holds one animation choice, WITHOUT_ANIMATION, which is also the zero default.
 */
namespace Base.Managers
{
    public enum WindowAnimation
    {
        WITHOUT_ANIMATION = 0
    }
}
