/*
 * Savable game-wide state: busy flag, app data, notch flag, first-reward flag, a no-more-lives
 * counter and the locations with available events; it can also raise OnMatch2PendingToStart.
 */
using System;
using System.Collections.Generic;

namespace DorbeRo.Managers
{
    public interface IGameManager : ISavableManager
    {
        event Action OnMatch2PendingToStart;
        void RaiseOnMatch2PendingToStart();
        bool StateIsBusy { get; }
        int NoMoreLivesShowForLevelSequence { get; set; }
        List<Locations> EventsAvailabilities { get; set; }
        AppDataDTO AppData { get; }
        bool IsFirstRewardDispatched { get; set; }
        bool HasNotch { get; }

        void AddEventAvailability(Locations location);
        void RemoveEventAvailability(Locations location);
    }
}
