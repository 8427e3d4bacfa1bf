/*
 * Wraps the injected task scheduler. ExecuteImmediately casts that scheduler to the concrete
 * TaskScheduler so it can run a task at once and return it. Every other member forwards its
 * arguments to the injected scheduler unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Injection;
using Tasks;

namespace DorbeRo.Managers
{
    public class ManageableTaskScheduler : ITaskScheduler, IManageableTaskScheduler
    {
        [Inject] private ITaskScheduler _taskScheduler;

        public Task ExecuteImmediately(Task task)
        {
            // Throws InvalidCastException if the injected scheduler is not a TaskScheduler.
            return ((TaskScheduler)_taskScheduler).RunTask(task);
        }

        public void QueueTask(Task task)
        {
            _taskScheduler.QueueTask(task);
        }

        public bool TryDequeue(Task task)
        {
            return _taskScheduler.TryDequeue(task);
        }

        public Tasks.ITask Execute(Action action, TaskThreadExecute execute = TaskThreadExecute.Main)
        {
            return _taskScheduler.Execute(action, execute);
        }

        public Tasks.ITask<T> Execute<T>(Func<T> function, TaskThreadExecute execute = TaskThreadExecute.Main)
        {
            return _taskScheduler.Execute(function, execute);
        }

        public Tasks.ITask Execute(Action<Task> action, TaskThreadExecute execute = TaskThreadExecute.Main)
        {
            return _taskScheduler.Execute(action, execute);
        }

        public Tasks.ITask<T> Execute<T>(Func<Task<T>, T> function, TaskThreadExecute execute = TaskThreadExecute.Main)
        {
            return _taskScheduler.Execute(function, execute);
        }

        public Tasks.ITask Execute(IEnumerator enumerator, TaskThreadExecute execute = TaskThreadExecute.Main)
        {
            return _taskScheduler.Execute(enumerator, execute);
        }

        public Tasks.ITask Execute(Action action, int delay)
        {
            return _taskScheduler.Execute(action, delay);
        }

        public Tasks.ITask Execute(Action action, float delaySeconds)
        {
            return _taskScheduler.Execute(action, delaySeconds);
        }
    }
}
