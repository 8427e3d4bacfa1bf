/*
 * Stores tutorial progress as integers under string keys; GetTutorial takes a defaultValue and
 * answers through a callback.
 */
using System;

namespace TopScores.Service.TutorialRepository
{
    public interface ITutorialRepository
    {
        void Init();
        void DeInit();
        void GetTutorial(string key, int defaultValue, Action<bool, int> callback);
        void PutTutorial(string key, int value, Action<bool> callback);
    }
}
