using System;
using System.Collections;
using Tasks;

namespace Match2.Tasks
{
    public interface ITaskScheduler
    {
        void QueueTask(Task task);
        bool TryDequeue(Task task);
        ITask Execute(Action action, TaskThreadExecute execute = TaskThreadExecute.Main);
        ITask<T> Execute<T>(Func<T> function, TaskThreadExecute execute = TaskThreadExecute.Main);
        ITask Execute(Action<Task> action, TaskThreadExecute execute = TaskThreadExecute.Main);
        ITask<T> Execute<T>(Func<Task<T>, T> function, TaskThreadExecute execute = TaskThreadExecute.Main);
        ITask Execute(IEnumerator enumerator, TaskThreadExecute execute = TaskThreadExecute.Main);
        /// <summary>
        /// A whole-number literal picks the milliseconds overload: 500 is half a second, 0.5f is
        /// also half a second, 1 is one millisecond.
        /// </summary>
        ITask Execute(Action action, int delayMilliseconds);
        ITask Execute(Action action, float delaySeconds);
    }
}
