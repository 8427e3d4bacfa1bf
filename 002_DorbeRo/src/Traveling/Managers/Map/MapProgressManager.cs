/*
 * Tracks the player's map progress as an ordered list of episodes, each holding level points and
 * info points, and offers queries, updates and save/restore over it. Episodes are appended one at
 * a time by OpenEpisode from metadata supplied by the injected meta manager, or rebuilt wholesale
 * from legacy save data or from a server list of completed levels; in each path level indices run
 * on across episodes while per-episode level numbers restart at 1. A second list keeps the ids of
 * up to two not-yet-opened episodes in meta open order, topped up by CheckNewEpisodesAvailability
 * whenever it is read or the episodes are rebuilt. Several getters wrap results in new progress
 * objects built from the stored ones, whereas ReportPoint and ReportInfoPoint write into the
 * stored objects. The save DTO at the end carries both lists under short JSON keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CustomDebugLogger;
using Newtonsoft.Json;
using UnityEngine;
using DorbeRo.DTO;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace Traveling.Managers.Map
{
    public sealed class MapProgressManager : IMapProgressManager, ISavableManager
    {
        /// <summary>
        /// Sole source of episode metadata (points, info points, open order); it must be injected
        /// before any method that opens or converts episodes runs.
        /// </summary>
        [Injection.Inject]
        private IMapMetaManager _mapMetaManager;

        /// <summary>
        /// Each event starts with an empty handler, so Invoke can be called even when nobody has
        /// subscribed.
        /// </summary>
        public event Action OnChange = () => { };
        /// <summary>
        /// Raised at the end of OpenEpisode with the new episode's id and its OpenIndex.
        /// </summary>
        public event Action<string, int> OnEpisodeOpenedEvent = (a, b) => { };
        /// <summary>
        /// Raised by ReportPoint with the global level index each time a point is reported as
        /// Passed, including a repeat report of an already passed point.
        /// </summary>
        public event Action<int> OnPointPassedEvent = a => { };

        /// <summary>
        /// Builds a new list on every read, so adding to or removing from the returned list does
        /// not touch the stored episodes.
        /// </summary>
        public List<MapEpisodeProgress> Episodes => _episodes
            .Select(e => new MapEpisodeProgress(e)).ToList();

        public MapEpisodeProgress MaxOpenedEpisode
        {
            get
            {
                const string operationPrefix = "Get max opened episode";
                if (!ValidateEpisodesCount(operationPrefix)) return null;
                
                // Highest OpenIndex wins; OrderBy is stable, so among equal OpenIndex values the
                // one later in the list is taken.
                var maxEp = _episodes.OrderBy(e => e.OpenIndex).LastOrDefault();
                if (!ValidateEpisodeIsNull(maxEp, operationPrefix)) return null;
                
                return new MapEpisodeProgress(maxEp);
            }
        }

        public List<string> NextEpisodesIds
        {
            get
            {
                // Topping up before returning means callers always see up to two upcoming ids; the
                // returned list is the live field, so OpenEpisode's Remove through this property
                // changes state.
                CheckNewEpisodesAvailability();
                return _nextEpisodesIds;
            }
        }

        public MapPointProgress MaxPoint
        {
            get
            {
                const string operationPrefix = "Get max level";
                if (!ValidateEpisodesCount(operationPrefix)) return null;
                
                // Takes the last episode by list position, not by OpenIndex, and its last point in
                // stored order; OpenEpisode uses this point's LevelIndex to continue numbering.
                var maxEpisode = _episodes.Last();
                var points = maxEpisode.Points;
                
                if (!ValidatePointsCount(points, operationPrefix)) return null;
               
                var maxPoint = points.LastOrDefault();
                
                if (!ValidatePointIsNull(maxPoint, operationPrefix)) return null;
                
                return new MapPointProgress(points.Last());
            }
        }
        
        public MapPointProgress MaxOpenedPoint
        {
            get
            {
                const string operationPrefix = "Get max opened level";
                if (!ValidateEpisodesCount(operationPrefix)) return null;
               
                var allPoints = _episodes.SelectMany(e => e.Points).ToList();
                
                if (!ValidatePointsCount(allPoints, operationPrefix)) return null;
                
                // Relies on at most one point across all episodes being Opened; with two or more,
                // SingleOrDefault throws InvalidOperationException instead of returning null.
                var maxPoint = allPoints.SingleOrDefault(p => p.State == MapPointStates.Opened);
                
                if (!ValidatePointIsNull(maxPoint, operationPrefix)) return null;
                
                // Returned as found in the episodes' Points, without the new-object wrapping used
                // by MaxPoint.
                return maxPoint;
            }
        }
        
        public MapPointProgress MaxPassedPoint
        {
            get
            {
                const string operationPrefix = "Get max passed level";
                if (!ValidateEpisodesCount(operationPrefix)) return null;
               
                var allPoints = _episodes.SelectMany(e => e.Points).ToList();
                
                if (!ValidatePointsCount(allPoints, operationPrefix)) return null;
                
                // Walks episodes in list order, then points in stored order, and keeps the last
                // Passed one.
                var maxPoint = allPoints.LastOrDefault(p => p.State == MapPointStates.Passed);
                
                if (!ValidatePointIsNull(maxPoint, operationPrefix)) return null;
                
                return maxPoint;
            }
        }

        /// <summary>
        /// Order is insertion order: OpenEpisode appends, and the conversion methods clear and
        /// refill it.
        /// </summary>
        private readonly List<MapEpisodeProgress> _episodes = new List<MapEpisodeProgress>();
        /// <summary>
        /// Ids of episodes offered as next to open, kept at up to two by
        /// CheckNewEpisodesAvailability.
        /// </summary>
        private readonly List<string> _nextEpisodesIds = new List<string>();

        public void OpenEpisode(string id)
        {
            var meta = _mapMetaManager.GetEpisodeById(id);

            // Continues the global level numbering; -1 when there are no episodes, so the first
            // point gets index 0. Example: if the last stored point has index 14, a new
            // three-point episode gets 15, 16 and 17.
            int prevLevelIndex = MaxPoint != null ? MaxPoint.LevelIndex : -1;
            // The first episode opened gets OpenIndex 1; later ones get the current maximum plus
            // one.
            var prevEpisodeOpenIndex = MaxOpenedEpisode != null ? MaxOpenedEpisode.OpenIndex : 0;

            // Per-episode level number, restarting at 1 for every episode, unlike the global
            // LevelIndex.
            var pointLevelNumber = 1;
            var newEpisode = new MapEpisodeProgress
            {
                Id = meta.Id,
                OpenIndex = prevEpisodeOpenIndex + 1
            };

            // One Closed point per meta point; nothing here opens a point.
            for (int i = 0; i < meta.Points.Count; i++)
            {
                var newPoint = new MapPointProgress
                {
                    State = MapPointStates.Closed,
                    LevelIndex = ++prevLevelIndex,
                    LevelNumber = pointLevelNumber++,
                    LevelVisibleNumber = prevLevelIndex + DorbeRo.Constants.CommonConstants.CURRENT_LEVEL_TO_VISIBLE_LEVEL
                };
                newEpisode.AddPoint(newPoint);

                // An info point attaches to the level whose per-episode number equals its
                // OpenLevelNumber; Find takes only the first matching meta entry.
                var infoPointMeta = meta.InfoPoints.Find(ip => ip.OpenLevelNumber == newPoint.LevelNumber);
                if (infoPointMeta != null)
                {
                    var newInfoPoint = new MapInfoPointProgress
                    {
                        Id = infoPointMeta.Id,
                        NextFactIndex = 1,
                        State = MapInfoPointStates.Closed,
                        OpenLevelIndex = newPoint.LevelIndex,
                        VisibleOpenLevelNumber = newPoint.LevelVisibleNumber
                    };
                    newEpisode.AddInfoPoint(newInfoPoint);
                }
            }

            // Added before the next-ids check so the refill below skips this id as already opened.
            _episodes.Add(newEpisode);

            // Reading NextEpisodesIds already runs a refill; after removing the opened id, the
            // second refill brings the list back to two when more meta episodes remain.
            if (NextEpisodesIds.Contains(id))
            {
                NextEpisodesIds.Remove(id);
                CheckNewEpisodesAvailability();
            }

            // Raised last, after the episode is stored and the next-ids list is updated.
            OnEpisodeOpenedEvent.Invoke(newEpisode.Id, newEpisode.OpenIndex);
        }

        public MapEpisodeProgress GetEpisodeById(string id)
        {
            var meta = _episodes.Find(e => e.Id == id);
            return new MapEpisodeProgress(meta);
        }

        public MapPointProgress GetPoint(int levelIndex)
        {
            const string operationPrefix = "Get point progress by method";
            // Searches by global level index, so the episode is found without knowing its id.
            var ep = _episodes.Find(e => e.IsPointExists(p => p.LevelIndex == levelIndex));
            
            if (!ValidateEpisodeIsNull(ep, operationPrefix)) return null;

            var point = ep.FindPoint(p => p.LevelIndex == levelIndex);
            
            if (!ValidatePointIsNull(point, operationPrefix)) return null;
            
            return new MapPointProgress(point);
        }

        /// <summary>
        /// Copies state and score fields onto the stored point, leaving LevelIndex, LevelNumber and
        /// LevelVisibleNumber as they are; if no episode or point has the index, it only logs and
        /// returns.
        /// </summary>
        public void ReportPoint(MapPointProgress newLevelProgress)
        {
            const string operationPrefix = "Report point progress";
            var ep = _episodes.Find(e => e.IsPointExists(p => p.LevelIndex == newLevelProgress.LevelIndex));
            
            if (!ValidateEpisodeIsNull(ep, operationPrefix)) return;
            
            var point = ep.FindPoint(p => p.LevelIndex == newLevelProgress.LevelIndex);
            
            if (!ValidatePointIsNull(point, operationPrefix)) return;
            
            point.State = newLevelProgress.State;
            point.Score = newLevelProgress.Score;
            point.StarsCount = newLevelProgress.StarsCount;   
            point.Moves = newLevelProgress.Moves;
            point.Attempts = newLevelProgress.Attempts;
            point.FirstCompletionAttempts = newLevelProgress.FirstCompletionAttempts;
            ep.ReportPoint(point);

            // The event is tied to the reported state, not to a change of state.
            if (point.State == MapPointStates.Passed) OnPointPassedEvent.Invoke(point.LevelIndex);
        }

        public MapInfoPointProgress GetInfoPoint(string id)
        {
            const string operationPrefix = "Get info point progress by method";
            var ep = _episodes.Find(e => e.IsInfoPointExists(i => i.Id == id));
            
            if (!ValidateEpisodeIsNull(ep, operationPrefix)) return null;

            var point = ep.FindInfoPoint(i => i.Id == id);
            
            if (!ValidateInfoPointIsNull(point, operationPrefix)) return null;
            
            return new MapInfoPointProgress(point);
        }

        /// <summary>
        /// Looks the info point up by id and copies state, fact index and opening level onto the
        /// stored object; the Id is never overwritten.
        /// </summary>
        public void ReportInfoPoint(MapInfoPointProgress newInfoPointProgress)
        {
            const string operationPrefix = "Report info point progress";
            var ep = _episodes.Find(e => e.IsInfoPointExists(i => i.Id == newInfoPointProgress.Id));
            
            if (!ValidateEpisodeIsNull(ep, operationPrefix)) return;
            
            var point = ep.FindInfoPoint(i => i.Id == newInfoPointProgress.Id);
            
            if (!ValidateInfoPointIsNull(point, operationPrefix)) return;
            
            point.State = newInfoPointProgress.State;
            point.NextFactIndex = newInfoPointProgress.NextFactIndex;
            point.OpenLevelIndex = newInfoPointProgress.OpenLevelIndex;
            point.VisibleOpenLevelNumber = newInfoPointProgress.VisibleOpenLevelNumber;
            ep.ReportInfoPoint(point);
        }

        public void CheckEmbeddedEpisodes()
        {
            const string embeddedEpisodeId = "Amsterdam";
            // Opens the fixed embedded episode only when no stored episode has that id, so
            // repeated calls add it at most once.
            if (_episodes.All(e => e.Id != embeddedEpisodeId)) OpenEpisode(embeddedEpisodeId);
        }

        public bool IsEpisodeOpen(string id)
        {
            var ep = _episodes.Find(e => e.Id == id);
            // False both when the episode is absent and when it is stored but its IsOpen is false.
            return ep != null && ep.IsOpen;
        }

        /// <summary>
        /// Методом можно пополнять наш лист следующих/доступных к скорому открытию глав. Расчитано так,
        /// что у нас в этом листе всегда есть 2 следующие главы. Метод должен вызываться при каждом действии,
        /// которые открывает новый эпизод.
        /// </summary>
        private void CheckNewEpisodesAvailability()
        {
            // Refills only when fewer than two ids are held. Example: with one id held, candidates
            // are meta episodes neither held nor opened, sorted by OpenOrder, and the first of
            // them is appended.
            if (_nextEpisodesIds.Count < 2)
            {
                List<MapEpisodeMeta> metas = _mapMetaManager.EpisodesMeta;

                var openedEpisodesIds = _episodes.Select(ep => ep.Id).ToList();

                var metasCopy = metas
                    .Where(e => !_nextEpisodesIds.Contains(e.Id) && !openedEpisodesIds.Contains(e.Id))
                    .OrderBy(e => e.OpenOrder).ToList();

                // Stops at two ids or when candidates run out, so near the end of the meta list
                // fewer than two may remain.
                while (metasCopy.Count > 0 && _nextEpisodesIds.Count < 2)
                {
                    var mapEpisodeMeta = metasCopy.First();
                    _nextEpisodesIds.Add(mapEpisodeMeta.Id);
                    metasCopy.Remove(mapEpisodeMeta);
                }
            }
        }

        /// <summary>
        /// Rebuilds all progress from legacy data keyed by episode OpenOrder; episodes get
        /// OpenIndex 1, 2, ... in the dictionary's enumeration order, and Single throws when no
        /// meta episode or more than one has that OpenOrder.
        /// </summary>
        public void ConvertAndApplyLegacyProgress(Dictionary<int, EpisodeSaveData> completed)
        {
            _episodes.Clear();
            var episodesMeta = _mapMetaManager.EpisodesMeta;
            var newEpisodeOpenIndex = 1;
            // Level indices here start at 0 (-1 is pre-incremented), as OpenEpisode gives the
            // first episode's first level index 0.
            var prevLevelIndex = -1;
            // Ends as the last episode built, which then gets its first closed point opened.
            MapEpisodeProgress lastEp = null;
            
            foreach (var episodeOrder in completed.Keys)
            {
                var pointLevelNumber = 1;
                var completedEpisode = completed[episodeOrder];

                var episodeMeta = episodesMeta.Single(e => e.OpenOrder == episodeOrder);
                    
                lastEp = new MapEpisodeProgress
                {
                    Id = episodeMeta.Id,
                    OpenIndex = newEpisodeOpenIndex++
                };

                for (int i = 0; i < episodeMeta.Points.Count; i++)
                {
                    // Looked up by per-episode level number; null means the level was never
                    // completed.
                    var completedLevel = completedEpisode.GetLevelItem(pointLevelNumber);
                    var passed = completedLevel != null;
                    var newPoint = new MapPointProgress
                    {
                        LevelIndex = ++prevLevelIndex,
                        LevelNumber = pointLevelNumber++,
                        LevelVisibleNumber = prevLevelIndex + DorbeRo.Constants.CommonConstants.CURRENT_LEVEL_TO_VISIBLE_LEVEL
                    };
                    // Passed points take the legacy statistics; others stay Closed with default
                    // statistics.
                    if (completedLevel != null)
                    {
                        newPoint.State = MapPointStates.Passed;
                        newPoint.Attempts = completedLevel.attempts;
                        newPoint.FirstCompletionAttempts = completedLevel.firstCompletionAttemps;
                        newPoint.Moves = completedLevel.moves;
                        newPoint.Score = completedLevel.score;
                        newPoint.StarsCount = completedLevel.stars;
                    }
                    else
                    {
                        newPoint.State = MapPointStates.Closed;
                    }
                    
                    lastEp.AddPoint(newPoint);

                    var infoPointMeta = episodeMeta.InfoPoints.Find(ip => ip.OpenLevelNumber == newPoint.LevelNumber);
                    if (infoPointMeta != null)
                    {
                        var newInfoPoint = new MapInfoPointProgress
                        {
                            Id = infoPointMeta.Id,
                            NextFactIndex = 1,
                            State = passed ? MapInfoPointStates.Passed : MapInfoPointStates.Closed,
                            OpenLevelIndex = newPoint.LevelIndex,
                            VisibleOpenLevelNumber = newPoint.LevelVisibleNumber
                        };

                        lastEp.AddInfoPoint(newInfoPoint);
                    }
                }
                
                
                _episodes.Add(lastEp);
            }

            // Cleared before refilling because the whole episode list was replaced and old ids may
            // now be opened.
            _nextEpisodesIds.Clear();
            CheckNewEpisodesAvailability();
            // When the dictionary is empty lastEp is still null and no point is opened.
            MarkLastLevelProgressAsPlayerCurrent(lastEp);
            
            // Subscribers to OnChange are told once, after the episodes, next ids and current
            // point are all in place.
            RaiseOnChanged();
        }

        /// <summary>
        /// Each DTO is one passed level: EpisodeID is matched against meta OpenOrder and also used
        /// as OpenIndex, and LevelNumber is taken as the global LevelIndex.
        /// </summary>
        public void ConvertAndApplyServerProgress(List<CompletedLevelDTO> completed)
        {
            
            var newEpisodesProgress = new List<MapEpisodeProgress>();
            var newEpisodeOpenIndex = 1;
            // Overwritten from each entry before use, so this starting value is never read.
            var prevLevelIndex = 0;
            var pointLevelNumber = 1;
                
            var episodesMeta = _mapMetaManager.EpisodesMeta;
            MapEpisodeProgress prevEpProgress = null;
            foreach (var oldLevelProgress in completed)
            {
                DebugLogger.D(oldLevelProgress.ToString());
                // создание прогресса эпизода
                var episodeMeta = episodesMeta.Single(e => e.OpenOrder == oldLevelProgress.EpisodeID);
                // Entries are grouped into episodes by id; when an episode is first seen the
                // per-episode counter restarts at 1.
                var newEpProgress = newEpisodesProgress.Find(e => e.Id == episodeMeta.Id);
                if (newEpProgress == null)
                {
                    newEpProgress = new MapEpisodeProgress
                    {
                        Id = episodeMeta.Id,
                        OpenIndex = oldLevelProgress.EpisodeID
                    };
                    newEpisodesProgress.Add(newEpProgress);
                    pointLevelNumber = 1;
                }

                // After the loop this is the episode of the last entry in the list, not the one
                // with the highest OpenIndex.
                prevEpProgress = newEpProgress;

                // установка прогресса точки
                prevLevelIndex = oldLevelProgress.LevelNumber; // старые данные могли быть неповторяющиеся
                var newPoint = new MapPointProgress
                {
                    State = MapPointStates.Passed,
                    LevelIndex = prevLevelIndex,
                    LevelNumber = pointLevelNumber++,
                    LevelVisibleNumber = prevLevelIndex + DorbeRo.Constants.CommonConstants.CURRENT_LEVEL_TO_VISIBLE_LEVEL,
                    Attempts = oldLevelProgress.Attempts,
                    FirstCompletionAttempts = oldLevelProgress.FirstCompletionAttempts,
                    Score = oldLevelProgress.BestScore,
                    StarsCount = oldLevelProgress.StarsCount
                };

                newEpProgress.AddPoint(newPoint);

                var infoPointMeta = episodeMeta.InfoPoints.Find(ip => ip.OpenLevelNumber == newPoint.LevelNumber);
                if (infoPointMeta != null)
                {
                    var newInfoPoint = new MapInfoPointProgress
                    {
                        Id = infoPointMeta.Id,
                        NextFactIndex = 1,
                        State = MapInfoPointStates.Passed,
                        OpenLevelIndex = newPoint.LevelIndex,
                        VisibleOpenLevelNumber = newPoint.LevelVisibleNumber
                    };

                    newEpProgress.AddInfoPoint(newInfoPoint);
                }
            }

            // Runs after every entry is grouped so the gaps between reported levels are known.
            FillMissingPointsProgress(episodesMeta, newEpisodesProgress);
            
            // Stored progress is replaced only after the build succeeds; if Single throws above,
            // the previous episodes stay as they were.
            _episodes.Clear();
            _episodes.AddRange(newEpisodesProgress);

            _nextEpisodesIds.Clear();
            CheckNewEpisodesAvailability();
            MarkLastLevelProgressAsPlayerCurrent(prevEpProgress);
            
            RaiseOnChanged();
        }

        /// <summary>
        /// Produces one DTO per Passed point, writing LevelIndex back as LevelNumber and the meta
        /// OpenOrder as EpisodeID, which is the shape ConvertAndApplyServerProgress reads.
        /// </summary>
        public List<CompletedLevelDTO> GenerateServerSaveDTO()
        {
            var res = new List<CompletedLevelDTO>();
            var episodesMeta = _mapMetaManager.EpisodesMeta;
            foreach (var episodeProgress in _episodes)
            {
                var episodeMeta = episodesMeta.Find(e => e.Id == episodeProgress.Id);
                foreach (MapPointProgress pointProgress in episodeProgress.Points.Where(p => p.State == MapPointStates.Passed))
                {
                    var passedPointRes = new CompletedLevelDTO
                    {
                        LevelNumber = pointProgress.LevelIndex,
                        BestScore = pointProgress.Score,
                        StarsCount = pointProgress.StarsCount,
                        EpisodeID = episodeMeta.OpenOrder,
                        Attempts = pointProgress.Attempts,
                        FirstCompletionAttempts = pointProgress.FirstCompletionAttempts
                    };
                    res.Add(passedPointRes);   
                }
            }
            return res;
        }

        /// <summary>
        /// Walks episodes in list order with one running index from 0, so each episode is expected
        /// to cover exactly as many global indices as its meta has points; the list must already be
        /// in that order.
        /// </summary>
        private void FillMissingPointsProgress(List<MapEpisodeMeta> episodesMeta
            , List<MapEpisodeProgress> episodesProgress)
        {
            var levelIndex = 0;
            foreach (var episodeProgress in episodesProgress)
            {
                var episodeMeta = episodesMeta.Find(e => e.Id == episodeProgress.Id);
                var points = episodeMeta.Points;
                for (var j = 0; j < points.Count; j++)
                {
                    var levelMetaData = points[j];
                    var pointProgress = episodeProgress.FindPoint(p =>
                        p.LevelIndex == levelIndex);
                    // A missing point counts as Passed when the next index exists in the same
                    // episode. Example: a three-point episode holding indices 0 and 2 gets index 1
                    // as Passed, while holding only 0 leaves 1 and 2 Closed.
                    if (pointProgress == null)
                    {
                        pointProgress = new MapPointProgress
                        {
                            State = episodeProgress.IsPointExists(p => p.LevelIndex == levelIndex + 1)
                                ? MapPointStates.Passed
                                : MapPointStates.Closed,
                            LevelIndex = levelIndex,
                            LevelNumber = levelMetaData.LevelNumber,
                            LevelVisibleNumber = levelIndex + DorbeRo.Constants.CommonConstants.CURRENT_LEVEL_TO_VISIBLE_LEVEL
                        };
                        episodeProgress.AddPoint(pointProgress);
                    }

                    // Incremented before the info point lookup, which uses the point's own
                    // LevelNumber and LevelIndex rather than the counter.
                    levelIndex++;
                    var infoPointMeta = episodeMeta.InfoPoints.Find(ip => ip.OpenLevelNumber == pointProgress.LevelNumber);
                    if (infoPointMeta != null)
                    {
                        // Info points already created from server entries are kept and not
                        // duplicated.
                        var sameProgress = episodeProgress.InfoPoints.Find(ip => ip.Id == infoPointMeta.Id);
                        if (sameProgress == null)
                        {
                            var newInfoPoint = new MapInfoPointProgress
                            {
                                Id = infoPointMeta.Id,
                                NextFactIndex = 1,
                                State = MapInfoPointStates.Closed,
                                OpenLevelIndex = pointProgress.LevelIndex,
                                VisibleOpenLevelNumber = pointProgress.LevelVisibleNumber
                            };
                            episodeProgress.AddInfoPoint(newInfoPoint);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Opens the first Closed point in stored order, the level the player continues from; if
        /// the episode is null or has no Closed point, nothing changes.
        /// </summary>
        private void MarkLastLevelProgressAsPlayerCurrent(MapEpisodeProgress episodeProgress)
        {
            if (episodeProgress != null)
            {
                var lastClosed = episodeProgress.FindFirstPoint(p => p.State == MapPointStates.Closed);
                if (lastClosed != null)
                {
                    lastClosed.State = MapPointStates.Opened;
                    episodeProgress.ReportPoint(lastClosed);
                }
            }
        }
         
        /// <summary>
        /// Each validator logs the operation name with the failure and returns false, and callers
        /// then return null or skip the update.
        /// </summary>
        private bool ValidateEpisodesCount(string operationPrefix)
        {
            if (_episodes.Count == 0)
            {
                DebugLogger.Log(operationPrefix + " error! Episodes count is zero");
                return false;
            }
            return true;
        }
        
        private bool ValidateEpisodeIsNull(MapEpisodeProgress ep, string operationPrefix)
        {
            if (ep == null)
            {
                DebugLogger.Log(operationPrefix + " error! Episode is null");
                return false;
            }
            return true;
        }
        
        private bool ValidatePointsCount(List<MapPointProgress> points, string operationPrefix)
        {
            if (points.Count == 0)
            {
                DebugLogger.Log(operationPrefix + " error! Points count is zero");
                return false;
            }
            return true;
        }
        
        private bool ValidatePointIsNull(MapPointProgress p, string operationPrefix)
        {
            if (p == null)
            {
                DebugLogger.Log(operationPrefix + " error! Point is null");
                return false;
            }
            return true;
        }
        
        private bool ValidateInfoPointIsNull(MapInfoPointProgress ip, string operationPrefix)
        {
            if (ip == null)
            {
                DebugLogger.Log(operationPrefix + " error! Info Point is null");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Episodes comes from the property, so a new list is stored, but NextEpisodesIds is the
        /// live field and the DTO shares it with this manager.
        /// </summary>
        public object GetSaveDTO()
        {
            return new MapProgressSaveDTO
            {
                Episodes = Episodes
                , NextEpisodesIds = _nextEpisodesIds
            };
        }

        /// <summary>
        /// Clears both lists without raising OnChange.
        /// </summary>
        public void Reset()
        {
            _episodes.Clear();
            _nextEpisodesIds.Clear();
        }

        /// <summary>
        /// A null save or one of another type falls back to Reset; a valid one is applied as
        /// stored, with no refill of next ids and no OnChange.
        /// </summary>
        public void ApplySaveDTO(object save)
        {
            var dto = save as MapProgressSaveDTO;
            if (dto != null)
            {
                _episodes.Clear();
                // The DTO's own episode objects become the stored progress.
                _episodes.AddRange(dto.Episodes);
                _nextEpisodesIds.Clear();
                _nextEpisodesIds.AddRange(dto.NextEpisodesIds);
            }
            else
            {
                Reset();
            }
        }

        public void RaiseOnChanged()
        {
            OnChange?.Invoke();
        }

        /// <summary>
        /// Unlike GetPoint, returns the stored episode itself, or null when no episode holds that
        /// level index.
        /// </summary>
        public MapEpisodeProgress GetEpisodeByLevelIndex(int levelIndex)
        {
            return _episodes.Find(e => e.IsPointExists(p => p.LevelIndex == levelIndex));
        }

        public override string ToString()
        {
            // One line per episode, using each episode's own ToString.
            var str = new StringBuilder();

            foreach (var ep in _episodes)
            {
                str.Append(ep);
                str.AppendLine();
            }

            return str.ToString();
        }
    }

    /// <summary>
    /// Serialised by Newtonsoft.Json under the keys "e" and "nei"; renaming them stops existing
    /// saves from mapping onto these properties.
    /// </summary>
    [Serializable]
    public class MapProgressSaveDTO : ManagerSaveDTOBase
    {
        [JsonProperty("e")]
        public List<MapEpisodeProgress> Episodes { get; set; }
        
        [JsonProperty("nei")]
        public List<string> NextEpisodesIds { get; set; }

        public override string ToString()
        {
            var str = new StringBuilder();
            str.AppendLine($" - Map Progress Save - ");

            str.AppendLine(" Episodes ");
            foreach (var ep in Episodes) str.AppendLine(ep.ToString());
            str.AppendLine();

            str.AppendLine("next episodes ids");
            str.AppendLine();
            // Ids are written on one line, each followed by ", ", including the last.
            foreach (var id in NextEpisodesIds) str.Append(id + ", ");
            str.AppendLine();

            return str.ToString();
        }
    }
}
