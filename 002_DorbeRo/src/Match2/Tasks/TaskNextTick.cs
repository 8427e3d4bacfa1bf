using Tasks;

namespace Match2.Tasks
{
    /// <summary>
    /// Keeps a task waiting for a number of ticks. With N ticks, MoveNext returns true N times and
    /// then false; for N = 2 that is true, true, false.
    /// </summary>
    public class TaskNextTick : TaskInstruction
    {
        int _ticks;
        /// <summary>
        /// By default we wait for 1 Tick.
        /// </summary>
        public TaskNextTick()
        {
            _ticks = 1;
        }

        /// <summary>
        /// Wait next N frames
        /// </summary>
        /// <param name="ticks"></param>
        public TaskNextTick(int ticks)
        {
            // Values below 1 are raised to 1, so this always waits at least one tick.
            _ticks = global::System.Math.Max(1, ticks);
        }

        public override bool MoveNext()
        {
            return --_ticks >= 0;
        }
    }
}
