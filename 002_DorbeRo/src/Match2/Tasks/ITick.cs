using System;

namespace Match2.Tasks
{
    /// <summary>
    /// The board's frame tick: Tick fires TICK, PostTick POST_TICK, FixedTick Fixed_TICK.
    /// </summary>
    public interface ITick
    {
        event Action TICK;
        event Action POST_TICK;
        event Action Fixed_TICK;
        void Tick();
        void PostTick();
        void FixedTick();
    }
}
