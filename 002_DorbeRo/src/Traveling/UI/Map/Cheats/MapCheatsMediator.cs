/*
 * Drives a cheat window that opens the next map episode or jumps to any level by rewriting map
 * progress directly. The view raises episode-open and level-change events. The mediator edits
 * progress points, reports each changed point, raises the progress change event, resyncs the
 * player level and pushes fresh lists back to the view. When the window finishes hiding, a queued
 * task chain behind a loading screen sends all progress and a report to the server, then re-enters
 * the main game state.
 */
using Base.Managers;
using Injection;
using System.Collections.Generic;
using System.Linq;
using Traveling.Enumerators;
using Traveling.Managers.Map;
using Traveling.Tasks.ServerRequests;
using UnityEngine;
using Tasks;
using DorbeRo.Managers;
using GameState = DorbeRo.Managers.GameState;
using DorbeRo.Traveling.RequestTasks;
using Traveling.UI.Windows;

namespace Traveling.UI.Map.Cheats
{
    public class MapCheatsMediator : BaseWindowMediator<MapCheatsView, WindowData>
    {
        [Inject]
        private IMapMetaManager _mapMetaManager;

        [Inject]
        private IManageableTaskScheduler _manageableTaskScheduler;

        [Inject]
        private IMapProgressManager _mapProgressManager;

        [Inject]
        private IGameStateManager _gameStateManager;

        [Inject]
        private IPlayerManager _playerManager;

        [Inject]
        private IInjector _injector;

        /// <summary>
        /// Each subscription here is removed in UnMediate; without that pairing a reopened window
        /// would run each handler once more per click.
        /// </summary>
        public override void Mediate(object value)
        {
            base.Mediate(value);
            
            Target.OnAddAvailableEpisodeClickedEvent += OpenEpisode;
            Target.OnLevelChangedEvent += ChangeLevel;
        }

        public override void UnMediate()
        {
            base.UnMediate();
            
            Target.OnAddAvailableEpisodeClickedEvent -= OpenEpisode;
            Target.OnLevelChangedEvent -= ChangeLevel;
        }

        /// <summary>
        /// Rebuilds the lists on every show so they match progress as it stands now.
        /// </summary>
        public override void ShowStart()
        {
            base.ShowStart();
            
            UpdateView();
        }

        public override void HideEnd()
        {
            base.HideEnd();

            // Tasks run in the order added: loading screen shown, progress change raised, all
            // progress sent, dictionary report sent, game state cycled, loading screen hidden.
            TaskSequenceBuilder builder = new TaskSequenceBuilder();
            builder.BeginQueued();
            builder.Add(new ShowLoadingAsyncTask(_injector));
            builder.Add(new ActionTask(() => _mapProgressManager.RaiseOnChanged()));
            builder.Add(new ProgressSendAllRequestTask(_injector));
            builder.Add(new ReportServerDictionaryRequestTask(_injector));
            builder.Add(new ActionTask(() =>
            {
                _gameStateManager.Current = GameState.Temporary;
                _gameStateManager.Current = GameState.Main;
            }));
            builder.Add(new HideLoadingAsyncTask(_injector, 0.5f));
            builder.EndQueued();

            _manageableTaskScheduler.ExecuteImmediately(builder.Build());
        }

        private void UpdateView()
        {
            // Passes every episode that has no progress entry yet, and the view narrows this to
            // ids in nextEpisodesIds. Example: with metas A, B and C, progress for A and next ids
            // [B], the mediator passes B and C and the view offers only B.
            List<MapEpisodeMeta> episodesMeta = _mapMetaManager.EpisodesMeta;
            List<MapEpisodeProgress> episodesProgress = _mapProgressManager.Episodes;
            List<string> nextEpisodesIds = _mapProgressManager.NextEpisodesIds;

            List<MapEpisodeMeta> nextEpisodes = episodesMeta
                .Where(e => episodesProgress.All(d => d.Id != e.Id))
                .ToList();

            Target.SetModel(nextEpisodes, episodesProgress, nextEpisodesIds);
        }

