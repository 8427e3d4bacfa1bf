using System.Collections;

namespace Match2.Tasks
{
    /// <summary>
    /// Base class for all task instructions
    /// These Instructions are controlling the task execution
    /// </summary>
    public class TaskInstruction : IEnumerator
    {
        public TaskInstruction()
        {

        }
        /// <summary>
        /// As a role of enumarator, just to stop looping
        /// </summary>
        /// <returns></returns>
        public virtual bool MoveNext()
        {
            // Returning false ends the instruction at once; subclasses override this to stay
            // pending for more steps.
            return false;
        }
        /// <summary>
        /// Not Used
        /// </summary>
        public virtual void Reset()
        {

        }
        /// <summary>
        /// Returns the current <code>IEnumerator</code>
        /// </summary>

        public virtual object Current { get; private set; }
    }
}
