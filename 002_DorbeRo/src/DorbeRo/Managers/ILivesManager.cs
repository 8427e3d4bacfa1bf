/*
 * Lives contract: a count up to a maximum, regeneration timing, an unlimited-lives window, and
 * recalculation that may also take a life, plus lose-warning data and saving.
 */
using System;

namespace DorbeRo.Managers
{
    public interface ILivesManager : IInitializeManager, ILoseWarningManager, ISavableManager
    {
        event Action OnChange;

        int LivesCount { get; }
        DateTime NewLifeReceiveTime { get; }
        DateTime UnlimLivesEndTime { get; }
        
        bool IsUnlimitedLives { get; }
        bool IsNoLives { get; }
        bool IsFullLives { get; }

        TimeSpan LifeRegenerationTime { get; }

        void AddLives(int addCount);
        void AddUnlimLives(int addCount);
        /// <summary>
        /// Takes the last regeneration end time and the unlimited-lives end time together.
        /// </summary>
        void UpdateData(DateTime lastLifeRegenerationEndTime, DateTime unlimLivesEndTime);

        TimeSpan GetReceiveNewLifeTimeLeft();
        TimeSpan GetUnlimLivesTimeLeft();

        int MaxLivesCount { get; }

        void RecalculateLife(bool needTakeLife = false);
    }
}
