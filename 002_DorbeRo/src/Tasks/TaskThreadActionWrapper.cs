using System;
using System.Collections;

namespace Tasks
{
	/// <summary>
	/// Task thread action wrapper class
	/// </summary>
	internal class TaskThreadActionWrapper : IEnumerator
	{
		private readonly Action<Task> _actionTask;
		private readonly Task _task;
		private readonly Action _action;
		private bool _completed;
		/// <summary>
		/// Constructor for action task
		/// </summary>
		/// <param name="action"></param>
		/// <param name="task"></param>
		public TaskThreadActionWrapper(Action<Task> action, Task task)
		{
			_actionTask = action;
			_task = task;
		}
		/// <summary>
		/// Constructor for action
		/// </summary>
		/// <param name="action"></param>
		public TaskThreadActionWrapper(Action action)
		{
			_action = action;
		}
		/// <summary>
		/// MoveNext implementation for invoking the action or action task
		/// </summary>
		/// <returns></returns>
		public bool MoveNext()
		{
			if (!_completed)
			{
				// Set before invoking, so a throwing action is not run again on a later step.
				_completed = true;
				// The Action<Task> form takes precedence; if both are null the step does nothing.
				if (_actionTask != null)
					_actionTask.Invoke(_task);
				else if (_action != null)
					_action.Invoke();
			}
			// Always false: the wrapped task ends after this single step.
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
