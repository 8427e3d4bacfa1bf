using System.Collections;
using Tasks;

namespace Match2.Tasks
{
    /// <summary>
    /// The framework's tick pool for the board's tasks: they yield the board's own instructions,
    /// run under the board's scheduler and log a failing step in every build.
    /// </summary>
    internal class TaskTickThreadPool : TaskTickThreadPool<Task>
    {
        public TaskTickThreadPool(SynchronizedList<Task> syncTaskList)
            : base(syncTaskList, TaskThreadExecute.Main, TaskAbort.Instance, typeof(TaskBackgroundThread), typeof(TaskBreak), true)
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
