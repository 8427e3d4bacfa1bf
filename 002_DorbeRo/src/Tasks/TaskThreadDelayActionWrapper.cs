using System;
using System.Collections;

namespace Tasks
{
	/// <summary>
	/// Thread delay action wrapper class
	/// </summary>
	internal class TaskThreadDelayActionWrapper : IEnumerator
	{
		private readonly Action<Task> _actionTask;
		private readonly Task _task;
		private readonly Action _action;
		private readonly TaskWait _wait;
		private byte _state;
		/// <summary>
		/// Constructor for action task delay
		/// </summary>
		/// <param name="action"></param>
		/// <param name="delayMilliseconds"></param>
		public TaskThreadDelayActionWrapper(Action<Task> action, Task task, int delayMilliseconds)
		{
			_actionTask = action;
			_task = task;
			// The wait deadline is set here, so the delay counts from the Execute call.
			_wait = new TaskWait(delayMilliseconds);
		}
		/// <summary>
		/// Constructor for action delay
		/// </summary>
		/// <param name="action"></param>
		/// <param name="delayMilliseconds"></param>
		public TaskThreadDelayActionWrapper(Action action, int delayMilliseconds)
		{
			_action = action;
			_wait = new TaskWait(delayMilliseconds);
		}
		/// <summary>
		/// Thread pattern for delay
		/// </summary>
		/// <returns></returns>
		public bool MoveNext()
		{
			// Step 1 yields _wait as Current and returns true; step 2 runs the action and ends;
			// later steps return false without running it.
			_state++;
			if (_state == 1)
				return true;
			if (_state == 2)
			{
				// The Action<Task> form takes precedence; with no action the step just ends.
				if (_actionTask != null)
					_actionTask.Invoke(_task);
				else if (_action != null)
					_action.Invoke();
			}
			return false;
		}
		/// <summary>
		/// Not used
		/// </summary>
		public void Reset()
		{
			// Restarts the steps so the action can run again, but the wait deadline is not
			// renewed.
			_state = 0;
		}
		/// <summary>
		/// Set the Task's <code>Last Instruction</code>
		/// </summary>
		public object Current
		{
			// _wait is exposed only during step 1; other steps report no instruction.
			get { return _state == 1 ? _wait : null; }
		}
	}
}
