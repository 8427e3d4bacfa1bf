/*
 * Adapts the IronSource rewarded-video SDK to the game's ads provider interface. Init subscribes
 * to SDK callbacks, starts the SDK for rewarded video and forwards application pause and resume to
 * it. PresentRewardedVideo remembers the requested placement, and when the SDK later grants a
 * reward, that placement is reported through OnNeedToRewardEvent. Availability changes are relayed
 * together with this provider's Id.
 */
using System;
using DefaultNamespace;
using Injection;
using MVC.Applications;

namespace DorbeRo.Traveling.Managers.Ads
{
    /// <summary>
    /// Provides Iron Source videoAd
    /// </summary>
    public sealed class IronSourceAdsProvider : IAdsProvider
    {
        private const string AppKey = "YOUR_IRONSOURCE_APP_KEY";
        
        [Inject]
        private IApplication _application;

        /// <summary>
        /// Both events start with an empty handler, so invoking them with no subscribers does not
        /// throw.
        /// </summary>
        public event Action<IAdsProvider, AdsPlacementId> OnNeedToRewardEvent = (a, b) => { };
        public event Action<AdsProviderId, bool> OnAvailabilityChangedEvent = (a,b) => { };
        
        /// <summary>
        /// Holds only the most recent placement passed to PresentRewardedVideo; the reward callback
        /// reads it, so a reward is attributed to whichever placement was requested last.
        /// </summary>
        private AdsPlacementId _placementId;

        public AdsProviderId Id => AdsProviderId.IronSource;
        public bool IsAvailable => IronSource.Agent.isRewardedVideoAvailable();

        public void Init()
        {
            // Handlers are attached before the SDK init call, so callbacks the SDK raises from
            // then on reach this provider.
            IronSourceEvents.onRewardedVideoAdOpenedEvent += OnRewardedVideoAdOpenedCallback;
            IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoAdClosedCallback;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnRewardedVideoAvailabilityChangedCallback;
            IronSourceEvents.onRewardedVideoAdStartedEvent += OnRewardedVideoAdStartedCallback;
            IronSourceEvents.onRewardedVideoAdEndedEvent += OnRewardedVideoAdEndedCallback;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewardedCallback;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnRewardedVideoAdShowFailedCallback;

            IronSource.Agent.init(AppKey, IronSourceAdUnits.REWARDED_VIDEO);

            _application.PAUSE += OnApplicationPauseCallback;
            _application.RESUME += OnApplicationResumeCallback;
        }
        /// <summary>
        /// Only detaches the pause and resume handlers; the SDK event subscriptions made in Init
        /// remain.
        /// </summary>
        public void DeInit()
        {
            _application.PAUSE -= OnApplicationPauseCallback;
            _application.RESUME -= OnApplicationResumeCallback;
        }

        /// <summary>
        /// The placement must be stored before showRewardedVideo, because the rewarded callback
        /// reports _placementId rather than the SDK's own placement.
        /// </summary>
        public void PresentRewardedVideo(AdsPlacementId placementId)
        {
            Log($"IronSource: Start showing video ad for {placementId}");
            _placementId = placementId;
            IronSource.Agent.showRewardedVideo();
        }

        #region Callbacks
        private static void OnApplicationPauseCallback()
        {
            IronSource.Agent.onApplicationPause(true);
        }
        private static void OnApplicationResumeCallback()
        {
            IronSource.Agent.onApplicationPause(false);
        }
        private static void OnRewardedVideoAdOpenedCallback()
        {
            Log("IronSource: Video ad is opened");
        }
        private static void OnRewardedVideoAdClosedCallback()
        {
            Log("IronSource: Video ad is closed");
        }
        private void OnRewardedVideoAvailabilityChangedCallback(bool isAvailable)
        {
            Log($"IronSource: Video availability changed to: {isAvailable}");
            OnAvailabilityChangedEvent(Id, isAvailable);
        }
        private static void OnRewardedVideoAdStartedCallback()
        {
            Log("IronSource: Video ad is started");
        }
        private static void OnRewardedVideoAdEndedCallback()
        {
            Log("IronSource: Video ad is ended");
        }
        /// <summary>
        /// The SDK's placement is only logged; listeners receive this provider and the placement
        /// stored by PresentRewardedVideo.
        /// </summary>
        private void OnRewardedVideoAdRewardedCallback(IronSourcePlacement placement)
        {
            Log($"IronSource: Reward is ready: {placement}");

            OnNeedToRewardEvent(this, _placementId);
        }
        private static void OnRewardedVideoAdShowFailedCallback(IronSourceError error)
        {
            Log($"Error! IronSource show rewarded video failed! ErrorCode: {error.getCode()}, Description: {error.getDescription()}");
        }
        #endregion

        #region Support

        private static void Log(string message)
        {
        }

        #endregion
    }
}
