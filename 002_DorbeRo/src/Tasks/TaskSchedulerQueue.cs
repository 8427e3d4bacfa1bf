/*
 * Runs queued tasks one at a time through the scheduler. Enqueue starts a task when none is
 * current. Each task's Complete or Aborted event then starts the next one. Only the current task
 * holds these listeners, and ReleaseTask removes them before the next task is taken.
 */
using System;

namespace Tasks
{
	/// <summary>
	/// Task scheduler queue class
	/// </summary>
	internal class TaskSchedulerQueue
	{
		readonly TaskScheduler _scheduler;
		readonly SynchronizedQueue<Task> _queue;
		Task _currentTask;
		/// <summary>
		/// controll the tasks in the scheduler queue
		/// </summary>
		public TaskSchedulerQueue(TaskScheduler scheduler)
		{
			_scheduler = scheduler;
			_queue = new SynchronizedQueue<Task>(new LinkedQueue<Task>());
		}

		public Task Current { get { return _currentTask; } }

		public virtual void Enqueue(Task task)
		{
			// Repeats of a task that is still waiting are ignored. The current task has already
			// been dequeued, so it can be queued again.
			if (_queue.Contains(task))
				return;
			_queue.Enqueue(task);
			if (_currentTask == null)
				ExecuteNext();
		}

		public virtual bool TryDequeue(Task task)
		{
			// The current task is no longer in the queue, so it is aborted rather than removed.
			if (task == _currentTask)
			{
				task.Abort();
				return true;
			}
			return _queue.Remove(task);
		}

		public virtual void Clear()
		{
			// Only waiting tasks are dropped; the current task keeps running.
			_queue.Clear();
		}

		private void ReleaseTask()
		{
			if (_currentTask == null)
				return;
			_currentTask.Aborted -= _currentTask_Aborted;
			_currentTask.Complete -= _currentTask_Complete;
			_currentTask = null;
		}

		private void ExecuteNext()
		{
			ReleaseTask();
			if (_queue.Count == 0)
				return;
			_currentTask = _queue.Dequeue();
			_currentTask.Complete += _currentTask_Complete;
			_currentTask.Aborted += _currentTask_Aborted;
			_scheduler.RunTask(_currentTask);
		}

		#region Listeners
		void _currentTask_Aborted(ITask task)
		{
			ExecuteNext();
		}

		void _currentTask_Complete(ITask task)
		{
			ExecuteNext();
		}
		#endregion
	}
}
