using System;

namespace Match2.Utilities
{
    /// <summary>
    /// The board's timer events: TICK and POST_TICK each frame.
    /// </summary>
    public interface ITimer
    {
        event Action TICK;
        event Action POST_TICK;
    }
}
