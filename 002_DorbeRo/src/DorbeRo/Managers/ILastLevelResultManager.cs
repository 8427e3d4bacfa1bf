/*
 * Defines how a level attempt ended and a savable record of the last level played: moves, score,
 * stars, attempts, selection and abandonment flags, with a report call taking the end result and a
 * cheat flag.
 */
namespace DorbeRo.Managers
{
    public enum LevelEndResult
    {
        Fail,
        Complete,
        Quit,
        /// <summary>
        /// AppClose is a separate outcome from Quit, so reports can tell the two apart.
        /// </summary>
        AppClose
    }

    public interface ILastLevelResultManager : ISavableManager
    {
        bool IsLastGameHillclimb { get; set; }
        bool GameWasAbandoned { get; set; }
        bool IsHavePendingVictory { get; set; }
        int Moves { get; set; }
        int Score { get; set; }
        int StarsInThisTry { get; set; }

        int LevelFromOne { get; }
        int StarsToAdd { get; set; }
        int Stars { get; set; }
        bool IsLevelComplete { get; set; }
        int EpNum { get; set; }
        int Level { get; set; }
        int Layer { get; set; }
        int SelectedLevel { get; set; }
        string SelectedEpisodeName { get; set; }
        string ABLevelType { get; set; }
        int Attempts { get; set; }
        int FirstCompletionAttempts { get; set; }

        void Report(LevelEndResult result, bool isCheat);
        void Reset();
        void RaiseOnChanged();
    }
}
