/*
 * Adapts the GuruTraff SDK's rewarded video to IAdsProvider. Init starts the SDK, subscribes to
 * its video callbacks and asks it to cache a video if none is ready; DeInit removes the same
 * handlers. PresentRewardedVideo stores the placement id and shows the video, and the reward
 * callback reports that stored id, so only the latest request's placement is rewarded. Cache and
 * load-failure callbacks become OnAvailabilityChangedEvent, while the close and reward callbacks
 * re-request a video so one stays cached.
 */
namespace DorbeRo.Traveling.Managers.Ads
{
    using TDK = GuruTraffSDK;

    public sealed class GuruTraffAdsProvider : IAdsProvider
    {
        private const string AppId = "YOUR_GURUTRAFF_APP_ID";

        /// <summary>
        /// Overwritten by each PresentRewardedVideo call and read when the reward callback arrives.
        /// </summary>
        private AdsPlacementId _placementId;

        /// <summary>
        /// Empty default handlers keep both events non-null, so they are raised without null
        /// checks.
        /// </summary>
        public event System.Action<IAdsProvider, AdsPlacementId> OnNeedToRewardEvent = (a, b) =>
        {
        };
        public event System.Action<AdsProviderId, bool> OnAvailabilityChangedEvent = (a, b) =>
        {
        };

        public AdsProviderId Id
        {
            get { return AdsProviderId.GuruTraff; }
        }

        /// <summary>
        /// Asks the SDK on each read; no readiness is cached here.
        /// </summary>
        public bool IsAvailable
        {
            get { return TDK.GuruTraff.IsReadyVideo("rewardedVideo"); }
        }

        public void Init()
        {
            TDK.GuruTraff.Initialize(AppId);

            TDK.GuruTraff.VideoWindowDidDisplay += OnRewardedVideoAdOpenedCallback;
            TDK.GuruTraff.VideoWindowDidClose += OnRewardedVideoAdClosedCallback;
            TDK.GuruTraff.VideoReceiveReward += OnRewardedVideoAdRewardedCallback;
            TDK.GuruTraff.VideoPostViewDidClick += OnRewardedVideoPostViewCallback;
            TDK.GuruTraff.VideoDidFailToLoad += OnRewardedVideoAdFailToLoadCallback;
            TDK.GuruTraff.VideoDidCache += OnRewardedVideoAdDidCache;

            if(!TDK.GuruTraff.IsReadyVideo("rewardedVideo"))
            {
                TDK.GuruTraff.CacheVideo("rewardedVideo");
            }
        }

        public void DeInit()
        {
            TDK.GuruTraff.VideoWindowDidDisplay -= OnRewardedVideoAdOpenedCallback;
            TDK.GuruTraff.VideoWindowDidClose -= OnRewardedVideoAdClosedCallback;
            TDK.GuruTraff.VideoReceiveReward -= OnRewardedVideoAdRewardedCallback;
            TDK.GuruTraff.VideoPostViewDidClick -= OnRewardedVideoPostViewCallback;
            TDK.GuruTraff.VideoDidFailToLoad -= OnRewardedVideoAdFailToLoadCallback;
            TDK.GuruTraff.VideoDidCache -= OnRewardedVideoAdDidCache;
        }

        public void PresentRewardedVideo(AdsPlacementId placementId)
        {
            _placementId = placementId;

            TDK.GuruTraff.ShowVideo("rewardedVideo");
        }

        private static void OnRewardedVideoAdOpenedCallback(string obj)
        {
            Log(obj);
        }

        private static void OnRewardedVideoAdClosedCallback(string obj)
        {
            Log(obj);

            if(!TDK.GuruTraff.IsReadyVideo("rewardedVideo"))
            {
                TDK.GuruTraff.CacheVideo("rewardedVideo");
            }
        }

        private void OnRewardedVideoAdRewardedCallback(string obj)
        {
            Log(obj);

            // The reward is raised before re-caching, so the manager counts the view even if
            // caching is then requested.
            OnNeedToRewardEvent(this, _placementId);

            if(!TDK.GuruTraff.IsReadyVideo("rewardedVideo")) //If currently returns false, caches the video of the specified type
            {
                TDK.GuruTraff.CacheVideo("rewardedVideo");
            }
        }

        private static void OnRewardedVideoPostViewCallback(string obj)
        {
            Log(obj);
        }

        private void OnRewardedVideoAdDidCache(string obj)
        {
            Log(obj);

            OnAvailabilityChangedEvent(Id, true);
        }

        /// <summary>
        /// A failed load reports false, which the manager's analytics handler ignores.
        /// </summary>
        private void OnRewardedVideoAdFailToLoadCallback(string arg1, TDK.AdError arg2)
        {
            Log($"{arg1} : {arg2}");

            OnAvailabilityChangedEvent(Id, false);
        }

        private static void Log(string message)
        {
        }
    }
}
