using System;
using System.Collections;
using MVC;
using Managers;
using Environments;
using Tasks.Utils;
using Base.Constants;

namespace Tasks
{
	/// <summary>
    /// Schedules tasks on the main (tick) thread or on background threads
    /// </summary>
	public class TaskScheduler : IDisposable, ITaskScheduler
	{
		private ITimer _timer;
		private TaskBackgroundThreadPool _taskBackgroundThreadPool;
		private TaskTickThreadPool _taskTickPool;
		private SynchronizedList<Task> _syncTaskList;
		private TaskSchedulerQueue _taskSchedulerQueue;
		private bool _disposed;
		/// <summary>
		/// Controlled in Extions/Tasks/TaskExtension via Context
		/// Constructor
		/// </summary>
		/// <param name="timer"></param>
		/// <param name="environment"></param>
		public TaskScheduler(ITimer timer, ThreadEnvironment environment)
		{
			// The scheduler must be built on the environment's thread.
			environment.AssertEnviromentThread();
			_timer = timer;
			_disposed = false;
			_taskSchedulerQueue = new TaskSchedulerQueue(this);
			// One task list is shared by both pools; 32 is only the starting capacity.
			_syncTaskList = new SynchronizedList<Task>(new System.Collections.Generic.List<Task>(32));
			_taskBackgroundThreadPool = new TaskBackgroundThreadPool(_syncTaskList);
			_taskTickPool = new TaskTickThreadPool(_syncTaskList);

			// Main thread tasks advance only when the timer fires TICK.
			_timer.TICK += Timer_TICK;
		}
		/// <summary>
		/// Dipose method
		/// </summary>
		public void Dispose()
		{
			// Set first, so calls made during teardown are refused by AssertDisposed.
			_disposed = true;
			// Threads is static, so this aborts threads recorded by every scheduler instance; a
			// failing Abort is logged only in sandbox builds.
			for (var i = TaskBackgroundThreadPool.Threads.Count - 1; i >= 0; i--)
			{
				if (TaskBackgroundThreadPool.Threads[i] == null)
					continue;
				try
				{
					TaskBackgroundThreadPool.Threads[i].Abort();
				}
				catch (Exception exception)
				{
					if (Defines.SANDBOX)
						Log.Exception(exception);
				}
			}
			// Only the first Dispose gets past this check, because _timer is set to null below; a
			// later call only repeats the thread loop.
			if (_timer != null)
			{
				_timer.TICK -= Timer_TICK;
				_timer = null;
				// Drops only waiting queued tasks; running tasks are aborted through the task list
				// below.
				_taskSchedulerQueue.Clear();
				_taskSchedulerQueue = null;
				// The lock keeps the list unchanged while it is walked and cleared, for code that
				// takes the same lock.
				lock (_syncTaskList.SyncRoot)
				{
					foreach (var t in _syncTaskList)
						t.Abort();
					_syncTaskList.Clear();
				}
				_syncTaskList = null;
				_taskTickPool = null;
				_taskBackgroundThreadPool = null;
			}
		}
		/// <summary>
		/// Returns all tasks in the sync queue
		/// </summary>
		public Task[] Tasks
		{
			get
			{
				Task[] tasks;
				// Copies under the lock; the compaction below works on the copy outside it.
				lock (_syncTaskList.SyncRoot)
				{
					tasks = new Task[_syncTaskList.Count];
					_syncTaskList.CopyTo(tasks, 0);
				}
				// nullCount counts the non-null entries kept so far and is the next write index.
				// For example, [a, null, b] becomes [a, b].
				var nullCount = 0;
				for (var i = 0; i < tasks.Length; i++)
				{
					var t = tasks[i];
					if (t == null)
						continue;
					if (nullCount != i)
					{
						tasks[nullCount] = t;
						tasks[i] = null;
					}
					nullCount++;
				}
				if (nullCount != tasks.Length)
					Array.Resize(ref tasks, nullCount);
				return tasks;
			}
		}
		/// <summary>
		/// Queue the Tasks to be executed sequentially.
		/// </summary>
		public void QueueTask(Task task)
		{
			// After Dispose, queueing does nothing.
			if (AssertDisposed())
				return;
			_taskSchedulerQueue.Enqueue(task);
		}
		/// <summary>
		/// Dequeue the Task
		/// </summary>
		public bool TryDequeue(Task task)
		{
			if (AssertDisposed())
				return false;
			return _taskSchedulerQueue.TryDequeue(task);
		}
		/// <summary>
		/// Starts a task in the main thread
		/// </summary>
		/// <param name="action"></param>
		public ITask Execute(Action action, TaskThreadExecute execute = TaskThreadExecute.Main)
		{
			var task = new Task();
			// A disposed scheduler still returns a task, but the task never runs.
			if (AssertDisposed())
				return task;
			if (execute == TaskThreadExecute.Background)
				return RunInBackgroundThread(new TaskThreadActionWrapper(action), task, true);
			return RunInTickThread(new TaskThreadActionWrapper(action), task, true);
		}
		/// <summary>
		/// Starts a task in main thread
		/// </summary>
		/// <param name="function"></param>
		/// <returns></returns>
		public ITask<T> Execute<T>(Func<T> function, TaskThreadExecute execute = TaskThreadExecute.Main)
		{
			var task = new Task<T>();
			if (AssertDisposed())
				return task;
			if (execute == TaskThreadExecute.Background)
				return RunInBackgroundThread(new TaskThreadFuncWrapper<T>(function, task), task, true) as Task<T>;
			return RunInTickThread(new TaskThreadFuncWrapper<T>(function, task), task, true) as Task<T>;
		}
		/// <summary>
		/// Starts a task in main thread
		/// </summary>
		/// <param name="function"></param>
		/// <returns></returns>
		public ITask<T> Execute<T>(Func<Task<T>, T> function, TaskThreadExecute execute = TaskThreadExecute.Main)
		{
			var task = new Task<T>();
			if (AssertDisposed())
				return task;
			if (execute == TaskThreadExecute.Background)
				return RunInBackgroundThread(new TaskThreadFuncWrapper<T>(function, task), task, true) as Task<T>;
			return RunInTickThread(new TaskThreadFuncWrapper<T>(function, task), task, true) as Task<T>;
		}
		/// <summary>
		/// Starts a task in main thread
		/// </summary>
		/// <param name="action"></param>
		/// <returns></returns>
		public ITask Execute(Action<Task> action, TaskThreadExecute execute = TaskThreadExecute.Main)
		{
			var task = new Task();
			if (AssertDisposed())
				return task;
			if (execute == TaskThreadExecute.Background)
				return RunInBackgroundThread(new TaskThreadActionWrapper(action, task), task, true);
			return RunInTickThread(new TaskThreadActionWrapper(action, task), task, true);
		}
		/// <summary>
		/// Starts a task in main thread or separated thread depends
		/// on the Task's Instructions
		/// </summary>
		/// <param name="enumerator"></param>
		/// <returns></returns>
		public ITask Execute(IEnumerator enumerator, TaskThreadExecute execute = TaskThreadExecute.Main)
		{
			var task = new Task();
			if (AssertDisposed())
				return task;
			// Checked after the disposed test, so a disposed scheduler returns without throwing
			// even for null.
			if (enumerator == null)
				throw new ArgumentNullException();
			if (execute == TaskThreadExecute.Background)
				return RunInBackgroundThread(enumerator, task, true);
			return RunInTickThread(enumerator, task, true);
		}
		/// <summary>
		/// Run with dely in main thread
		/// </summary>
		/// <param name="action"></param>
		/// <param name="delayMilliseconds"></param>
		/// <returns></returns>
		public ITask Execute(Action action, int delayMilliseconds)
		{
			var task = new Task();
			if (AssertDisposed())
				return task;
			// Delayed actions always run on the main thread.
			return RunInTickThread(new TaskThreadDelayActionWrapper(action, delayMilliseconds), task, true);
		}
		/// <summary>
		/// Run with delay in main thread
		/// </summary>
		/// <param name="action"></param>
		/// <param name="delaySeconds"></param>
		/// <returns></returns>
		public ITask Execute(Action action, float delaySeconds)
		{
			var task = new Task();
			if (AssertDisposed())
				return task;
			// Seconds are truncated to milliseconds: 0.25f gives 250.
			return RunInTickThread(new TaskThreadDelayActionWrapper(action, (int)(delaySeconds * 1000)), task, true);
		}
		/// <summary>
		/// internal use, calls RunInTickThread method of tick pool
		/// </summary>
		/// <param name="enumerator"></param>
		/// <param name="task"></param>
		/// <param name="newTask"></param>
		/// <returns></returns>
		internal Task RunInTickThread(IEnumerator enumerator, Task task, bool newTask = false)
		{
			if (AssertDisposed())
				return task;
			// An existing task is added to the list only when newTask is true, so moving a task
			// between pools does not register it twice.
			if (task == null)
			{
				task = new Task();
				_syncTaskList.Add(task);
			}
			else if (newTask)
				_syncTaskList.Add(task);
			// Both markers are set before the pool sees the task; RunTask later reads the next
			// thread from it.
			task.SetData(Task.Markers.TaskSchedulerMarker, this);
			task.SetData(Task.Markers.NextThreadExecuterMarker, TaskThreadExecute.Main);
			_taskTickPool.Run(enumerator, task);
			return task;
		}
		/// <summary>
		/// internal use, calls RunInBackgroundThread methon of thread pool
		/// </summary>
		/// <param name="enumerator"></param>
		/// <param name="task"></param>
		/// <param name="newTask"></param>
		/// <returns></returns>
		internal Task RunInBackgroundThread(IEnumerator enumerator, Task task, bool newTask = false)
		{
			if (AssertDisposed())
				return task;
			if (task == null)
			{
				task = new Task();
				_syncTaskList.Add(task);
			}
			else if (newTask)
				_syncTaskList.Add(task);
			task.SetData(Task.Markers.TaskSchedulerMarker, this);
			task.SetData(Task.Markers.NextThreadExecuterMarker, TaskThreadExecute.Background);
			_taskBackgroundThreadPool.Run(enumerator, task);
			return task;
		}
		/// <summary>
		/// internal use
		/// </summary>
		/// <param name="task"></param>
		/// <returns></returns>
		internal Task RunTask(Task task)
		{
			if (AssertDisposed())
				return task;
			// Resumes the task's own enumerator on its recorded thread; any other value returns
			// null without running it.
			switch (task.NextThreadExecute)
			{
				case TaskThreadExecute.Main: return RunInTickThread(task.Enumerator, task);
				case TaskThreadExecute.Background: return RunInBackgroundThread(task.Enumerator, task);
			}
			return null;
		}
		/// <summary>
		/// CALLS the tick method of the thread pool
		/// </summary>
		private void Timer_TICK()
		{
			ExecuteTaskTickPool();
		}
		/// <summary>
		/// calls tick methdon of thread pool
		/// </summary>
		private void ExecuteTaskTickPool()
		{
				// Runs on whatever thread raises the timer's TICK.
				_taskTickPool.Tick();
		}
		/// <summary>
		/// asserts disposed boolean
		/// </summary>
		/// <returns></returns>
		private bool AssertDisposed()
		{
			// Refuses instead of throwing; the warning appears only in sandbox builds.
			if (_disposed)
			{
				if (Defines.SANDBOX)
					Log.Warning(TaskChannel.Task, "Try to call disposed taskScheduler");
				return true;
			}
			return false;
		}
	}
}
