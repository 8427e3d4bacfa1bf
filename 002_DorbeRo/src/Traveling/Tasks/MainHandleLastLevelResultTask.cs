/*
 * Plays the map result of the last finished level and then writes that result into map progress.
 * When a victory is pending, it builds a list of animation tasks: move the player, mark the point
 * passed, add stars, and open the next point if there is one. It runs the list as a queue, which
 * is empty otherwise. When the queue completes, it unfades the HUD, reports moves, score and
 * attempts to the point, and moves the player level to the highest opened point on victory. It
 * then clears the last-level result and forces a progress save. That final order matters, because
 * the report reads the result before it is reset.
 */
using System.Collections.Generic;
using Base.Managers;
using DG.Tweening;
using Injection;
using Tasks;
using Traveling.Actions.Map;
using UnityEngine;
using Traveling.Enumerators;
using Traveling.Enumerators.Map.Animations;
using Traveling.Managers.Map;
using Match2.Managers;
using Traveling.Managers;
using Traveling.Tasks.Map;
using Traveling.Tasks.Map.Animations;
using DorbeRo.Managers;
using Dorbero.Managers.Fade;

namespace Traveling.Tasks
{
    public class MainHandleLastLevelResultTask : AsyncTaskBase
    {
        private readonly ILastLevelResultManager _lastLevelResultManager;
        private readonly IMapProgressManager _mapProgressManager;
        private readonly IPlayerManager _playerManager;
        private readonly IFadeManager _fadeManager;
        private readonly IInjector _injector;
        private readonly IStarChestManager _starChestManager;
        private readonly IRuntimeSaveManager _runtimeSaveManager;

        public MainHandleLastLevelResultTask(IInjector injector)
        {
            _injector = injector;
            _lastLevelResultManager = injector.Get<ILastLevelResultManager>();
            _mapProgressManager = injector.Get<IMapProgressManager>();
            _playerManager = injector.Get<IPlayerManager>();
            _fadeManager = injector.Get<IFadeManager>();
            _starChestManager = injector.Get<IStarChestManager>();
            _runtimeSaveManager = injector.Get<IRuntimeSaveManager>();
        }

        protected override void Execute()
        {
            base.Execute();

            var tasks = new List<ITask>();

            if (_lastLevelResultManager.IsHavePendingVictory)
            {
                AddMapAnimationPendingVictoryTasks(tasks);
            }

            // With no pending victory the list stays empty, and the queue is still run so
            // completion and the progress report go through the same callback.
            var taskQueue = new TaskQueue(tasks);
            taskQueue.Complete += OnQueueCompletedCallback;

            _scheduler.RunTask(taskQueue);
        }

