using System;
using System.Collections;

namespace Tasks
{

	/// <summary>
	/// Task thread func wrapper class
	/// </summary>
	internal class TaskThreadFuncWrapper<T> : IEnumerator
	{
		private readonly Func<Task<T>, T> _funcTask;
		private readonly Task<T> _task;
		private readonly Func<T> _func;
		private byte _state;
		/// <summary>
		/// Constructor for funcTask
		/// </summary>
		/// <param name="func"></param>
		/// <param name="task"></param>
		public TaskThreadFuncWrapper(Func<Task<T>, T> func, Task<T> task)
		{
			_funcTask = func;
			_task = task;
			// State 1 calls the Func<Task<T>, T> form, 2 calls the Func<T> form, 3 means done.
			_state = 1;
		}
		/// <summary>
		/// Constructor for func
		/// </summary>
		/// <param name="func"></param>
		/// <param name="task"></param>
		public TaskThreadFuncWrapper(Func<T> func, Task<T> task)
		{
			_func = func;
			_task = task;
			_state = 2;
		}
		/// <summary>
		/// Thread pattern for task func wrapper
		/// </summary>
		/// <returns></returns>
		public bool MoveNext()
		{
			switch (_state)
			{
				case 1:
					// Marked done before invoking, so a throwing function is not called again;
					// Result then keeps its default.
					_state = 3;
					_task.Result = _funcTask.Invoke(_task);
					break;
				case 2:
					_state = 3;
					_task.Result = _func.Invoke();
					break;
			}
			// Always false: the task ends after the single call.
			return false;
		}

		/// <summary>
		/// Not used
		/// </summary>
		public void Reset()
		{
		}
		/// <summary>
		/// Not used
		/// </summary>
		public object Current { get { return null; } }
	}
}
