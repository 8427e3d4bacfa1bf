/*
 * Level analytics state and reporting, persisted through ISavableManager. It holds counters for
 * moves, abilities, times and visible level, flags for tutorial and skipped animation, and
 * per-item usage counts. Methods track level end time, reset attempts, report a level, and record
 * used power-ups, boosters and spent gold.
 */
using System.Collections.Generic;
using DorbeRo.Enums;
using DorbeRo.Managers;

namespace DefaultNamespace
{
    public interface IMatch2AnalyticsManager : ISavableManager
    {
        int LevelAbilitiesCollected { get; set; }
        int UsedStep5 { get; set; }
        int UsedMoves { get; set; }
        int StartMoves { get; set; }
        bool WasTutorialOnLevel { get; set; }
        int MovesLeft { get; set; }
        /// <summary>
        /// Has only a getter, so callers change counts inside the dictionary and do not replace it.
        /// </summary>
        Dictionary<GeneralItemId, int> AbilitiesUsed { get; }
        int NoMoreLivesShowForLevelSequence { get; set; }
        int Closeness { get; set; }
        int LevelStartTime { get; set; }
        int LevelEndTime { get; set; }
        int SelectedVisibleLevel { get; set; }
        bool IsAnimationSkipped { get; set; }
        Match2.Data.FileChangeData FileChangeData { get; set; }
        BackOfficeSDK.LevelAttemptInfo LevelAttemptInfoMediator { get; }
        /// <summary>
        /// Start and Stop bracket the tracking of the level end time; ReportLevelEndTime is a
        /// separate call.
        /// </summary>
        void StartTrackLevelEndTime();
        void StopTrackLevelEndTime();
        void ResetLevelAttempts();
        void ReportLevelEndTime();
        void InitMatch2();
        void ReportLevel();
        void AddUsedPowerUps(GeneralItemId id);
        void AddUsedBooster(GeneralItemId id);
        void SendLevelStartedAnalytics();
        /// <summary>
        /// Gold is passed as a double, unlike the int counters above.
        /// </summary>
        void AddSpentGold(double value);
    }
}
