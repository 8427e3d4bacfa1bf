/*
 * Runs a set of tasks one after another. Only the head of the queue is started, and its Complete
 * or Aborted handler removes it, clears the current slot and starts the next. The enumerator calls
 * NextTask on each step and ends once the queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using Tasks;


namespace Match2.Tasks
{
    public class TaskQueue : Task
    {
        private readonly LinkedQueue<ITask> _queue;
        private ITask _currentTask;

        public TaskQueue(IEnumerable<ITask> tasks)
        {
            _queue = new LinkedQueue<ITask>();

            foreach (var task in tasks)
                _queue.Enqueue(task);

            _enumerator = GetEnumerator(tasks);
        }

        public int Count
        {
            get { return _queue.Count; }
        }

        public bool IsEmpty
        {
            get { return _queue.Count == 0; }
        }

        private void Task_Aborted(ITask task)
        {
            task.Complete -= Task_Complete;
            task.Aborted -= Task_Aborted;
            _queue.Remove(task);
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
            // The null check stops the enumerator's repeated NextTask calls from starting the head
            // task a second time while it is still running.
            if (_currentTask == null && !IsEmpty)
            {
                // Peek rather than Dequeue: the task stays in the queue until its handler removes
                // it, so Count and IsEmpty include the running task.
                _currentTask = _queue.Peek();
                _currentTask.Complete += Task_Complete;
                _currentTask.Aborted += Task_Aborted;
                Scheduler.RunTask((Task) _currentTask);
            }
        }

        private IEnumerator GetEnumerator(IEnumerable<ITask> tasks)
        {
            while (true)
            {
                NextTask();
                if (_queue.Count == 0)
                    yield break;

                yield return null;
            }
        }
    }
}
