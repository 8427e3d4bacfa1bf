/*
 * Starts a game from the initial flow. It builds a task sequence that shows the loading screen
 * with tips data, closes an optional window, then sets the game state to Temporary and afterwards
 * to Game. The sequence runs on the inherited scheduler. This task marks itself completed only
 * when the built sequence raises Complete, not when Execute returns.
 */
using BaseProject.Assets.Scripts.Base.UI.Components.Services.LoadingTips;
using Base.Managers;
using Injection;
using Tasks;

namespace Traveling.Enumerators.Game
{
    public class StartFirstInitialGameTask : AsyncTaskBase
    {
        private readonly IInjector _injector;
        private readonly IWindowsManager _windowsManager;
        private readonly IGameStateManager _gameStateManager;
        private readonly ILoadingTipsService _loadingTipsService;
        /// <summary>
        /// WindowId.UNDEFINED, the default, means the close step runs but closes nothing.
        /// </summary>
        private WindowId _windowToClose;

        public StartFirstInitialGameTask(IInjector injector, WindowId windowToClose = WindowId.UNDEFINED)
        {
            _windowToClose = windowToClose;
            _injector = injector;
            _gameStateManager = injector.Get<IGameStateManager>();
            _loadingTipsService = injector.Get<ILoadingTipsService>();
            _windowsManager = injector.Get<IWindowsManager>();
        }

        protected override void Execute()
        {
            base.Execute();
            var taskSequenceBuilder = new TaskSequenceBuilder();
            // The loading data is fetched from the tips service while Execute runs, before the
            // sequence is built, not when the loading step begins.
            taskSequenceBuilder.Add(
                new ShowLoadingAsyncTask(_injector, _loadingTipsService.GetLoadingData())
            );

            // This step is added after the loading step and is always part of the sequence; only
            // its body checks whether there is a window to close.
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

            // Two separate main-thread steps move the state through Temporary before Game. Merging
            // them into one assignment of Game would remove the Temporary state that comes before
            // Game.
            taskSequenceBuilder.Add(
                new ActionTask(
                    () => { _gameStateManager.Current = global::DorbeRo.Managers.GameState.Temporary; },
                    TaskThreadExecute.Main
                )
            );

            taskSequenceBuilder.Add(
                new ActionTask(
                    () => { _gameStateManager.Current = global::DorbeRo.Managers.GameState.Game; },
                    TaskThreadExecute.Main
                )
            );

            var task = taskSequenceBuilder.Build();
            task.Complete += OnCompleteCallback;
            _scheduler.RunTask(task);
        }

        private void OnCompleteCallback(ITask task)
        {
            // The handler is removed before the flag is set, so the finished sequence keeps no
            // reference back to this task.
            task.Complete -= OnCompleteCallback;
            IsCompleted = true;
        }
    }
}
