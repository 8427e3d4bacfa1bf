/*
 * Creates tasks from actions, functions, enumerators and delays, and hands their enumerators to
 * one of two pools. One is a tick pool advanced on each TICK of the given timer, and the other is
 * a background thread pool. Both pools share one synchronized task list, which Tasks snapshots and
 * Dispose aborts and clears. Queued tasks go through a TaskSchedulerQueue that runs them one at a
 * time via RunTask, and RunTask picks the pool from the task's NextThreadExecute. Once disposed,
 * the Execute, QueueTask, TryDequeue and Run methods log a warning and return early, handing back
 * an unscheduled task.
 */
using Tasks.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using Match2.Environments;
using Match2.Utilities;
using Tasks;


namespace Match2.Tasks
{
    public class TaskScheduler : IDisposable, ITaskScheduler
    {
        private ITimer _timer;
        private TaskBackgroundThreadPool _taskBackgroundThreadPool;
        private TaskTickThreadPool _taskTickPool;
        private SynchronizedList<Task> _syncTaskList;
        private bool _disposed;
        private TaskSchedulerQueue _taskSchedulerQueue;

        public TaskScheduler(ITimer timer, ThreadEnvironment environment)
        {
            // Construction is asserted to happen on the environment's thread before any state is
            // built.
            environment.AssertEnviromentThread();

            _timer = timer;
            _disposed = false;
            _taskSchedulerQueue = new TaskSchedulerQueue(this);
            // Both pools get this same list, so Tasks and Dispose see tasks from either pool; it
            // starts with a capacity of 32.
            _syncTaskList = new SynchronizedList<Task>(new List<Task>(32));
            _taskBackgroundThreadPool = new TaskBackgroundThreadPool(_syncTaskList);
            _taskTickPool = new TaskTickThreadPool(_syncTaskList);
            // Only the tick pool is driven from here: each timer TICK calls its Tick. The
            // background pool is not advanced by this handler.
            _timer.TICK += Timer_TICK;
        }

        public void Dispose()
        {
            // Set first, so any scheduler call made during teardown, such as from an aborting
            // task's handler, returns early.
            _disposed = true;

            // Threads is reached through the type rather than this instance. The loop goes
            // backwards, skips null slots, and logs a failing Abort before moving on.
            for (var i = TaskBackgroundThreadPool.Threads.Count - 1; i >= 0; i--)
            {
                if (TaskBackgroundThreadPool.Threads[i] == null)
                    continue;

                try
                {
                    TaskBackgroundThreadPool.Threads[i].Abort();
                }
                catch (Exception ex)
                {
                    MVC.Log.Exception(ex);
                }
            }

            // The timer also marks whether teardown has happened, so a second Dispose skips this
            // block.
            if (_timer != null)
            {
                _timer.TICK -= Timer_TICK;
                _timer = null;
                _taskSchedulerQueue.Clear();
                _taskSchedulerQueue = null;
                // Aborting and clearing while holding SyncRoot keeps this enumeration consistent
                // with other users of the synchronized list.
                lock (_syncTaskList.SyncRoot)
                {
                    foreach (var task in _syncTaskList)
                        task.Abort();

                    _syncTaskList.Clear();
                }
                _syncTaskList = null;
                _taskTickPool = null;
                _taskBackgroundThreadPool = null;
            }
        }

        /// <summary>
        /// Returns a compacted snapshot: the list is copied under the lock, then non-null entries
        /// are shifted left in place. Example: the copy [A, null, B] moves B to index 1, ending
        /// with source 3 and destination 2, so it is resized to [A, B].
        /// </summary>
        public Task[] Tasks
        {
            get
            {
                Task[] tasks;
                lock (_syncTaskList.SyncRoot)
                {
                    tasks = new Task[_syncTaskList.Count];
                    _syncTaskList.CopyTo(tasks, 0);
                }

                int destination = 0;
                int source = 0;
                for (; source < tasks.Length; source++)
                {
                    var task = tasks[source];
                    if (task != null)
                    {
                        if (destination != source)
                        {
                            tasks[destination] = task;
                            tasks[source] = null;
                        }
                        destination++;
                    }
                }

                // The array is resized only when at least one null was dropped; otherwise the copy
                // is returned as it is.
                if (destination != source)
                    Array.Resize(ref tasks, destination);

                return tasks;
            }
        }

        /// <summary>
        /// Queued tasks run one at a time in arrival order, unlike Execute, which starts the task
        /// at once.
        /// </summary>
        public void QueueTask(Task task)
        {
            if (AssertDisposed())
                return;

            _taskSchedulerQueue.Enqueue(task);
        }

        /// <summary>
        /// If the task is the one currently running from the queue, it is aborted and true is
        /// returned; otherwise this returns whether it was removed from the waiting queue.
        /// </summary>
        public bool TryDequeue(Task task)
        {
            if (AssertDisposed())
                return false;

            return _taskSchedulerQueue.TryDequeue(task);
        }

        /// <summary>
        /// Each Execute overload creates its task first, so even a disposed scheduler returns an
        /// object. It then wraps the delegate as an enumerator, registers the task as new, and
        /// picks the pool. The default, Main, uses the tick pool.
        /// </summary>
        public ITask Execute(Action action, TaskThreadExecute execute = TaskThreadExecute.Main)
        {
            var newTask = new Task();

            if (AssertDisposed())
                return newTask;

            if (execute == TaskThreadExecute.Background)
                return RunInBackgroundThread(new TaskThreadActionWrapper(action), newTask, true);
            else
                return RunInTickThread(new TaskThreadActionWrapper(action), newTask, true);
        }

