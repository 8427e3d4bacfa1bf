using System;

public static class DDAEvents
{
    /// <summary>
    /// The empty delegate lets the raise method run with no subscribers.
    /// </summary>
    public static event Action<bool, int> OnLevelEndEvent = delegate {  };

    public static void RaiseOnLevelEnd(bool isWin, int level)
    {
        OnLevelEndEvent(isWin, level);
    }
}
