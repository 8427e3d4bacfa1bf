using System;
using Match2.Utilities;

namespace Match2.Tasks
{
    /// <summary>
    /// Passes on the ticks of the board's ITick to the timer's listeners.
    /// </summary>
    public class TimerManager : ITimer
    {
        private readonly OneListener _tickListener = new OneListener();
        private readonly OneListener _postTickListener = new OneListener();

        public TimerManager(ITick tick)
        {
            // Never unsubscribed: the tick keeps this timer and its listeners for as long as the
            // tick lives.
            tick.TICK += _tickListener.Invoke;
            tick.POST_TICK += _postTickListener.Invoke;
        }

        public event Action TICK
        {
            add { _tickListener.Add(value); }
            remove { _tickListener.Remove(value); }
        }

        public event Action POST_TICK
        {
            add { _postTickListener.Add(value); }
            remove { _postTickListener.Remove(value); }
        }
    }
}
