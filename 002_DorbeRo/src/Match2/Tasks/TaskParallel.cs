/*
 * Runs a group of tasks side by side through the Scheduler, and its own enumerator ends only once
 * each of them has completed or aborted. The enumerator yields once first, then subscribes to each
 * task's Complete and Aborted events and hands the task to the Scheduler. After that it keeps
 * yielding while the shared list still holds tasks, and both event handlers shrink that list.
 */
using System.Collections;
using System.Collections.Generic;
using Tasks;


namespace Match2.Tasks
{
    public class TaskParallel : Task
    {
        private readonly List<ITask> _tasks;

        public TaskParallel(IEnumerable<ITask> tasks)
        {
            _tasks = new List<ITask>(tasks);
            // The enumerator walks an array snapshot, so the handlers can remove entries from
            // _tasks while the foreach is still running.
            _enumerator = GetEnumerator(_tasks.ToArray());
        }

        public TaskParallel(params ITask[] tasks) : this((IEnumerable<ITask>) tasks)
        {
        }

        private IEnumerator GetEnumerator(IEnumerable<ITask> tasks)
        {
            yield return null;

            foreach (var task in tasks)
            {
                task.Aborted += Task_Aborted;
                task.Complete += Task_Complete;
                Scheduler.RunTask((Task) task);
            }

            while (_tasks.Count > 0)
                yield return null;
        }

        private void Task_Complete(ITask task)
        {
            task.Aborted -= Task_Aborted;
            task.Complete -= Task_Complete;
            _tasks.Remove(task);
        }

        private void Task_Aborted(ITask task)
        {
            task.Aborted -= Task_Aborted;
            task.Complete -= Task_Complete;
            _tasks.Remove(task);
        }
    }
}
