/*
 * Task whose result comes from a function given to its constructor.
 */
using System;
using Async;
using Environments;

namespace Tasks
{
	/// <summary>
	/// Func task implementation.
	/// </summary>
	public class FuncTask<T> : Task<T>
	{
		public FuncTask (Func<T> func)
		{
			_enumerator = new TaskThreadFuncWrapper<T> (func, this);
		}

        //---------------------------------------------------------------------
 
        public FuncTask (Func<Task<T>, T> func)
		{
			// The wrapper receives this task, so the second form lets the function see its own
			// task.
			_enumerator = new TaskThreadFuncWrapper<T> (func, this);
		}
	}
}
