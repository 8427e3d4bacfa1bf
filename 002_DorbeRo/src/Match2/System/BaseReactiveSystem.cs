/*
 * Base for reactive game systems. It keeps the services and the game context, and tracks coroutine
 * tasks started through ExecuteTask. A task leaves the list when it completes. Cleanup aborts any
 * task still listed and empties the list. Initialize must run before ExecuteTask or Cleanup,
 * because it creates the list.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using Match2.Services;
using Match2.Tasks;
using ITask = Tasks.ITask;

namespace Match2.System
{
    public abstract class BaseReactiveSystem : ReactiveSystem<GameEntity>, IInitializeSystem, ICleanupSystem
    {
        protected ServicesContext _services;
        protected GameContext _gameContext;
        private List<ITask> _tasks;

        public BaseReactiveSystem(GameContext gameContext, ServicesContext services) : base(gameContext)
        {
            _services = services;
            _gameContext = gameContext;
        }

        public virtual void Initialize()
        {
            _tasks = new List<ITask>();
        }

        public virtual void Cleanup()
        {
            foreach (ITask task in _tasks)
            {
                if (task != null)
                    task.Abort();
            }

            _tasks.Clear();
        }

        protected void ExecuteTask(IEnumerator enumerator)
        {
            ITask task = _services.Task.TaskScheduler.Execute(enumerator, TaskThreadExecute.Main);
            _tasks.Add(task);
            // The completion handler is attached after the task is added, so a finished task
            // removes its own entry.
            task.Complete += OnTaskComplete;
        }

        private void OnTaskComplete(ITask completeTask)
        {
            _tasks.Remove(completeTask);
        }
    }
}
