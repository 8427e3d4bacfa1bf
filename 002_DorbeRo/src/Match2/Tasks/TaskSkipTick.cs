#pragma warning disable 1591


namespace Match2.Tasks
{
    /// <summary>
    /// A TaskNextTick that takes a tick count and passes it straight to the base class without
    /// adding any behavior.
    /// </summary>
    public class TaskSkipTick : TaskNextTick
    {
        public TaskSkipTick(int ticks)
            : base(ticks)
        {
        }
    }
}
