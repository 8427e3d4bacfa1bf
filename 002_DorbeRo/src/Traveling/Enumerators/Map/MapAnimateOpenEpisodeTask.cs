/*
 * Plays the sequence shown when a new map episode opens. Execute subscribes to the render
 * manager's episode-loaded event and asks the progress manager to open the episode. The first
 * loaded event unsubscribes, plays a sound and runs a queue: snap the camera to the episode's top,
 * animate camera, points and loading screen together, move the player to the next level, then mark
 * that level opened. When the queue ends, the map and player change events are raised and the task
 * completes.
 */
using System.Collections.Generic;
using Injection;
using Tasks;
using Traveling.Actions.Map;
using Traveling.Enumerators.Map.Animations;
using Traveling.Managers.Map;
using Traveling.Tasks;
using Traveling.Tasks.Map.Animations;
using DorbeRo.Enums;
using DorbeRo.Managers;

namespace Traveling.Enumerators.Map {
    public class MapAnimateOpenEpisodeTask : AsyncTaskBase {
        private readonly IInjector _injector;
        private readonly IMapProgressManager _mapProgressManager;
        private readonly IPlayerManager _playerManager;
        private readonly IMapNodeRenderManager _mapNodeRenderManager;
        private readonly ISoundManager _soundManager;
        private readonly string _episodeId;

        public MapAnimateOpenEpisodeTask(IInjector injector, string episodeId) {
            _injector = injector;
            _mapProgressManager = _injector.Get<IMapProgressManager>();
            _playerManager = _injector.Get<IPlayerManager>();
            _soundManager = _injector.Get<ISoundManager>();
            _mapNodeRenderManager = _injector.Get<IMapNodeRenderManager>();
            _episodeId = episodeId;
        }

        protected override void Execute() {
            base.Execute();

            // The cast requires the injected render manager to be a TravelingMapNodeRenderManager,
            // or it throws. Subscribing before OpenEpisode means an event raised during that call
            // is still caught.
            var travelingMapNodeRenderManager = (TravelingMapNodeRenderManager) _mapNodeRenderManager;
            travelingMapNodeRenderManager.OnEpisodeLoadedEvent += OnEpisodeLoadedCallback;
            _mapProgressManager.OpenEpisode(_episodeId);
        }

        private void OnEpisodeLoadedCallback(string episodeId) {
            var travelingMapNodeRenderManager = (TravelingMapNodeRenderManager) _mapNodeRenderManager;
            // The episode ID passed by the event is not compared, so the first load after
            // subscribing drives the animation, and unsubscribing keeps it to a single run.
            travelingMapNodeRenderManager.OnEpisodeLoadedEvent -= OnEpisodeLoadedCallback;

            _soundManager.Play(AudioNames.OpenNewEpisodeSound);

            const float durationTotalSeconds = 4;
            // The bottom-corner camera move gets 4 in total and 4/3 ≈ 1.33 for its last argument,
            // while both points tasks are given the same value 4.
            const float durationEpisodeSmall = durationTotalSeconds / 3;
            const float durationLineInMillisecondsPerPixel = durationTotalSeconds;

            var subtasksParallelArray = new List<ITask> {
                new HideLoadingAsyncTask(_injector, 0.5f),
                new MapAnimateCameraMoveToEpisodeCornerTask(
                    _injector,
                    _episodeId,
                    MapAnimationEpisodeCorners.Bottom,
                    durationTotalSeconds,
                    durationEpisodeSmall),
                new MapAnimateInfoPointsPresentTask(
                    _injector,
                    _episodeId,
                    durationLineInMillisecondsPerPixel),
                new MapAnimatePointsPresentTask(
                    _injector,
                    _episodeId,
                    durationLineInMillisecondsPerPixel),
            };

            // E.g. a max passed point at level 20 gives 21: the player animates from 20 to 21 and
            // point 21 becomes Opened.
            var nextLevelIndex = _mapProgressManager.MaxPassedPoint.LevelIndex + 1;
            // The near-zero first step places the camera at the top corner before the parallel
            // scroll toward the bottom corner starts.
            var tasksSequentialArray = new List<ITask> {
                new MapAnimateCameraMoveToEpisodeCornerTask(
                    _injector,
                    _episodeId,
                    MapAnimationEpisodeCorners.Top,
                    0.001f,
                    0),
                new TaskParallel(subtasksParallelArray),
                new MapAnimatePlayerPositionChangeTask(
                    _injector,
                    nextLevelIndex - 1,
                    nextLevelIndex,
                    DorbeRo.Constants.MapConsts.DefaultPlayerAnimationDuration),
                new MapAnimatePointStateChangeTask(
                    _injector,
                    nextLevelIndex,
                    MapPointStates.Opened,
                    DorbeRo.Constants.MapConsts.DefaultMapPointStateChangeAnimationDuration),
            };
            var taskQueue = new TaskQueue(tasksSequentialArray);
            taskQueue.Complete += OnQueueCompletedCallback;
            _scheduler.RunTask(taskQueue);
        }

        private void OnQueueCompletedCallback(ITask task) {
            task.Complete -= OnQueueCompletedCallback;
            _mapProgressManager.RaiseOnChanged();
            // The player level follows the highest opened point only when one exists; otherwise it
            // is left unchanged.
            if (null != _mapProgressManager.MaxOpenedPoint) {
                _playerManager.Level = _mapProgressManager.MaxOpenedPoint.LevelIndex;
                _playerManager.RaiseOnChanged();
            }

            IsCompleted = true;
        }
    }
}
