/*
 * Savable map tutorial progress: completed tutorial ids, marking one complete, finding the current
 * one, starting it, and a completion event.
 */
using System;
using System.Collections.Generic;

namespace DorbeRo.Managers
{
    public interface IMapTutorialManager : ISavableManager
    {
        event Action tutorialComplete;

        List<TutorialIDS> CompletedTutorials { get; }

        void CompleteTutorial(TutorialIDS tutorialID);
        TutorialIDS GetCurrentTutorial();

        void StartTutorial();
    }
}
