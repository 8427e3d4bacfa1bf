/*
 * Returns from a finished level to the main state. A queued task sequence shows the loading
 * screen, closes an optional window on the main thread, and then sets the game state to Main. The
 * task completes when the built sequence raises Complete, after removing its handler.
 */
using Base.Managers;
using Injection;
using Tasks;
using Traveling.Enumerators;
using DorbeRo.Managers;

namespace Traveling.Tasks.Game
{
    public class FinishRegularGameTask : AsyncTaskBase
    {
        private readonly IInjector _injector;
        private readonly IGameStateManager _gameStateManager;
        private readonly IWindowsManager _windowsManager;
        private WindowId _windowToClose;

        public FinishRegularGameTask(IInjector injector, WindowId windowToClose = WindowId.UNDEFINED)
        {
            _windowToClose = windowToClose;
            _injector = injector;
            _gameStateManager = injector.Get<IGameStateManager>();
            _windowsManager = injector.Get<IWindowsManager>();
        }

        protected override void Execute()
        {
            base.Execute();
            var taskSequenceBuilder = new TaskSequenceBuilder();
            taskSequenceBuilder.BeginQueued();
            taskSequenceBuilder.Add(
                new ShowLoadingAsyncTask(_injector)
            );

            taskSequenceBuilder.Add(
                new ActionTask(
                    () =>
                    {
                        // UNDEFINED, the default, leaves the close step in place but makes it do
                        // nothing.
                        if (_windowToClose != WindowId.UNDEFINED)
                        {
                            _windowsManager.Close(_windowToClose);
                        }
                    },
                    TaskThreadExecute.Main
                )
            );

            // Main is set only after the loading and close steps, and it is the last step in the
            // queued block.
            taskSequenceBuilder.Add(
                new ActionTask(
                    () => { _gameStateManager.Current = global::DorbeRo.Managers.GameState.Main; },
                    TaskThreadExecute.Main
                )
            );
            // EndQueued must come before Build so that all three steps belong to the queued block.
            taskSequenceBuilder.EndQueued();
            var task = taskSequenceBuilder.Build();
            task.Complete += OnTaskCompletedCallback;
            _scheduler.RunTask(task);
        }

        private void OnTaskCompletedCallback(ITask task)
        {
            task.Complete -= OnTaskCompletedCallback;
            IsCompleted = true;
        }
    }
}
