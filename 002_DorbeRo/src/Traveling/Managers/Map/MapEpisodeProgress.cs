/*
 * Holds one map episode's saved progress: its id, an open index, and lists of level points and
 * info points, each serialized to JSON under short keys. Level points are copied when added, when
 * read through the list getter and when found, so existing points change only through ReportPoint,
 * which matches by level index. Info points are copied when added and updated by id through
 * ReportInfoPoint, but their Find method hands out the stored instance. ToString dumps the episode
 * and each entry for logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace Traveling.Managers.Map
{
    [Serializable]
    public class MapEpisodeProgress
    {
        /// <summary>
        /// These private fields still serialize because each carries a JsonProperty attribute. The
        /// short names are the JSON keys, so renaming one changes the stored format.
        /// </summary>
        [JsonProperty("id")]
        private string _id;

        [JsonProperty("oi")]
        private int _openIndex;

        [JsonProperty("p")]
        private List<MapPointProgress> _points = new List<MapPointProgress>();

        [JsonProperty("ip")]
        private List<MapInfoPointProgress> _infoPoints = new List<MapInfoPointProgress>();

        public MapEpisodeProgress()
        {
        }

        /// <summary>
        /// Goes through the Points and InfoPoints getters, which build new copies, so the new
        /// episode shares no entry objects with other.
        /// </summary>
        public MapEpisodeProgress(MapEpisodeProgress other)
        {
            _id = other._id;
            _openIndex = other._openIndex;
            _points = other.Points;
            _infoPoints = other.InfoPoints;
        }

        #region Getters & Setters

        public int OpenIndex
        {
            get { return _openIndex; }
            set { _openIndex = value; }
        }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Each read builds a fresh list of copies, so edits to the result never reach the episode,
        /// and every call allocates.
        /// </summary>
        public List<MapPointProgress> Points
        {
            get { return _points.Select(p => new MapPointProgress(p)).ToList(); }
        }

        public List<MapInfoPointProgress> InfoPoints
        {
            get { return _infoPoints.Select(ip => new MapInfoPointProgress(ip)).ToList(); }
        }

        #endregion

        #region Common

        /// <summary>
        /// Reads the first point, so the episode must hold at least one point. Open means that
        /// point is in any state other than Closed.
        /// </summary>
        public bool IsOpen { get { return _points[0].State != MapPointStates.Closed; } }

        #endregion

        #region Map Points

        public void AddPoint(MapPointProgress pointProgress)
        {
            // Stores a copy, so the caller's object can change afterwards without affecting the
            // episode.
            var progressCopy = new MapPointProgress(pointProgress);
            _points.Add(progressCopy);
        }

        public void ReportPoint(MapPointProgress newPointProgress)
        {
            // A point with the same LevelIndex must already exist, or Find returns null and the
            // next line throws a NullReferenceException.
            var oldPointProgress = _points.Find(p => p.LevelIndex == newPointProgress.LevelIndex);
            // Only the six result fields are overwritten; LevelNumber, LevelVisibleNumber and
            // LevelIndex of the stored point stay as they were.
            oldPointProgress.State = newPointProgress.State;
            oldPointProgress.Score = newPointProgress.Score;
            oldPointProgress.StarsCount = newPointProgress.StarsCount;
            oldPointProgress.Moves = newPointProgress.Moves;
            oldPointProgress.Attempts = newPointProgress.Attempts;
            oldPointProgress.FirstCompletionAttempts = newPointProgress.FirstCompletionAttempts;
        }

        public MapPointProgress FindPoint(Predicate<MapPointProgress> predicate)
        {
            var point = _points.Find(predicate);
            // Hands back a copy, or null when nothing matches.
            return point != null ? new MapPointProgress(point) : null;
        }

        public MapPointProgress FindLastPoint(Func<MapPointProgress, bool> predicate)
        {
            // Returns a copy of the last match in list order.
            var point = _points.LastOrDefault(predicate);
            return point != null ? new MapPointProgress(point) : null;
        }

        public bool IsPointExists(Func<MapPointProgress, bool> predicate)
        {
            return _points.Any(predicate);
        }

        #endregion

        #region Map Info Points

        public void AddInfoPoint(MapInfoPointProgress infoPointProgress)
        {
            var progressCopy = new MapInfoPointProgress(infoPointProgress);
            _infoPoints.Add(progressCopy);
        }

        public void ReportInfoPoint(MapInfoPointProgress infoPointProgress)
        {
            // Matches by Id, so an info point with that Id must already exist. State,
            // NextFactIndex, OpenLevelIndex and VisibleOpenLevelNumber are overwritten; Id stays.
            var oldInfoPointProgress = _infoPoints.Find(i => i.Id == infoPointProgress.Id);
            oldInfoPointProgress.State = infoPointProgress.State;
            oldInfoPointProgress.NextFactIndex = infoPointProgress.NextFactIndex;
            oldInfoPointProgress.OpenLevelIndex = infoPointProgress.OpenLevelIndex;
            oldInfoPointProgress.VisibleOpenLevelNumber = infoPointProgress.VisibleOpenLevelNumber;
        }

        public MapInfoPointProgress FindInfoPoint(Predicate<MapInfoPointProgress> predicate)
        {
            // Unlike the point finders, this returns the stored instance itself, so changes made
            // by the caller change this episode directly.
            return _infoPoints.Find(predicate);
        }

        public bool IsInfoPointExists(Func<MapInfoPointProgress, bool> predicate)
        {
            return _infoPoints.Any(predicate);
        }

        public MapPointProgress FindFirstPoint(Func<MapPointProgress, bool> func)
        {
            // Returns a copy of the first match in list order, or null.
            var point = _points.FirstOrDefault(func);
            return point != null
                ? new MapPointProgress(point)
                : null;
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            // Writes the header, then every point, then every info point, with each block set
            // between separator lines.
            var sb = new StringBuilder();

            sb.AppendLine("+-----------------EPISODE---------------------+");
            sb.AppendLine($"id : {_id} openIndex {_openIndex}");

            sb.AppendLine("|---------------------------------------------|");

            foreach (var point in _points)
            {
                sb.Append(point.ToString());
                sb.AppendLine();
            }

            sb.AppendLine("|---------------------------------------------|");

            foreach (var infoPoint in _infoPoints)
            {
                sb.Append(infoPoint.ToString());
                sb.AppendLine();
            }
            sb.AppendLine("+---------------------------------------------+");
            
            return sb.ToString();
        }

        #endregion
    }


    [Serializable]
    public class MapInfoPointProgress
    {
        public MapInfoPointProgress()
        {
        }

        public MapInfoPointProgress(MapInfoPointProgress other)
        {
            Id = other.Id;
            State = other.State;
            NextFactIndex = other.NextFactIndex;
            OpenLevelIndex = other.OpenLevelIndex;
            VisibleOpenLevelNumber = other.VisibleOpenLevelNumber;
        }

        #region Getters & Setters

        /// <summary>
        /// Short JSON keys. Here "s" is the info point state, not the score that MapPointProgress
        /// stores under "s".
        /// </summary>
        [JsonProperty("i")] 
        public string Id { get; set; }

        [JsonProperty("s")] 
        public MapInfoPointStates State { get; set; }

        [JsonProperty("nfi")] 
        public int NextFactIndex { get; set; }

        [JsonProperty("oli")] 
        public int OpenLevelIndex { get; set; }

        [JsonProperty("voln")] 
        public int VisibleOpenLevelNumber { get; set; }

        #endregion

        #region Overrides

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine(" -- INFO POINT -- ");
            sb.AppendLine($"Id {Id}");
            sb.AppendLine($"State {State}");
            sb.AppendLine($"NextFactIndex {NextFactIndex}, OpenLevelIndex {OpenLevelIndex}, VisibleOpenLevelNumber {VisibleOpenLevelNumber}");

            return sb.ToString();
        }

        #endregion
    }

    [Serializable]
    public class MapPointProgress
    {
        /// <summary>
        /// A new point defaults to Closed, with level number and visible number 1, level index 0
        /// and all results zero.
        /// </summary>
        public MapPointProgress()
            : this(MapPointStates.Closed, 1, 1, 0, 0, 0, 0, 0, 0)
        {
        }

        public MapPointProgress(MapPointStates state, int levelNumber, int levelVisibleNumber, int levelIndex,
            int score, int starsCount, int moves, int attempts, int firstCompletionAttempts)
        {
            State = state;
            LevelNumber = levelNumber;
            LevelVisibleNumber = levelVisibleNumber;
            LevelIndex = levelIndex;
            Score = score;
            StarsCount = starsCount;
            Moves = moves;
            Attempts = attempts;
            FirstCompletionAttempts = firstCompletionAttempts;
        }

        /// <summary>
        /// Copy constructor that passes every one of the nine values through the full constructor.
        /// </summary>
        public MapPointProgress(MapPointProgress other) :
            this(other.State, other.LevelNumber, other.LevelVisibleNumber, other.LevelIndex, other.Score,
                other.StarsCount, other.Moves, other.Attempts, other.FirstCompletionAttempts)
        {
        }

        #region Getters & Setters

        /// <summary>
        /// Each property is serialized under the short key above, so renaming a key changes the
        /// saved JSON.
        /// </summary>
        [JsonProperty("st")]
        public MapPointStates State { get; set; }

        [JsonProperty("ln")]
        public int LevelNumber { get; set; }

        [JsonProperty("lvn")]
        public int LevelVisibleNumber { get; set; }

        [JsonProperty("li")]
        public int LevelIndex { get; set; }
        
        [JsonProperty("s")]
        public int Score { get; set; }

        [JsonProperty("sc")]
        public int StarsCount { get; set; }

        [JsonProperty("m")]
        public int Moves { get; set; }

        [JsonProperty("a")]
        public int Attempts { get; set; }

        [JsonProperty("fca")]
        public int FirstCompletionAttempts { get; set; }

        #endregion

        #region Overrides

        /// <summary>
        /// Prints level numbers, state and attempt counts; Score and StarsCount are left out of the
        /// text.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine(" -- POINT -- ");
            sb.AppendLine(string.Format("Level | number {0}, visibleNumber {1}, index {2}", LevelNumber,
                LevelVisibleNumber, LevelIndex));
            sb.AppendLine($"State {State}");
            sb.AppendLine($"Attempts {Attempts}, FirstCompletionAttempts {FirstCompletionAttempts}, Moves {Moves}");

            return sb.ToString();
        }

        #endregion
    }
}
