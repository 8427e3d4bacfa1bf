/*
 * Declares the contract for one ad provider. Its events carry the provider itself or its Id, which
 * lets a listener tell providers apart.
 */
using System;

namespace DorbeRo.Traveling.Managers.Ads
{
    public interface IAdsProvider
    {
        AdsProviderId Id { get; }
        event Action<IAdsProvider, AdsPlacementId> OnNeedToRewardEvent;
        event Action<AdsProviderId, bool> OnAvailabilityChangedEvent;
        bool IsAvailable { get; }
        void Init();
        void DeInit();
        void PresentRewardedVideo(AdsPlacementId placementId);
    }
}