        public ITask<T> Execute<T>(Func<T> function, TaskThreadExecute execute = TaskThreadExecute.Main)
        {
            var newTask = new Task<T>();

            if (AssertDisposed())
                return newTask;

            // The wrapper writes the function's return value into newTask.Result. The cast back
            // holds because the Run methods return the task they were given.
            if (execute == TaskThreadExecute.Background)
                return RunInBackgroundThread(new TaskThreadFuncWrapper<T>(function, newTask), newTask, true) as Task<T>;
            else
                return RunInTickThread(new TaskThreadFuncWrapper<T>(function, newTask), newTask, true) as Task<T>;
        }

        /// <summary>
        /// Same as above, but the function receives its own task, for example to read its data
        /// while running.
        /// </summary>
        public ITask<T> Execute<T>(Func<Task<T>, T> function, TaskThreadExecute execute = TaskThreadExecute.Main)
        {
            var newTask = new Task<T>();

            if (AssertDisposed())
                return newTask;

            if (execute == TaskThreadExecute.Background)
                return RunInBackgroundThread(new TaskThreadFuncWrapper<T>(function, newTask), newTask, true) as Task<T>;
            else
                return RunInTickThread(new TaskThreadFuncWrapper<T>(function, newTask), newTask, true) as Task<T>;
        }

        public ITask Execute(Action<Task> action, TaskThreadExecute execute = TaskThreadExecute.Main)
        {
            var newTask = new Task();

            if (AssertDisposed())
                return newTask;

            if (execute == TaskThreadExecute.Background)
                return RunInBackgroundThread(new TaskThreadActionWrapper(action, newTask), newTask, true);
            else
                return RunInTickThread(new TaskThreadActionWrapper(action, newTask), newTask, true);
        }

        public ITask Execute(IEnumerator enumerator, TaskThreadExecute execute = TaskThreadExecute.Main)
        {
            var newTask = new Task();

            if (AssertDisposed())
                return newTask;

            // Null is rejected only after the disposed check, so a disposed scheduler returns a
            // task even for a null enumerator.
            if (enumerator == null)
                throw new ArgumentNullException();

            if (execute == TaskThreadExecute.Background)
                return RunInBackgroundThread(enumerator, newTask, true);
            else
                return RunInTickThread(enumerator, newTask, true);
        }

        /// <summary>
        /// Runs on the tick pool only: the wrapper first yields a TaskWait for the delay, then
        /// calls the action.
        /// </summary>
        public ITask Execute(Action action, int delayMilliseconds)
        {
            var newTask = new Task();

            if (AssertDisposed())
                return newTask;

            return RunInTickThread(new TaskThreadDelayActionWrapper(action, delayMilliseconds), newTask, true);
        }

        public ITask Execute(Action action, float delaySeconds)
        {
            var newTask = new Task();

            if (AssertDisposed())
                return newTask;

            // Seconds become whole milliseconds by truncation. Example: 0.75 s gives 750 ms, and
            // 0.0009 s gives 0.
            return RunInTickThread(new TaskThreadDelayActionWrapper(action, (int) (delaySeconds * 1000)), newTask, true);
        }

        /// <summary>
        /// The task is added to the shared list only when it is created here or flagged new.
        /// RunTask passes existing tasks with newTask false, so they are not registered twice. The
        /// scheduler and the Main marker are stored on the task before the pool receives it.
        /// </summary>
        internal Task RunInTickThread(IEnumerator enumerator, Task task, bool newTask = false)
        {
            if (AssertDisposed())
                return task;

            if (task == null)
            {
                task = new Task();
                _syncTaskList.Add(task);
            }
            else if (newTask)
            {
                _syncTaskList.Add(task);
            }

            task.SetData(Task.Markers.TaskSchedulerMarker, this);
            task.SetData(Task.Markers.NextThreadExecuterMarker, TaskThreadExecute.Main);

            _taskTickPool.Run(enumerator, task);

            return task;
        }

        /// <summary>
        /// Mirrors RunInTickThread for the background pool, marking the task Background instead of
        /// Main.
        /// </summary>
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
            {
                _syncTaskList.Add(task);
            }

            task.SetData(Task.Markers.TaskSchedulerMarker, this);
            task.SetData(Task.Markers.NextThreadExecuterMarker, TaskThreadExecute.Background);

            _taskBackgroundThreadPool.Run(enumerator, task);

            return task;
        }

        /// <summary>
        /// Resumes an existing task on the pool named by its NextThreadExecute, passing the task's
        /// own enumerator. Any other value runs nothing and returns null.
        /// </summary>
        internal Task RunTask(Task task)
        {
            if (AssertDisposed())
                return task;

            switch (task.NextThreadExecute)
            {
                case TaskThreadExecute.Main:
                    return RunInTickThread(task.Enumerator, task);
                case TaskThreadExecute.Background:
                    return RunInBackgroundThread(task.Enumerator, task);
                default:
                    return null;
            }
        }

        private void Timer_TICK()
        {
            ExecuteTaskTickPool();
        }

        private void ExecuteTaskTickPool()
        {
            _taskTickPool.Tick();
        }

        /// <summary>
        /// Returns true, after logging a warning, once Dispose has run; every caller returns early
        /// on true.
        /// </summary>
        private bool AssertDisposed()
        {
            if (_disposed)
            {
                MVC.Log.Warning(TaskChannel.Task, "Try to call disposed taskScheduler");
                return true;
            }
            return false;
        }
    }
}
