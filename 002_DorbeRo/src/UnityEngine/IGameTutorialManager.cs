/*
 * Savable tutorial state: starts the current tutorial, disables cells by x and y or all at once,
 * tracks completion per level index, and raises TutorialCompleted.
 */
using System;
using DorbeRo.Managers;

namespace UnityEngine
{
    public interface IGameTutorialManager : ISavableManager
    {
        event Action TutorialCompleted;

        int CurrentTutorialID { get; }

        void DisableCell(int x, int y);
        void DisableAllCells();
        void StartTutorial();
        bool IsTutorialComplete(int levelIndex);
        void RemoveTutorialFromComplete(int levelIndex);
    }
}
