using System;
using DorbeRo.Managers;

namespace Traveling.HillClimb
{
    /// <summary>
    /// Lives of the climbing mode, apart from the main lives.
    /// </summary>
    public interface IHillClimbLivesManager : IInitializeManager, ISavableManager
    {
        event Action OnTimerChange;

        int LivesCount { get; set; }
        bool IsNoLives { get; }
        TimeSpan ReceiveNewLifeTimeLeft { get; }

        void AddLives(int addCount);
        bool IsFullLives();
        void RecalculateLife(bool needTakeLife = false);
    }
}
