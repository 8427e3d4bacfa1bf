/*
 * Gathers per-attempt statistics for match-2 levels and sends level start and completion
 * analytics. SendLevelStartedAnalytics sends the start event, clears the counters, captures moves,
 * goals, file data and start time, and then refreshes LevelEndTime on every one-second timer tick.
 * Boosts and spent gold accumulate during play, and ReportLevel stamps the end time and sends the
 * completion events. The DTO methods save and restore these counters together with the attempt
 * record.
 */
using System;
using System.Collections.Generic;
using DefaultNamespace;
using Injection;
using DorbeRo.DTO.Analytics;
using DorbeRo.Enums;
using Match2;
using BackOfficeSDK;
using Traveling.HillClimb;
using Managers;
using UnityEngine;

namespace DorbeRo.Managers
{
    using global::Match2.Data;

    public class Match2AnalyticsManager : IMatch2AnalyticsManager, ISavableManager
    {
        [Inject] private ITimer _timer;
        [Inject] private IMatch2Bridge _match2Bridge;
        [Inject] private IInventoryManager _inventoryManager;
        [Inject] private IAnalyticManager _analyticManager;
        [Inject] private IHillClimbManager _hillClimbManager;
        [Inject] private ILastLevelResultManager _lastLevelResultManager;

        /// <summary>
        /// Running gold total kept as a double so fractions add up before rounding: spending 0.4
        /// twice stores 0.8, reported as 1. Only Reset clears it.
        /// </summary>
        private double _goldValue;
        /// <summary>
        /// Survives Reset; only ResetLevelAttempts and ApplySaveDTO replace it, so its boost
        /// counters carry over between level starts.
        /// </summary>
        private LevelAttemptInfo _levelAttemptInfoMediator = new LevelAttemptInfo();
        
        public event Action OnChange;

        public int LevelAbilitiesCollected { get; set; }
        public int UsedStep5 { get; set; }
        public int UsedMoves { get; set; }
        public int StartMoves { get; set; }
        public bool WasTutorialOnLevel { get; set; }
        public int MovesLeft { get; set; }
        /// <summary>
        /// Null until Reset or ApplySaveDTO runs, so boosts must not be recorded before a level
        /// start or an applied save.
        /// </summary>
        public Dictionary<GeneralItemId, int> AbilitiesUsed { get; private set; }
        public int NoMoreLivesShowForLevelSequence { get; set; }
        public int Closeness { get; set; }
        public int LevelStartTime { get; set; }
        public int LevelEndTime { get; set; }
        public bool IsAnimationSkipped { get; set; }
        public int SelectedVisibleLevel { get; set; }
        public FileChangeData FileChangeData { get; set; }

        public LevelAttemptInfo LevelAttemptInfoMediator
        {
            get { return _levelAttemptInfoMediator; }
            private set { _levelAttemptInfoMediator = value; }
        }

        public void InitMatch2()
        {
        }

        public void ReportLevel()
        {
            // The tick tracking started at level start keeps running; only StopTrackLevelEndTime
            // ends it.
            ReportLevelEndTime();

            // A hill-climb game sends only its own level end; otherwise the one-based level
            // completion and a normal level end go out. Both paths then count an attempt.
            if (_hillClimbManager.IsHillClimbGame)
            {
                _analyticManager.HCLevelEnd(LevelEndResult.Complete);
            }
            else
            {
                _analyticManager.LevelCompleted(_lastLevelResultManager.LevelFromOne);
                _analyticManager.LevelEnd(LevelEndResult.Complete);
            }

            _analyticManager.LevelAttempt();
        }

        public void StartTrackLevelEndTime()
        {
            // Each call adds another subscription, so starting twice without stopping needs two
            // stops to end the updates.
            _timer.ONE_SECOND_TICK += UpdateLevelEndTime;
        }

        private void UpdateLevelEndTime()
        {
            // Truncated to whole seconds since startup, e.g. 125.8 becomes 125, matching how
            // LevelStartTime is stored.
            LevelEndTime = (int) Time.realtimeSinceStartup;
        }

        public void StopTrackLevelEndTime()
        {
            _timer.ONE_SECOND_TICK -= UpdateLevelEndTime;
        }

        public void ReportLevelEndTime()
        {
            LevelEndTime = (int) Time.realtimeSinceStartup;
        }

        public void AddUsedPowerUps(GeneralItemId id)
        {
            AddToAbilitiesUsed(id);
            LevelAttemptInfoMediator.BoostsBeforeLvl++;
        }

        public void AddUsedBooster(GeneralItemId id)
        {
            // Boosters made infinite by a tutorial are left out of both AbilitiesUsed and
            // BoostsOnLvl.
            if(_inventoryManager.InfinityByTutorial(id))
                return;
				
            AddToAbilitiesUsed(id);
            LevelAttemptInfoMediator.BoostsOnLvl++;
        }

        private void AddToAbilitiesUsed(GeneralItemId id)
        {
            // An item's first use stores 1; later uses add to it.
            if (AbilitiesUsed.ContainsKey(id)) 
                AbilitiesUsed[id]++;
            else
                AbilitiesUsed.Add(id, 1);
        }

