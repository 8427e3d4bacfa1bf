using System;
using System.Collections;
using System.Collections.Generic;
using Tasks;

namespace Match2.Tasks
{
    /// <summary>
    /// Steps the main thread tasks once a tick. A yielded TaskInstruction holds the task until it
    /// is done (TaskWait, TaskNextTick); a yielded task holds it until that task ends;
    /// TaskBackgroundThread moves it to the background pool; TaskAbort aborts it.
    /// </summary>
    internal class TaskTickThreadPool
    {
        private readonly SynchronizedList<Task> _syncTaskList;
        private readonly List<KeyValuePair<Task, IEnumerator>> _running = new List<KeyValuePair<Task, IEnumerator>>();
        private readonly List<KeyValuePair<Task, IEnumerator>> _added = new List<KeyValuePair<Task, IEnumerator>>();

        public TaskTickThreadPool(SynchronizedList<Task> syncTaskList)
        {
            _syncTaskList = syncTaskList;
        }

        /// <summary>
        /// May be called from a background thread; the task takes its first step on the next tick.
        /// </summary>
        public void Run(IEnumerator enumerator, Task task)
        {
            lock (_added)
                _added.Add(new KeyValuePair<Task, IEnumerator>(task, enumerator));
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
        private bool Step(Task task, IEnumerator enumerator)
        {
            task.SetData(Task.Markers.CurrentThreadExecuterMarker, TaskThreadExecute.Main);

            if (task.State == TaskState.AbortRequested || task.State == TaskState.Aborted || enumerator == TaskAbort.Instance)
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
                MVC.Log.Exception(exception);
                next = false;
            }

            if (!next)
            {
                End(task, true);
                return false;
            }

            var current = enumerator.Current;
            task.SetData(Task.Markers.LastStateMarker, current);

            if (current == TaskAbort.Instance)
            {
                task.Abort();
                return true;
            }

            if (current is TaskBackgroundThread)
            {
                task.SetData(Task.Markers.LastStateMarker, null);
                task.Scheduler.RunInBackgroundThread(enumerator, task);
                return false;
            }

            var subTask = current as Task;
            if (subTask != null && subTask.State == TaskState.Created && subTask.Scheduler == null)
                task.Scheduler.RunInTickThread(subTask.Enumerator, subTask, true);

            return true;
        }

        private static bool IsWaiting(object instruction)
        {
            var subTask = instruction as Task;
            if (subTask != null)
                return subTask.State != TaskState.Completed && subTask.State != TaskState.Aborted;
            var taskInstruction = instruction as TaskInstruction;
            if (taskInstruction != null && !(taskInstruction is TaskBreak))
                return taskInstruction.MoveNext();
            return false;
        }

        private void End(Task task, bool completed)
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
}
