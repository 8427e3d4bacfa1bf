/*
 * Lists the actions a window request can carry; Open is zero, the default.
 */
namespace Base.Managers
{
    public enum WindowAction
    {
        Open = 0,
        ForceOpen = 1,
        ForceOpenDestroyChain = 2,
        Close = 3,
        CloseAll = 4,
        Back = 5
    }
}
