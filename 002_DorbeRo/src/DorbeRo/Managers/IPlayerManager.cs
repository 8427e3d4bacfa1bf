/*
 * Player profile contract saved both locally and to the server: name, real and visible level,
 * install day, ids, solvency, a level-up event and a cheat level setter.
 */
using System;

namespace DorbeRo.Managers
{
    public interface IPlayerManager :IServerSavableManager, ISavableManager
    {
        event Action OnLevelUpEvent;

        string Name { get; set; }
        int Level { get; set; }
        int VisibleLevel { get; }
        bool CanSkipFinalization { get; }
        long DayInstall { get; set; }
        bool SilentAnalyticsLevelUp { get; set; }
        string PlayerId { get; }
        long DeviceId { get; }
        bool IsPlayerSolvent { get; }

        void RaiseOnChanged();
        void CheatSetLevel(int level);
    }
}
