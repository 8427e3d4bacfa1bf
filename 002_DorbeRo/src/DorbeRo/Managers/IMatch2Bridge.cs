/*
 * Bridge contract between the surrounding game and the Match2 board: level goals, selected index
 * and ability, input and reshuffle switches, extra moves, bonus power-ups and finalization
 * control, with restart and move-purchase events.
 */
using System;
using System.Collections.Generic;

using DorbeRo.Enums;
using Traveling.Managers.Map;

namespace DorbeRo.Managers
{
    using global::Match2;

    public interface IMatch2Bridge
    {
        /// <summary>
        /// Enables clicks on the given cells, passed as Vector2 coordinates, for a tutorial.
        /// </summary>
        void TutorialEnableClickCells(List<UnityEngine.Vector2> cells);

        List<LevelGoalInfo> GoalsLevel { get; }
        int Match2SelectedIndex { get; set; }

        GeneralItemId SelectedAbility { get; set; }

        void OnRestartCurrentLevel();
        MapPointProgress LevelProgress { get; }
        bool Match2InterfaceDisabled { get; }

        event Action gameRestartEvent;
        event Action onBuyMoves;

        void AddMove(int i);

        bool ReshafleEnabled { get; set; }
        bool GoalsCompleted { get; }
        bool IsInputBlock { get; set; }

        void ManualFinalization();

        void SetBonusPowerUps(List<PowerUp> powerUpsToSpawn);
        void TrySkipFinalization();
        void DisableCombinations(List<PowerUp> powerUps);
    }
}
