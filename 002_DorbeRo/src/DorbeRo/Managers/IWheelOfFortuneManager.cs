/*
 * Wheel of fortune contract: free and paid spin counts and availability, a free-spin cooldown with
 * a timer event, spin attempts by type, per-type level interval configs and their probability
 * arrays, product checks by store ids, and local and server saving.
 */
using System;
using DorbeRo.Traveling.WheelOfFortune;

namespace DorbeRo.Managers
{
    public interface IWheelOfFortuneManager : IInitializeManager, IServerSavableManager, ISavableManager
    {
        event Action OnTimerChange;

        WheelOfFortuneState State { get; }
        TimeSpan FreeSpinCooldown { get; }
        int FreeSpinsCount { get; }
        int PaidSpinsCount { get; }
        bool IsFreeSpinAvailable { get; }
        bool IsPaidSpinAvailable { get; }
        bool IsDebugMode { get; }
        SpinType LastMadeSpin { get; }

        void UpdateSpinConfigIndex();
        int TryMakeSpin(SpinType type);
        LevelIntervalConfig GetIntervalConfig(SpinType type);
        float[] GetAppropriateProbabilities(LevelIntervalConfig config, int doneSpinsCount);
        bool IsProductAvailable(string googlePlayId, string appStoreId);
    }
}
