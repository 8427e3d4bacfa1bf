using System;
using System.Collections;

namespace Match2.Tasks
{
    /// <summary>
    /// The framework's task under the board's scheduler and thread choice; a failing listener is
    /// logged in every build.
    /// </summary>
    public class Task : global::Tasks.TaskBase<TaskScheduler, TaskThreadExecute>
    {
        public Task()
        {
        }

        public Task(IEnumerator enumerator, TaskThreadExecute execute = TaskThreadExecute.Main)
            : base(enumerator, execute)
        {
        }

        internal override void LogListenerException(Exception exception)
        {
            MVC.Log.Exception(exception);
        }
    }
}
