using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Base.Constants;
using MVC;

namespace Tasks
{
	/// <summary>
	/// TaskBackgroundThreadPool class which utilises the threadpool
	/// of dotnet to run our thread which is splitted by the TaskInstructions
	/// Each Background Friendly tasks are exectued in this class
	/// You cannot call Unity methods inside the tasks which are executed by
	/// this class</summary>
	internal class TaskBackgroundThreadPool
	{
		/// <summary>
		/// All threads in this pool are accesible here
		/// </summary>
		internal static readonly List<Thread> Threads = new List<Thread>();
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="syncTaskList"></param>
		public TaskBackgroundThreadPool(SynchronizedList<Task> syncTaskList)
		{
		}
		/// <summary>
		/// Inits a thread in the dotnet thread pool
		/// </summary>
		/// <param name="enumerator"></param>
		/// <param name="task"></param>
		private void Add(IEnumerator enumerator, Task task)
		{
			// Each run is one pool work item. It steps the enumerator on that thread until it
			// ends, yields a TaskMainThread or an abort is requested, then hands the task to the
			// tick thread.
			ThreadPool.QueueUserWorkItem(state =>
			{
				// Recorded so Dispose can abort the thread.
				lock (Threads)
				{
					if (!Threads.Contains(Thread.CurrentThread))
						Threads.Add(Thread.CurrentThread);
				}
				task.SetData(Task.Markers.CurrentThreadExecuterMarker, TaskThreadExecute.Background);
				// Checked before the first step, so a task aborted while waiting for a thread
				// never runs its code.
				if (task.State == TaskState.AbortRequested)
				{
					task.SetData(Task.Markers.TaskStateMarker, TaskState.Aborted);
					// The abort is completed on the tick thread through the shared TaskAbort
					// instruction.
					task.Scheduler.RunInTickThread(TaskAbort.Instance, task);
					return;
				}
				while (MoveNext(task, enumerator))
				{
					task.Tick();
					if (task.State == TaskState.AbortRequested)
					{
						task.SetData(Task.Markers.TaskStateMarker, TaskState.Aborted);
						task.Scheduler.RunInTickThread(TaskAbort.Instance, task);
						return;
					}
					// When the task is not Executing, this step's yielded value is ignored and
					// stepping goes on.
					if (task.State != TaskState.Executing)
						continue;
					var currentInstruction = GetCurrent(task, enumerator);
					task.SetData(Task.Markers.LastStateMarker, currentInstruction);
					var mainThreadTask = currentInstruction as TaskMainThread;
					var waitTask = currentInstruction as TaskWait;
					if (waitTask != null)
					{
						// Blocks this worker for the remaining time instead of polling each tick.
						// For example, TaskWait(500) yielded 200 ms after it was created sleeps
						// about 300 ms.
						if (waitTask.MoveNext())
							Thread.Sleep((int)waitTask.Current);
					}
					else if (mainThreadTask != null)
					{
						// The same enumerator resumes on the tick thread after the TaskMainThread
						// step; returning stops this thread from stepping it too.
						task.Scheduler.RunInTickThread(enumerator, task);
						// hey, run me on main thread doggie
						return;
					}
				}
				// Reached when the enumerator ends or MoveNext throws; the tick thread then
				// finishes the task.
				task.Scheduler.RunInTickThread(enumerator, task);
			});
		}
		/// <summary>
		/// Gets the <code>Current</code> object of enumerator
		/// </summary>
		/// <param name="task"></param>
		/// <param name="moveNext"></param>
		/// <returns></returns>
		private object GetCurrent(Task task, IEnumerator moveNext)
		{
			try
			{
				return moveNext.Current;
			}
			catch (Exception exception)
			{
				if (Defines.SANDBOX)
					Log.Exception(exception);
				// The exception is returned as the current value; it is neither a wait nor a main
				// thread switch, so the loop moves on.
				return exception;
			}
		}
		/// <summary>
		/// Calls <code>MoveNext</code> of enumerator
		/// </summary>
		/// <param name="task"></param>
		/// <param name="moveNext"></param>
		/// <returns></returns>
		private bool MoveNext(Task task, IEnumerator moveNext)
		{
			try
			{
				return moveNext.MoveNext();
			}
			catch (Exception exception)
			{
				if (Defines.SANDBOX)
					Log.Exception(exception);
				// A throwing step ends the loop as if the enumerator had finished.
				return false;
			}
		}
		/// <summary>
		/// Interface method for running extern IEnumerator methods
		/// </summary>
		/// <param name="enumerator"></param>
		/// <param name="task"></param>
		public void Run(IEnumerator enumerator, Task task)
		{
			Add(enumerator, task);
		}
	}
}
