/*
 * Prepares the next level while the player is still in the initial flow. Inside a queued block of
 * the task sequence, the first main-thread step points the match bridge at the player's current
 * level, resets the last level result and opens the level start window with back disabled. The
 * second step then closes the optional window. Unlike the regular finish, there is no loading
 * screen and no game state change. This task completes when the built sequence raises Complete.
 */
using Base.Managers;
using Injection;
using Tasks;
using Traveling.Enumerators;
using DorbeRo.Managers;

namespace Traveling.Tasks
{
    public class FinishInitialGameTask : AsyncTaskBase
    {
        private readonly IInjector _injector;
        private readonly IMatch2Bridge _match2Bridge;
        private readonly IPlayerManager _playerManager;
        private readonly IWindowsManager _windowsManager;
        private readonly ILastLevelResultManager _lastLevelResultManager;
        private WindowId _windowToClose;

        public FinishInitialGameTask(IInjector injector, WindowId windowToClose = WindowId.UNDEFINED)
        {
            _windowToClose = windowToClose;
            _injector = injector;
            _match2Bridge = injector.Get<IMatch2Bridge>();
            _playerManager = _injector.Get<IPlayerManager>();
            _windowsManager = _injector.Get<IWindowsManager>();
            _lastLevelResultManager = _injector.Get<ILastLevelResultManager>();
        }

        protected override void Execute()
        {
            base.Execute();
            var taskSequenceBuilder = new TaskSequenceBuilder();
            taskSequenceBuilder.BeginQueued();
            taskSequenceBuilder.Add(
                new ActionTask(
                    () =>
                    {
                        // The selected index and the result reset happen in the same step, before
                        // the open call, so both are in place when the level start window data is
                        // handed to the windows manager.
                        _match2Bridge.Match2SelectedIndex = _playerManager.Level;
                        _lastLevelResultManager.Reset();
                        
                        _windowsManager.Open(WindowId.LEVEL_START,
                            new DorbeRo.UI.Windows.LevelStartWindowData
                            {
                                DisableBack = true
                            });
                    },
                    TaskThreadExecute.Main
                )
            );

            // Added after the step that opens level start, so the window to close is handled once
            // level start has been requested. UNDEFINED skips the close.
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
            // EndQueued closes the block opened by BeginQueued before Build is called.
            taskSequenceBuilder.EndQueued();
            var task = taskSequenceBuilder.Build();
            task.Complete += OnTaskCompletedCallback;
            _scheduler.RunTask(task);
        }

        private void OnTaskCompletedCallback(ITask task)
        {
            // The handler is removed before completion so the sequence keeps no reference to this
            // task.
            task.Complete -= OnTaskCompletedCallback;
            IsCompleted = true;
        }
    }
}
