using System;
using System.Collections;
using System.Collections.Generic;
using Base.Constants;
using MVC;

namespace Tasks
{
	/// <summary>
	/// Steps the main thread tasks once a tick. A yielded TaskInstruction holds the task until it
	/// is done (TaskWait, TaskNextTick); a yielded task holds it until that task ends;
	/// TaskBackgroundThread moves it to the background pool; TaskAbort aborts it. The framework's
	/// pool and the board's (Match2.Tasks) are this one, each with its own tasks and instructions.
	/// </summary>
	internal abstract class TaskTickThreadPool<TTask> where TTask : TaskBase
	{
		private readonly SynchronizedList<TTask> _syncTaskList;
		private readonly List<KeyValuePair<TTask, IEnumerator>> _running = new List<KeyValuePair<TTask, IEnumerator>>();
		private readonly List<KeyValuePair<TTask, IEnumerator>> _added = new List<KeyValuePair<TTask, IEnumerator>>();
		private readonly object _mainThread;
		private readonly object _abort;
		private readonly Type _backgroundThread;
		private readonly Type _break;
		private readonly bool _logAlways;

		/// <summary>
		/// mainThread, abort, backgroundThread and taskBreak are the thread choice and instructions
		/// of the tasks' namespace; logAlways logs a failing step in every build, not only in
		/// sandbox ones.
		/// </summary>
		protected TaskTickThreadPool(SynchronizedList<TTask> syncTaskList, object mainThread, object abort, Type backgroundThread, Type taskBreak, bool logAlways)
		{
			_syncTaskList = syncTaskList;
			_mainThread = mainThread;
			_abort = abort;
			_backgroundThread = backgroundThread;
			_break = taskBreak;
			_logAlways = logAlways;
		}

		/// <summary>
		/// Moves the task to its scheduler's background pool.
		/// </summary>
		protected abstract void RunInBackgroundThread(IEnumerator enumerator, TTask task);

		/// <summary>
		/// Starts a yielded task, not given to a scheduler yet, under the yielding task's scheduler.
		/// </summary>
		protected abstract void RunInTickThread(TTask task, TTask subTask);

		/// <summary>
		/// May be called from a background thread; the task takes its first step on the next tick.
		/// </summary>
		public void Run(IEnumerator enumerator, TTask task)
		{
			lock (_added)
				_added.Add(new KeyValuePair<TTask, IEnumerator>(task, enumerator));
		}

		public void Tick()
		{
			lock (_added)
			{
				_running.AddRange(_added);
				_added.Clear();
			}

			for (var i = 0; i < _running.Count; i++)
			{
				var pair = _running[i];
				if (!Step(pair.Key, pair.Value))
				{
					_running.RemoveAt(i);
					i--;
				}
			}
		}

		/// <summary>
		/// Returns false once the task leaves this pool.
		/// </summary>
		private bool Step(TTask task, IEnumerator enumerator)
		{
			task.SetData(Task.Markers.CurrentThreadExecuterMarker, _mainThread);

			if (task.State == TaskState.AbortRequested || task.State == TaskState.Aborted || enumerator == _abort)
			{
				End(task, false);
				return false;
			}

			if (IsWaiting(task.LastInstruction))
				return true;

			task.Tick();
			bool next;
			try
			{
				next = enumerator != null && enumerator.MoveNext();
			}
			catch (Exception exception)
			{
				if (_logAlways || Defines.SANDBOX)
					Log.Exception(exception);
				next = false;
			}

			if (!next)
			{
				End(task, true);
				return false;
			}

			var current = enumerator.Current;
			task.SetData(Task.Markers.LastStateMarker, current);

			if (current == _abort)
			{
				task.Abort();
				return true;
			}

			if (_backgroundThread.IsInstanceOfType(current))
			{
				task.SetData(Task.Markers.LastStateMarker, null);
				RunInBackgroundThread(enumerator, task);
				return false;
			}

			var subTask = current as TTask;
			if (subTask != null && subTask.State == TaskState.Created && subTask.GetData(Task.Markers.TaskSchedulerMarker) == null)
				RunInTickThread(task, subTask);

			return true;
		}

		private bool IsWaiting(object instruction)
		{
			var subTask = instruction as TTask;
			if (subTask != null)
				return subTask.State != TaskState.Completed && subTask.State != TaskState.Aborted;
			var taskInstruction = instruction as TaskInstruction;
			if (taskInstruction != null && !_break.IsInstanceOfType(taskInstruction))
				return taskInstruction.MoveNext();
			return false;
		}

		private void End(TTask task, bool completed)
		{
			_syncTaskList.Remove(task);
			if (completed)
			{
				task.Finish();
			}
			else
			{
				task.SetData(Task.Markers.TaskStateMarker, TaskState.Aborted);
				task.OnAborted();
			}
		}
	}

	internal class TaskTickThreadPool : TaskTickThreadPool<Task>
	{
		public TaskTickThreadPool(SynchronizedList<Task> syncTaskList)
			: base(syncTaskList, TaskThreadExecute.Main, TaskAbort.Instance, typeof(TaskBackgroundThread), typeof(TaskBreak), false)
		{
		}

		protected override void RunInBackgroundThread(IEnumerator enumerator, Task task)
		{
			task.Scheduler.RunInBackgroundThread(enumerator, task);
		}

		protected override void RunInTickThread(Task task, Task subTask)
		{
			task.Scheduler.RunInTickThread(subTask.Enumerator, subTask, true);
		}
	}
}
