using DorbeRo.Managers;

namespace Traveling.HillClimb
{
    /// <summary>
    /// The climbing event: its level, episode and reward flags, and the switch to its own map.
    /// </summary>
    public interface IHillClimbManager : IEarlyInitializeManager, IInitializeManager, IHUDIconPresentedManager, ILoseWarningManager,
        ISavableManager, IServerSavableManager
    {
        string EventId { get; set; }
        int Level { get; set; }
        int Episode { get; set; }
        int EventEndTime { get; set; }
        int[] LevelsAttempts { get; set; }
        bool IsRewardReceived { get; set; }
        bool CanTakeReward { get; }
        bool IsEventIntroduced { get; set; }
        bool IsHillClimbGame { get; }
        bool IsEventActive { get; }
        bool IsAvailableByLevel { get; set; }

        double GetRemainingHours();
        void ReportWin();
        void ReportLose(bool isRecover);
        void SwitchToHillClimbMap();
        void RaiseOnChange();
        void RequestActivity();
    }
}