        public void SendLevelStartedAnalytics()
        {
            if (_hillClimbManager.IsHillClimbGame)
            {
                _analyticManager.HCLevelStart();
            }
            else
            {
                _analyticManager.LevelReached();
            }

            // Must run before the captures below, because it zeroes MovesLeft, StartMoves and
            // LevelStartTime, which are set right after.
            Reset();

            SelectedVisibleLevel = _match2Bridge.Match2SelectedIndex + Constants.CommonConstants.CURRENT_LEVEL_TO_VISIBLE_LEVEL;
            MovesLeft = Match2Events.CountMove;
            StartMoves = Match2Events.MaxCountMove;
            var goals = Match2Events.LevelGoal;
            // Copies up to four goal targets. Missing goals become 0 and any beyond the fourth are
            // ignored, so a two-goal level leaves Goal3 and Goal4 at 0.
            LevelAttemptInfoMediator.Goal1 = goals.Count > 0 ? goals[0].TargetGoal : 0;
            LevelAttemptInfoMediator.Goal2 = goals.Count > 1 ? goals[1].TargetGoal : 0;
            LevelAttemptInfoMediator.Goal3 = goals.Count > 2 ? goals[2].TargetGoal : 0;
            LevelAttemptInfoMediator.Goal4 = goals.Count > 3 ? goals[3].TargetGoal : 0;
            FileChangeData = Match2Events.LevelConfigService.LevelOptions().FileChangeData;
            LevelStartTime = (int) Time.realtimeSinceStartup;
            StartTrackLevelEndTime();
        }

        public void AddSpentGold(double value)
        {
            _goldValue += value;
            // Mathf.RoundToInt sends a half to the even integer: a total of 2.5 is stored as 2.
            _levelAttemptInfoMediator.GoldValue = Mathf.RoundToInt((float) _goldValue);
        }

        public void ResetLevelAttempts()
        {
            // _goldValue is not cleared here, so the next AddSpentGold writes the running total
            // since the last Reset into the new record.
            LevelAttemptInfoMediator = new LevelAttemptInfo()
            {
                AddSteps = 0,
                BoostsBeforeLvl = 0,
                BoostsOnLvl = 0,
                NewDepositor = false,
                Gross = 0,
                GoldValue = 0,
                CoinsSpent = 0,
                LevelVer = 1,
                LevelVerDate = new DateTime(2018, 7, 31),
                TilesRec1 = 0,
                TilesRec2 = 0,
                TilesRec3 = 0,
                TilesRec4 = 0,
                Goal1 = 0,
                Goal2 = 0,
                Goal3 = 0,
                Goal4 = 0
            };
        }

        /// <summary>
        /// Leaves SelectedVisibleLevel, FileChangeData and the attempt record untouched.
        /// </summary>
        public void Reset()
        {
            _goldValue = 0;
            UsedStep5 = 0;
            UsedMoves = 0;
            StartMoves = 0;
            MovesLeft = 0;
            NoMoreLivesShowForLevelSequence = 0;
            Closeness = 0;
            WasTutorialOnLevel = false;
            LevelStartTime = 0;
            LevelEndTime = 0;
            IsAnimationSkipped = false;
            LevelAbilitiesCollected = 0;
            AbilitiesUsed = new Dictionary<GeneralItemId, int>();
        }

        public object GetSaveDTO()
        {
            // AbilitiesUsed and the attempt record go into the DTO by reference, so later play
            // changes the saved object too, until Reset or ResetLevelAttempts replaces them.
            return new Match2AnalyticsDTO
            {
                LevelStartTime = LevelStartTime,
                LevelEndTime = LevelEndTime,
                StartMoves = StartMoves,
                MovesLeft = MovesLeft,
                UsedMoves = UsedMoves,
                UsedStep5 = UsedStep5,
                Closeness = Closeness,
                SelectedVisibleLevel = SelectedVisibleLevel,
                NoMoreLivesShowForLevelSequence = NoMoreLivesShowForLevelSequence,
                IsAnimationSkipped = IsAnimationSkipped,
                WasTutorialOnLevel = WasTutorialOnLevel,
                AbilitiesUsed = AbilitiesUsed,
                LevelAttemptInfoMediator = LevelAttemptInfoMediator,
                FileChangeData = FileChangeData,
                LevelAbilitiesCollected = LevelAbilitiesCollected
            };
        }

        public void ApplySaveDTO(object save)
        {
            var dto = save as Match2AnalyticsDTO;
            if (dto != null)
            {
                LevelStartTime = dto.LevelStartTime;
                LevelEndTime = dto.LevelEndTime;
                StartMoves = dto.StartMoves;
                MovesLeft = dto.MovesLeft;
                UsedMoves = dto.UsedMoves;
                UsedStep5 = dto.UsedStep5;
                Closeness = dto.Closeness;
                SelectedVisibleLevel = dto.SelectedVisibleLevel;
                NoMoreLivesShowForLevelSequence = dto.NoMoreLivesShowForLevelSequence;
                IsAnimationSkipped = dto.IsAnimationSkipped;
                WasTutorialOnLevel = dto.WasTutorialOnLevel;
                AbilitiesUsed = dto.AbilitiesUsed;
                LevelAttemptInfoMediator = dto.LevelAttemptInfoMediator;
                FileChangeData = dto.FileChangeData;
                LevelAbilitiesCollected = dto.LevelAbilitiesCollected;
            }
            else
            {
                // A missing or foreign save only clears the counters; the attempt record, visible
                // level and file data keep their current values.
                Reset();
            }
        }
    }
}
