/*
 * Records the outcome of the latest level attempt and turns it into star and score bookkeeping
 * that can round-trip through a save DTO. Report is the entry point after a level ends: it reads
 * the move count, score and star thresholds from Match2Events and keeps the best stars and score.
 * GetSaveDTO and ApplySaveDTO copy the same fields to and from LastLevelResultSaveDTO, with Reset
 * as the fallback for an unusable save. OnChange listeners run only when RaiseOnChanged is called,
 * which none of these methods do.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Injection;
using Match2;
using Match2.Bridge;
using UnityEngine;
using DorbeRo.Enums;

namespace DorbeRo.Managers
{
    public class LastLevelResultManager : ILastLevelResultManager, ISavableManager
    {
        /// <summary>
        /// Upper bound on stars per level; a cheat completion grants this many, and StarsToAdd is
        /// clamped to it.
        /// </summary>
        private const int MaxStarsCount = 3;

        [Inject] private IMatch2Bridge _match2Bridge;

        private readonly OneListener _changeListener = new OneListener();

        /// <summary>
        /// Subscriptions are stored in _changeListener rather than in a delegate field, and they
        /// fire only through RaiseOnChanged.
        /// </summary>
        public event Action OnChange
        {
            add => _changeListener.Add(value);
            remove => _changeListener.Remove(value);
        }

        public bool IsLastGameHillclimb { get; set; }

        public bool GameWasAbandoned { get; set; }

        public bool IsHavePendingVictory { get; set; }

        public int Moves { get; set; }

        public int Score { get; set; }

        /// <summary>
        /// stars to add to player total count
        /// </summary>
        public int StarsToAdd { get; set; }

        /// <summary>
        /// stars achieved in the current level attempt
        /// </summary>
        public int StarsInThisTry { get; set; }
        
        /// <summary>
        /// total player stars on level
        /// </summary>
        public int Stars { get; set; }

        public bool IsLevelComplete { get; set; }

        public int EpNum { get; set; }
        
        public int Level { get; set; }
        
        /// <summary>
        /// One-based level number for display: Level offset by a shared constant.
        /// </summary>
        public int LevelFromOne => Level + Constants.CommonConstants.CURRENT_LEVEL_TO_VISIBLE_LEVEL;

        public int Layer { get; set; }

        public int SelectedLevel { get; set; }

        public string SelectedEpisodeName { get; set; }

        public string ABLevelType { get; set; }

        public int Attempts { get; set; }

        public int FirstCompletionAttempts { get; set; }

        /// <summary>
        /// Both flags come from the same comparison, so any result other than Complete clears a
        /// pending victory left by an earlier call.
        /// </summary>
        public void Report(LevelEndResult result, bool isCheat)
        {
            IsHavePendingVictory = result == LevelEndResult.Complete;
            IsLevelComplete = result == LevelEndResult.Complete;

            Moves = Match2Events.MaxCountMove;
            if (result == LevelEndResult.Complete)
            {
                // Example: stored Stars is 1 and this try earns 3, so StarsToAdd = clamp(3-1, 0,
                // 3) = 2 and Stars becomes 3; a later 2-star try gives clamp(-1) = 0 and Stars
                // stays 3.
                var starsPoints = !isCheat ? CalculateStarsFromScore() : MaxStarsCount;

                StarsInThisTry = starsPoints;
                StarsToAdd = Mathf.Clamp(starsPoints - Stars, 0, MaxStarsCount);
                Stars = Mathf.Max(starsPoints, Stars);
                
                // Score keeps the highest Match2Events.CountStars seen, which is the same value
                // the star thresholds are tested against.
                Score = Mathf.Max(Match2Events.CountStars, Score);
            }

            // Set once, on the first completion; if Attempts is 0 at that moment the field stays
            // 0, and a later completion can still set it.
            if (FirstCompletionAttempts == 0 && IsLevelComplete)
            {
                FirstCompletionAttempts = Attempts;
            }
        }

        /// <summary>
        /// Counts how many star thresholds the current CountStars reaches: thresholds 100, 200 and
        /// 300 with 250 points give 2 stars. An empty threshold list yields 0.
        /// </summary>
        private static int CalculateStarsFromScore()
        {
            var starsScores = Match2Events.LevelConfigService.GetStarsScores();
            var points = starsScores.Count(starsScore => starsScore <= Match2Events.CountStars);

            return points;
        }
        
        public void RaiseOnChanged()
        {
            _changeListener?.Invoke();
        }
        
        #region save

        public object GetSaveDTO()
        {
            // Moves is not copied into the DTO, and ABLevelType is written as the literal "Basic"
            // whatever the property holds.
            var save = new LastLevelResultSaveDTO
            {
                IsLastGameHillclimb = IsLastGameHillclimb,
                NeedToTakeLifeOnQuit = GameWasAbandoned,
                IsHavePendingVictory = IsHavePendingVictory,
                Score = Score,
                StarsInThisTry = StarsInThisTry,
                StarsToAdd = StarsToAdd,
                Stars = Stars,
                IsLevelComplete = IsLevelComplete,
                EpNum = EpNum,
                Level = Level,
                Layer = Layer,
                SelectedLevel = SelectedLevel,
                SelectedEpisodeName = SelectedEpisodeName,
                Attempts = Attempts,
                FirstCompletionAttempts = FirstCompletionAttempts,
                ABLevelType = "Basic"
            };

            return save;
        }

        public void ApplySaveDTO(object save)
        {
            // Any other object, including null, falls through to Reset, so no field keeps a value
            // from before the load.
            if (save is LastLevelResultSaveDTO dto)
            {
                IsLastGameHillclimb = dto.IsLastGameHillclimb;
                // GameWasAbandoned is stored under the DTO name NeedToTakeLifeOnQuit.
                GameWasAbandoned = dto.NeedToTakeLifeOnQuit;
                IsHavePendingVictory = dto.IsHavePendingVictory;
                Score = dto.Score;
                StarsToAdd = dto.StarsToAdd;
                StarsInThisTry = dto.StarsInThisTry;
                Stars = dto.Stars;
                IsLevelComplete = dto.IsLevelComplete;
                EpNum = dto.EpNum;
                Level = dto.Level;
                Layer = dto.Layer;
                SelectedLevel = dto.SelectedLevel;
                SelectedEpisodeName = dto.SelectedEpisodeName;
                Attempts = dto.Attempts;
                FirstCompletionAttempts = dto.FirstCompletionAttempts;
                ABLevelType = "Basic";
            }
            else
            {
                Reset();
            }
        }

        public void Reset()
        {
            IsLastGameHillclimb = false;
            GameWasAbandoned = false;
            IsHavePendingVictory = false;
            Score = 0;
            StarsInThisTry = 0;
            StarsToAdd = 0;
            Stars = 0;
            Moves = 0;
            IsLevelComplete = false;
            EpNum = 0;
            Level = 0;
            Layer = 0;
            SelectedLevel = 0;
            SelectedEpisodeName = string.Empty;
            Attempts = 0;
            FirstCompletionAttempts = 0;
            ABLevelType = "Basic";
        }

        #endregion
    }
}
