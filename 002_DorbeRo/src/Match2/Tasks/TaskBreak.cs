/*
 * Base for marker instructions; the protected constructor lets only subclasses be created.
 */
using Tasks;

namespace Match2.Tasks
{
    public class TaskBreak : TaskInstruction
    {
        protected TaskBreak()
        {
        }
    }
}
