/*
 * Runs the first-session flow as one nested queue. It opens the current level's point, moves the
 * player onto it from the previous level almost instantly, waits two seconds and then opens the
 * welcome window. When that window reports done, its callback selects the current level on the
 * match bridge and starts the match manager. The outer task completes once the queue finishes,
 * after map progress listeners have been notified.
 */
using Base.Managers;
using Injection;
using DG.Tweening;
using Tasks;
using Traveling.Enumerators;
using Traveling.Enumerators.Map.Animations;
using Traveling.Managers.Map;
using UnityEngine;
using Task = Tasks.Task;
using Match2;
using Match2.Managers;
using UnityEngine.UI;
using DorbeRo;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;

namespace Traveling.Tasks
{
    public class MainFirstSessionTask : AsyncTaskBase
    {
        private readonly IInjector _injector;

        private readonly IWindowsManager _windowsManager;
        private readonly IMatch2Bridge _match2Bridge;
        private readonly Match2Manager _match2Manager;
        private readonly IMapProgressManager _mapProgressManager;
        private readonly IPlayerManager _playerManager;

        public MainFirstSessionTask(IInjector injector)
        {
            _injector = injector;

            _windowsManager = _injector.Get<IWindowsManager>();
            _match2Bridge = _injector.Get<IMatch2Bridge>();
            _match2Manager = _injector.Get<Match2Manager>();
            _mapProgressManager = _injector.Get<IMapProgressManager>();
            _playerManager = _injector.Get<IPlayerManager>();
        }

        protected override void Execute()
        {
            base.Execute();

            var sequenceBuilder = new TaskSequenceBuilder();
            // The level is read once here and captured by the window callback, so the callback
            // selects the level that was current when the flow began.
            var levelIndex = _playerManager.Level;

            // Map
            sequenceBuilder.BeginQueued();
            {
                // The inner queue makes the point open before the player moves. With 0.001-second
                // durations both steps finish within a frame or two.
                sequenceBuilder.BeginQueued();
                {
                    sequenceBuilder.Add(new MapAnimatePointStateChangeTask(_injector, levelIndex, MapPointStates.Opened, 0.001f));
                    // The old index is levelIndex - 1, which never equals the new one, so the
                    // player task ends through its Activated branch.
                    sequenceBuilder.Add(new MapAnimatePlayerPositionChangeTask(_injector, levelIndex - 1, levelIndex, 0.001f));
                }
                sequenceBuilder.EndQueued();

                // A plain timer task used only as a two-second pause between the map update and
                // the welcome window.
                sequenceBuilder.Add(new TimerAsyncTaskBase(2f));

                // Window
                sequenceBuilder.Add(new global::Tasks.ActionTask(() =>
                {
                    _windowsManager.Open(WindowId.WELCOME_MESSAGE, new WelcomeMessageData
                    {
                        doneCallback = () =>
                        {
                            _match2Bridge.Match2SelectedIndex = levelIndex;
                            _match2Manager.Start(WindowId.WELCOME_MESSAGE);
                        }
                    });
                }, TaskThreadExecute.Main));
            }
            sequenceBuilder.EndQueued();

            var taskQueue = sequenceBuilder.Build();
            // The handler unsubscribes itself, so a queue that raised Complete again would not
            // re-run it.
            taskQueue.Complete += OnQueueCompletedCallback;

            _scheduler.RunTask(taskQueue);
        }

        private void OnQueueCompletedCallback(ITask task)
        {
            task.Complete -= OnQueueCompletedCallback;

            _mapProgressManager.RaiseOnChanged();
            IsCompleted = true;
        }
    }
}