        /// <summary>
        /// Adds tasks to the list in playback order; tasks wrapped in a parallel group run
        /// together.
        /// </summary>
        private void AddMapAnimationPendingVictoryTasks(ICollection<ITask> tasks)
        {
            // The star-chest HUD element is faded only when stars will be added and the chest is
            // not ready to open; the fade is undone in the completion handler.
            if (_lastLevelResultManager.StarsToAdd != 0 && !_starChestManager.ReadyToOpen)
            {
                _fadeManager.Fade(new List<UILinkKey> { UILinkKey.BaseHudRightPanel_StarChest }, true, null, 0.1f);
            }

            var level = _lastLevelResultManager.Level;
            var isLastLevelVictory = _lastLevelResultManager.IsLevelComplete;
            var starsToAdd = _lastLevelResultManager.StarsToAdd;
            var pointStateOpened = _mapProgressManager.GetPoint(level).State ==  MapPointStates.Opened;

            // Only a completed level adds tasks here; a pending result without completion leaves
            // the list empty.
            if (isLastLevelVictory)
            {
                // Opened means the level was not passed before, so this is the first win on it. A
                // replay of an already passed point only adds stars, in the else branch.
                if (pointStateOpened)
                {
                    if (_mapProgressManager.GetPoint(level) != null)
                    {
                        // Old and new index are the same, so the player is snapped onto this
                        // level's point and ends directly in Idle.
                        tasks.Add(new MapAnimatePlayerPositionChangeTask(_injector, level, level, 0.001f));
                    }

                    tasks.Add(
                        new MapAnimatePointStateChangeTask(
                            _injector, level, MapPointStates.Passed, 0.001f));

                    var achieveStarsTasks = new List<ITask>();
                    // When the chest is already ready to open, the stars are credited without the
                    // animated version.
                    if (!_starChestManager.ReadyToOpen)
                    {
                        achieveStarsTasks.Add(
                            new AnimateAchieveStarsTask(_injector, level, starsToAdd));
                    }
                    else
                    {
                        achieveStarsTasks.Add(
                            new AchieveStarsImmediateTask(_injector, level, starsToAdd));
                    }

                    // On the last map point there is no next point, so only the star task goes
                    // into the parallel group. For example, winning level 5 for the first time
                    // gives: position 5→5, point 5 Passed, then Parallel(stars, Queue(move 5→6,
                    // open 6)).
                    if (_mapProgressManager.GetPoint(level + 1) != null)
                    {
                        var levelPassedTasks = new List<ITask>();

                        levelPassedTasks.Add(
                            new MapAnimatePlayerPositionChangeTask(
                                _injector,
                                level, level + 1,
                                DorbeRo.Constants.MapConsts.DefaultPlayerAnimationDuration));

                        levelPassedTasks.Add(
                            new MapAnimatePointStateChangeTask(
                                _injector,
                                level + 1, MapPointStates.Opened,
                                DorbeRo.Constants.MapConsts.DefaultMapPointStateChangeAnimationDuration));

                        // Moving to the next point and opening it stay in sequence inside their
                        // own queue, while that queue runs in parallel with the star animation.
                        achieveStarsTasks.Add(new TaskQueue(levelPassedTasks));
                    }

                    tasks.Add(
                        new TaskParallel(achieveStarsTasks));
                }
                else
                {
                    if (!_starChestManager.ReadyToOpen)
                    {
                        tasks.Add(
                            new AnimateAchieveStarsTask(_injector, level, starsToAdd));
                    }
                    else
                    {
                        tasks.Add(
                            new AchieveStarsImmediateTask(_injector, level, starsToAdd));
                    }
                }
            }
        }

        private void OnQueueCompletedCallback(ITask task)
        {
            task.Complete -= OnQueueCompletedCallback;

            // Checked before ClearLastLevelResult resets the manager, so it still reflects the
            // result that was just played.
            if (_lastLevelResultManager.IsHavePendingVictory)
            {
                _fadeManager.UnFade(false, 2f);
            }

            ReportLevelProgress(_lastLevelResultManager.IsHavePendingVictory);
            ClearLastLevelResult();

            // The true argument is passed after progress and the player level are updated, so the
            // forced save includes both.
            _runtimeSaveManager.ForceSaveProgress(true);

            IsCompleted = true;
        }

        private void ClearLastLevelResult()
        {
            _lastLevelResultManager.Reset();
            _lastLevelResultManager.RaiseOnChanged();
        }

        private void ReportLevelProgress(bool isVictory)
        {
            var point = _mapProgressManager.GetPoint(_lastLevelResultManager.Level);

            point.Moves = _lastLevelResultManager.Moves;
            point.Score = _lastLevelResultManager.Score;

            // A victory resets the attempt counter to 0; otherwise the counted attempts are
            // stored.
            point.Attempts = isVictory ? 0 : _lastLevelResultManager.Attempts;

            point.FirstCompletionAttempts = _lastLevelResultManager.FirstCompletionAttempts;

            _mapProgressManager.ReportPoint(point);
            _mapProgressManager.RaiseOnChanged();

            // On victory the player level follows the highest opened point; for the example above,
            // point 6 was opened, so the player level becomes 6.
            if (isVictory && _mapProgressManager.MaxOpenedPoint != null)
            {
                _playerManager.Level = _mapProgressManager.MaxOpenedPoint.LevelIndex;
                _playerManager.RaiseOnChanged();
            }
        }
    }
}
