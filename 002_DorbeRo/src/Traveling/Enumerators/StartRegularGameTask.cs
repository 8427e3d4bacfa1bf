/*
 * Starts a regular game. It builds a task sequence that shows the loading screen with tips data,
 * closes an optional window on the main thread, and then sets the game state to Game. Unlike the
 * initial-flow start, it does not pass through the Temporary state. The sequence runs on the
 * inherited scheduler, and this task completes only when the built sequence raises Complete.
 */
using BaseProject.Assets.Scripts.Base.UI.Components.Services.LoadingTips;
using Base.Managers;
using Injection;
using Tasks;
using DorbeRo.Managers;

namespace Traveling.Enumerators
{
    public class StartRegularGameTask : AsyncTaskBase
    {
        private readonly IInjector _injector;
        private readonly IGameStateManager _gameStateManager;
        private readonly IWindowsManager _windowsManager;
        private readonly ILoadingTipsService _loadingTipsService;
        /// <summary>
        /// WindowId.UNDEFINED, the default, keeps the close step in the sequence but makes its body
        /// do nothing.
        /// </summary>
        private WindowId _windowToClose;

        public StartRegularGameTask(IInjector injector, WindowId windowToClose = WindowId.UNDEFINED)
        {
            _windowToClose = windowToClose;
            _injector = injector;
            _gameStateManager = injector.Get<IGameStateManager>();
            _windowsManager = injector.Get<IWindowsManager>();
            _loadingTipsService = injector.Get<ILoadingTipsService>();
        }

        protected override void Execute()
        {
            base.Execute();
            var taskSequenceBuilder = new TaskSequenceBuilder();
            // The tips data is read once, while Execute builds the sequence.
            taskSequenceBuilder.Add(
                new ShowLoadingAsyncTask(_injector, _loadingTipsService.GetLoadingData())
            );

            // Added after the loading step, so the window to close is handled next in the build
            // order.
            taskSequenceBuilder.Add(
                new ActionTask(
                    () =>
                    {
                        if (_windowToClose != WindowId.UNDEFINED)
                        {
                            _windowsManager.Close(_windowToClose);
                        }
                    },
                    TaskThreadExecute.Main
                )
            );

            // Setting Game is the last step added, after the loading and close steps.
            taskSequenceBuilder.Add(
                new ActionTask(
                    () => { _gameStateManager.Current = global::DorbeRo.Managers.GameState.Game; },
                    TaskThreadExecute.Main
                )
            );
            var task = taskSequenceBuilder.Build();
            task.Complete += OnTaskCompletedCallback;
            _scheduler.RunTask(task);
        }

        private void OnTaskCompletedCallback(ITask task)
        {
            // The handler is detached before completion so the sequence holds no reference to this
            // task afterwards.
            task.Complete -= OnTaskCompletedCallback;
            IsCompleted = true;
        }
    }
}
