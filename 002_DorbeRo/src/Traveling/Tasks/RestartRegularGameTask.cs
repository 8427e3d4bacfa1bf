/*
 * Restarts the current level. The task sequence shows the loading screen with tips data and closes
 * an optional window. It then sets the game state to Temporary while the bridge restarts the
 * level, applies the episode's cactus skins, and finally sets the state to Game. Every action step
 * runs on the main thread, and this task completes only when the sequence raises Complete, after
 * removing its handler.
 */
using BaseProject.Assets.Scripts.Base.UI.Components.Services.LoadingTips;
using Base.Managers;
using Injection;
using Tasks;
using Traveling.Enumerators;
using Traveling.Tasks.Game;
using DorbeRo.Managers;

namespace Traveling.Tasks
{
    public class RestartRegularGameTask : AsyncTaskBase
    {
        private readonly IInjector _injector;
        private readonly IGameStateManager _gameStateManager;
        private readonly IWindowsManager _windowsManager;
        private readonly IMatch2Bridge _match2Bridge;
        private readonly ILoadingTipsService _loadingTipsService;
        private WindowId _windowToClose;

        public RestartRegularGameTask(IInjector injector, WindowId windowToClose = WindowId.UNDEFINED)
        {
            _windowToClose = windowToClose;
            _injector = injector;
            _gameStateManager = injector.Get<IGameStateManager>();
            _windowsManager = injector.Get<IWindowsManager>();
            _match2Bridge = injector.Get<IMatch2Bridge>();
            _loadingTipsService = injector.Get<ILoadingTipsService>();
        }

        protected override void Execute()
        {
            var taskSequenceBuilder = new TaskSequenceBuilder();
            taskSequenceBuilder.Add(
                new ShowLoadingAsyncTask(_injector, _loadingTipsService.GetLoadingData())
            );

            taskSequenceBuilder.Add(
                new ActionTask(
                    () =>
                    {
                        // UNDEFINED, the default, keeps this step but makes it close nothing.
                        if (_windowToClose != WindowId.UNDEFINED)
                        {
                            _windowsManager.Close(_windowToClose);
                        }
                    },
                    TaskThreadExecute.Main
                )
            );

            taskSequenceBuilder.Add(
                new ActionTask(
                    () =>
                    {
                        // Temporary is set in the same step as the restart call, before it, so the
                        // final step moves the state from Temporary to Game.
                        _gameStateManager.Current = global::DorbeRo.Managers.GameState.Temporary;
                        _match2Bridge.OnRestartCurrentLevel();
                    },
                    TaskThreadExecute.Main
                )
            );

            // The skin step is added after the restart step and before the state returns to Game,
            // so the skins come from the bridge's index after OnRestartCurrentLevel.
            taskSequenceBuilder.Add(
                new SetCactusSkinTask(_injector)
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
            // The handler is detached first so the finished sequence holds no reference to this
            // task.
            task.Complete -= OnCompleteCallback;
            IsCompleted = true;
        }
    }
}
