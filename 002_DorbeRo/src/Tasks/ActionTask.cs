/*
 * Task that runs an Action, on the main thread unless another execute mode is given.
 */
using System;
using Environments;
using Injection;

namespace Tasks
{
	public class ActionTask : Task
	{
		public ActionTask (Action action, TaskThreadExecute execute = TaskThreadExecute.Main) :
			base (new TaskThreadActionWrapper(action), execute)
		{
		}
		
		public ActionTask (Action<Task> action, TaskThreadExecute execute = TaskThreadExecute.Main) : 
        base (null, execute)
        {
            // Set here rather than in the base call because the wrapper needs this, which a
            // constructor initializer cannot reference.
            _enumerator = new TaskThreadActionWrapper (action, this);
        }
    }
}