        /// <summary>
        /// Completes the current top episode by marking every point passed with maximum stars, then
        /// opens the chosen episode and its first point.
        /// </summary>
        private void OpenEpisode(MapEpisodeMeta model)
        {
            MapEpisodeProgress oldEpisode = _mapProgressManager.MaxOpenedEpisode;
            if (oldEpisode != null)
            {
                foreach (MapPointProgress point in oldEpisode.Points)
                {
                    point.State = MapPointStates.Passed;
                    point.StarsCount = DorbeRo.Constants.MapConsts.MAX_POINT_STARS_COUNT;
                    _mapProgressManager.ReportPoint(point);
                }
            }
            
            _mapProgressManager.OpenEpisode(model.Id);
            MapEpisodeProgress newEpisode = _mapProgressManager.MaxOpenedEpisode;

            // First expects the newly opened episode to hold at least one point and throws
            // otherwise.
            MapPointProgress firstPoint = newEpisode.Points.First();
            firstPoint.State = MapPointStates.Opened;
            _mapProgressManager.ReportPoint(firstPoint);
            
            _mapProgressManager.RaiseOnChanged();
            
            UpdatePlayerLevel();
            UpdateView();
        }

        /// <summary>
        /// Makes the chosen point the frontier: lower level indices become passed with maximum
        /// stars, and higher ones become closed with stars, attempts and score zeroed. Example:
        /// choosing level 5 as Passed passes 0 to 4, closes 6 and up, gives 5 maximum stars and
        /// then opens 6. Choosing level 5 as Opened leaves 6 closed.
        /// </summary>
        private void ChangeLevel(MapPointProgress progress)
        {
            List<MapPointProgress> pointsPassed = _mapProgressManager.Episodes.SelectMany(e => e.Points)
                .Where(p => p.LevelIndex < progress.LevelIndex)
                .ToList();

            foreach (var point in pointsPassed)
            {
                point.State = MapPointStates.Passed;
                point.StarsCount = DorbeRo.Constants.MapConsts.MAX_POINT_STARS_COUNT;
                _mapProgressManager.ReportPoint(point);
            }

            IEnumerable<MapPointProgress> pointsClosed = _mapProgressManager.Episodes.SelectMany(e => e.Points)
                .Where(p => p.LevelIndex > progress.LevelIndex);

            foreach (var point in pointsClosed)
            {
                point.State = MapPointStates.Closed;
                point.StarsCount = 0;
                point.Attempts = 0;
                point.FirstCompletionAttempts = 0;
                point.Score = 0;
                _mapProgressManager.ReportPoint(point);
            }

            // The chosen point keeps the state the view set on it; only its stars follow that
            // state, with none unless it is passed.
            if (progress.State == MapPointStates.Closed ||
                progress.State == MapPointStates.Opened)
            {
                progress.StarsCount = 0;
            }

            if (progress.State == MapPointStates.Passed)
            {
                progress.StarsCount = DorbeRo.Constants.MapConsts.MAX_POINT_STARS_COUNT;
            }
            
            _mapProgressManager.ReportPoint(progress);

            // GetPoint gives null when no point has the next index, such as at the last level.
            MapPointProgress nextPoint = _mapProgressManager.GetPoint(progress.LevelIndex + 1);
            if (nextPoint != null &&
                progress.State != MapPointStates.Opened)
            {
                nextPoint.State = MapPointStates.Opened;
                _mapProgressManager.ReportPoint(nextPoint);
            }
            
            _mapProgressManager.RaiseOnChanged();
            
            UpdatePlayerLevel();
            UpdateView();
        }

        /// <summary>
        /// The player level follows the highest open point and falls back to the highest passed one
        /// when none is open, so MaxPassedPoint must exist in that case.
        /// </summary>
        private void UpdatePlayerLevel()
        {
            _playerManager.CheatSetLevel(_mapProgressManager.MaxOpenedPoint?.LevelIndex ??
                                         _mapProgressManager.MaxPassedPoint.LevelIndex);
            _playerManager.RaiseOnChanged();
        }
    }
}
