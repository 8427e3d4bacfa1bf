/*
 * An instruction that marks a task as aborted, which the background pool hands to the tick thread.
 * Because the constructor is private, Instance is the one object of this type, so code can compare
 * against it by reference.
 */
using Tasks;

namespace Match2.Tasks
{
    public sealed class TaskAbort : TaskInstruction
    {
        private TaskAbort()
        {
        }

        public static readonly TaskAbort Instance = new TaskAbort();
    }
}
