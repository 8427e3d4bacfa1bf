/*
 * Declares placement-availability flags, placement and provider ids, and a manager contract for
 * showing rewarded video per placement.
 */
using System;
using DorbeRo.Managers;

namespace DorbeRo.Traveling.Managers.Ads {
    [Flags]
    public enum PlacementAvailabilities {
        /// <summary>
        /// None is bit value 1, not zero: NonPayed is 2, Payed is 4, and NonPayed | Payed is 6,
        /// while the default value 0 has no name.
        /// </summary>
        None = 1 << 0,
        NonPayed = 1 << 1,
        Payed = 1 << 2
    }

    public enum AdsPlacementId {
        LevelRetry
    }

    public enum AdsProviderId {
        GuruTraff,
        IronSource
    }

    public interface IAdsManager : IEarlyInitializeManager, IInitializeManager, ISavableManager {
        event Action OnRewardedWindowShownEvent;
        bool IsAvailableByLevel(AdsPlacementId placementId);
        bool IsPlacementAvailable(AdsPlacementId placementId);
        DateTime TimeToPresent(AdsPlacementId placementId);
        void PresentRewardedVideoForPlacement(AdsPlacementId placementId);
    }
}
