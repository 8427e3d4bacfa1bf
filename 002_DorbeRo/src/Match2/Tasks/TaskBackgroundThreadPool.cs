/*
 * Runs a task's enumerator on a ThreadPool worker, one step at a time, and gives control back to
 * the scheduler's tick thread when the task has to continue there. Each worker records its thread
 * in the shared Threads list and marks the task as running in the background. It then advances the
 * enumerator until the enumerator ends, the task asks to abort, or the task yields an instruction
 * to move to the main thread. Exceptions thrown by MoveNext or Current are logged here and are not
 * passed up.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Tasks;

namespace Match2.Tasks
{
    internal class TaskBackgroundThreadPool
    {
        /// <summary>
        /// Shared by every worker thread, so each change to it is made inside lock (Threads).
        /// </summary>
        internal static readonly List<Thread> Threads = new List<Thread>();
        public TaskBackgroundThreadPool(SynchronizedList<Task> syncTaskList)
        {
        }

        void Add(IEnumerator enumerator, Task task)
        {
            ThreadPool.QueueUserWorkItem(
                state =>
                {
                    lock (Threads)
                        Threads.Add(Thread.CurrentThread);
                    task.SetData(Task.Markers.CurrentThreadExecuterMarker, TaskThreadExecute.Background);
                    // An abort requested before the first step is handled here, and the enumerator
                    // is never advanced.
                    if (task.State == TaskState.AbortRequested)
                    {
                        task.SetData(Task.Markers.TaskStateMarker, TaskState.Aborted);
                        task.Scheduler.RunInTickThread(TaskAbort.Instance, task);
                        return;
                    }

                    // If MoveNext throws, it returns false, so the loop ends and the enumerator is
                    // handed to the tick thread at the end.
                    while (MoveNext(task, enumerator))
                    {
                        task.Tick();


                        if (task.State == TaskState.AbortRequested)
                        {
                            task.SetData(Task.Markers.TaskStateMarker, TaskState.Aborted);
                            task.Scheduler.RunInTickThread(TaskAbort.Instance, task);
                            return;
                        }

                        if (task.State == TaskState.Running)
                        {
                            var current = GetCurrent(task, enumerator);
                            // If reading Current threw, the exception object is stored here as the
                            // last state, and the loop goes on to the next step.
                            task.SetData(Task.Markers.LastStateMarker, current);


                            var mainThread = current as TaskMainThread;
                            var taskWait = current as TaskWait;

                            if (taskWait != null)
                            {
                                // The wait is advanced once per yield, and the worker sleeps for
                                // its current value in milliseconds. For example, a value of 250
                                // blocks this worker for 250 ms.
                                if (taskWait.MoveNext())
                                    Thread.Sleep((int)taskWait.Current);
                            }
                            else if (mainThread != null)
                            {
                                // The rest of the enumerator then runs on the tick thread.
                                // Returning here lets the worker go back to the pool.
                                task.Scheduler.RunInTickThread(enumerator, task);
                                return;
                            }
                        }
                    }

                    task.Scheduler.RunInTickThread(enumerator, task);
                }
            );
        }

        object GetCurrent(Task task, IEnumerator moveNext)
        {
            try
            {
                return moveNext.Current;
            }
            catch (global::System.Exception exception)
            {
                MVC.Log.Exception(exception);
                return exception;
            }
        }

        bool MoveNext(Task task, IEnumerator moveNext)
        {
            try
            {
                return moveNext.MoveNext();
            }
            catch (global::System.Exception exception)
            {
                MVC.Log.Exception(exception);
                return false;
            }
        }


        public void Run(IEnumerator enumerator, Task task)
        {
            Add(enumerator, task);
        }
    }
}
