/*
 * Runs scheduler tasks strictly one at a time, in arrival order. Enqueue adds a task and starts it
 * at once if nothing is running. The running task's Complete or Aborted handler releases it and
 * dequeues the next, which is handed to the scheduler's RunTask. Unlike TaskQueue, the running
 * task is taken off the queue, so only _currentTask tracks it.
 */
using System;
using Tasks;


namespace Match2.Tasks
{
    /// <summary>
    /// Keeps tasks in queue and executes them one by one.
    /// </summary>
    internal class TaskSchedulerQueue
    {
        private readonly TaskScheduler _scheduler;
        private readonly SynchronizedQueue<Task> _queue;
        private Task _currentTask;

        public TaskSchedulerQueue(TaskScheduler scheduler)
        {
            _scheduler = scheduler;
            _queue = new SynchronizedQueue<Task>(new LinkedQueue<Task>());
        }

        public Task Current
        {
            get { return _currentTask; }
        }

        /// <summary>
        /// Add task in end of queue.
        /// </summary>
        /// <param name="task"></param>
        public virtual void Enqueue(Task task)
        {
            // A task already waiting is not added twice, but the running task is no longer in the
            // queue, so it can be queued again.
            if (_queue.Contains(task))
                return;

            _queue.Enqueue(task);

            if (_currentTask == null)
                ExecuteNext();
        }

        /// <summary>
        /// Remove task from queue.
        /// </summary>
        /// <param name="task"></param>
        public virtual bool TryDequeue(Task task)
        {
            // The running task is not in the queue, so it is aborted instead; its Aborted handler
            // then starts the next task.
            if (task == _currentTask)
            {
                task.Abort();
                return true;
            }

            return _queue.Remove(task);
        }

        /// <summary>
        /// Remove all tasks from the queue.
        /// </summary>
        public virtual void Clear()
        {
            // Only waiting tasks are dropped; the current task keeps running with its handlers
            // attached.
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
            // Detaches the finished task's handlers first, so a late event from it cannot advance
            // the queue again.
            ReleaseTask();

            if (_queue.Count == 0)
                return;

            _currentTask = _queue.Dequeue();
            _currentTask.Complete += _currentTask_Complete;
            _currentTask.Aborted += _currentTask_Aborted;
            _scheduler.RunTask(_currentTask);
        }

        private void _currentTask_Aborted(ITask task)
        {
            ExecuteNext();
        }

        private void _currentTask_Complete(ITask task)
        {
            ExecuteNext();
        }
    }
}
