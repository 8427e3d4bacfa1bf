/*
 * Shows the episode completed window, then the episode choice window. If a new episode was picked,
 * it runs a loading screen followed by the opening animation for that episode. Each window step
 * subscribes to the windows manager's CLOSE event before opening and unsubscribes once its own
 * window id closes, so the steps run one after another. The task completes when the animation
 * queue finishes, or right after the choice window closes with no new episode selected.
 */
using System.Collections.Generic;
using Base.Managers;
using Injection;
using Tasks;
using Traveling.Enumerators;
using Traveling.Enumerators.Map;
using Traveling.Managers.Map;
using Traveling.UI.Windows;

namespace Traveling.Tasks
{
    public class MainCheckNewEpisodesAvailabilityTask : AsyncTaskBase
    {
        private readonly IInjector _injector;
        private readonly IWindowsManager _windowsManager;
        private readonly IMapProgressManager _mapProgressManager;

        /// <summary>
        /// Kept as a field because the selection is read back from this same instance after the
        /// choice window closes.
        /// </summary>
        private ChangeEpisodeData _changeEpisodeWindowData;

        public MainCheckNewEpisodesAvailabilityTask(IInjector injector)
        {
            _injector = injector;
            _windowsManager = _injector.Get<IWindowsManager>();
            _mapProgressManager = _injector.Get<IMapProgressManager>();
        }

        protected override void Execute()
        {
            base.Execute();
            ShowEpisodeCompletedWindow();
        }

        private void ShowEpisodeCompletedWindow()
        {
            // Subscribing before Open means the handler is already attached whenever the window
            // closes.
            _windowsManager.CLOSE += OnEpisodeCompletedWindowClosedCallback;
            _windowsManager.Open(WindowId.EPISODE_COMPLETED, null);
        }

        private void OnEpisodeCompletedWindowClosedCallback(WindowId id)
        {
            // CLOSE fires for every window, so other ids are ignored and the handler stays
            // attached until this window closes.
            if (id == WindowId.EPISODE_COMPLETED)
            {
                _windowsManager.CLOSE -= OnEpisodeCompletedWindowClosedCallback;
                ShowChangeEpisodeWindow();
            }
        }

        private void ShowChangeEpisodeWindow()
        {
            _changeEpisodeWindowData = new ChangeEpisodeData
            {
                NextEpisodesIds = _mapProgressManager.NextEpisodesIds
            };

            _windowsManager.CLOSE += OnChangeEpisodeWindowClosedCallback;
            _windowsManager.Open(WindowId.CHANGE_EPISODE, _changeEpisodeWindowData);
        }

        private void OnChangeEpisodeWindowClosedCallback(WindowId id)
        {
            if (id == WindowId.CHANGE_EPISODE)
            {
                _windowsManager.CLOSE -= OnChangeEpisodeWindowClosedCallback;

                // IsNewEpisodeSelected and SelectedEpisodeId are read from the instance that was
                // handed to the window when it opened.
                if (_changeEpisodeWindowData.IsNewEpisodeSelected)
                {
                    AnimateOpenEpisode(_changeEpisodeWindowData.SelectedEpisodeId);
                }
                else
                {
                    IsCompleted = true;
                }
            }
        }

        private void AnimateOpenEpisode(string episodeId)
        {
            // The queue shows the loading screen first, then animates the opening of the selected
            // episode.
            var tasks = new List<ITask>
            {
                new ShowLoadingAsyncTask(_injector),
                new MapAnimateOpenEpisodeTask(_injector, episodeId)
            };
            var task = new TaskQueue(tasks);

            task.Complete += OnAllDoneCallback;
            _scheduler.RunTask(task);
        }

        private void OnAllDoneCallback(ITask task)
        {
            // Detaching before completing stops the queue's event from keeping a delegate to this
            // task.
            task.Complete -= OnAllDoneCallback;

            IsCompleted = true;
        }
    }
}
