using System.Collections;
using System.Collections.Generic;

namespace Tasks
{
	/// <summary>
	/// Task queue class to execute tasks sequeantial
	/// </summary>
	public class TaskQueue : Task
	{
		/// <summary>
		/// Holds the unfinished children. The running child stays at the head (Peek, not Dequeue)
		/// until it completes or aborts.
		/// </summary>
		private readonly LinkedQueue<ITask> _queue;
		private ITask _currentTask;

		/// <summary>
		/// Constructor for task queue
		/// </summary>
		/// <param name="tasks"></param>
		public TaskQueue(IEnumerable<ITask> tasks)
		{
			_queue = new LinkedQueue<ITask>();
			foreach (var task in tasks)
				_queue.Enqueue(task);
			_enumerator = GetEnumerator(tasks);
		}

		public TaskQueue(params ITask[] tasks) : this((IEnumerable<ITask>)tasks)
		{
		}

		/// <summary>
		/// Count for queue
		/// </summary>

		public int Count
		{
			get { return _queue.Count; }
		}
		/// <summary>
		/// Becomes true when the queue is empty
		/// </summary>

		public bool IsEmpty
		{
			get { return _queue.Count == 0; }
		}

		private void Task_Aborted(ITask task)
		{
			task.Complete -= Task_Complete;
			task.Aborted -= Task_Aborted;
			_queue.Remove(task);
			// Cleared before NextTask so its guard lets the next child start.
			_currentTask = null;
			NextTask();
		}

		private void Task_Complete(ITask task)
		{
			task.Complete -= Task_Complete;
			task.Aborted -= Task_Aborted;
			_queue.Remove(task);
			_currentTask = null;
			NextTask();
		}

		private void NextTask()
		{
			// Keeps at most one child running; this does nothing while one runs or when none are
			// left.
			if (_currentTask != null || IsEmpty)
				return;
			_currentTask = _queue.Peek();
			// Subscribes before running, so a child that finishes at once still advances the
			// queue.
			_currentTask.Complete += Task_Complete;
			_currentTask.Aborted += Task_Aborted;
			Scheduler.RunTask(_currentTask as Task);
		}
		/// <summary>
		/// Main enumerator to execute TaskQueue
		/// </summary>
		/// <param name="tasks"></param>
		/// <returns></returns>
		private IEnumerator GetEnumerator(IEnumerable<ITask> tasks)
		{
			while (true)
			{
				// Each step tries to start the next child. An empty queue ends the task on its
				// first step.
				NextTask();
				if (_queue.Count == 0)
					break;
				yield return null;
			}
			// the end :D
		}
	}
}
