/*
 * A task whose body is a single delegate rather than an iterator. The delegate is wrapped in a
 * TaskThreadActionWrapper, which serves as the task's enumerator, and the task runs on the main
 * thread unless another option is passed.
 */
#pragma warning disable 1591

using System;
using System.Diagnostics;

namespace Match2.Tasks
{
    public class ActionTask : Task
    {
        public ActionTask(Action action, TaskThreadExecute execute = TaskThreadExecute.Main)
            : base(new TaskThreadActionWrapper(action), execute)
        {
        }

        /// <summary>
        /// The wrapper needs this task, and this cannot be used in a base constructor argument. So
        /// null is passed to the base, and _enumerator is set afterwards.
        /// </summary>
        [DebuggerNonUserCode]
        public ActionTask(Action<Task> action, TaskThreadExecute execute = TaskThreadExecute.Main)
            : base(null, execute)
        {
            _enumerator = new TaskThreadActionWrapper(action, this);
        }
    }
}
