/*
 * Decides whether a rewarded-video ad placement may be shown and, if it may, hands it to the
 * best-ranked ready provider. EarlyInit loads AdsConfig from local binary data, and every
 * availability check reads that _config, so EarlyInit must run before them. Init creates and
 * injects the providers, makes sure the LevelRetry placement exists, and hooks provider
 * availability, level-up and the one-second timer. Each rewarded view raises the placement's
 * level, session and day counters and starts its cooldown. Level-up clears the level counters, and
 * the tick rolls the daily window. Placement state goes through GetSaveDTO and ApplySaveDTO.
 */
using Injection;
using Managers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DorbeRo.DTO;
using DorbeRo.Managers;
using DorbeRo.UI.Localization;
using DorbeRo.UI.PopUp;
using DorbeRo.Utils;
using DorbeRo.Utils.Time;
using DateTime = System.DateTime;

namespace DorbeRo.Traveling.Managers.Ads
{
    public class AdsManager : IAdsManager, IEarlyInitializeManager, IInitializeManager, ISavableManager
    {
        [Inject] private ILocalDataManager _localDataManager;
        [Inject] private IAnalyticManager _analyticManager;
        [Inject] private INetworkManager _networkManager;
        [Inject] private IPlayerManager _playerManager;
        [Inject] private IInjector _injector;
        [Inject] private ITimer _timer;

        /// <summary>
        /// The empty default handler means the event is never null, so EarlyInit can raise it
        /// without a null check.
        /// </summary>
        public event Action<IEarlyInitializeManager> OnEarlyInitEvent = manager =>
        {
        };

        /// <summary>
        /// Each rejection reason is substituted for {0}, for example "Placement is unavailable,
        /// because not time to show!".
        /// </summary>
        private const string ErrorFormat = "Placement is unavailable, because {0}!";

        private AdsConfig _config;
        private readonly OneListener _onRewardedWindowShown = new OneListener();

        private readonly List<IAdsProvider> _providers = new List<IAdsProvider>();
        private readonly List<AdsPlacement> _placements = new List<AdsPlacement>();
        private readonly OneListener _changeListener = new OneListener();

        /// <summary>
        /// Every read goes through ConfigurePlacements, so LevelRetry is re-created after Reset or
        /// after a load whose list lacked it; code that uses _placements directly skips this step.
        /// </summary>
        private List<AdsPlacement> Placements
        {
            get
            {
                ConfigurePlacements();
                return _placements;
            }
        }

        public event Action OnRewardedWindowShownEvent
        {
            add => _onRewardedWindowShown.Add(value);
            remove => _onRewardedWindowShown.Remove(value);
        }

        /// <summary>
        /// Compares the configured startLevel with the player's visible level. For example,
        /// startLevel 5 passes at level 5 and fails at level 4. A placement missing from the config
        /// returns false.
        /// </summary>
        public bool IsAvailableByLevel(AdsPlacementId placementId)
        {
            AdsPlacementConfig placementConfig = _config.placementsConfigs.FirstOrDefault(p => p.id == placementId);

            if(placementConfig != null)
                return placementConfig.startLevel <= _playerManager.VisibleLevel;

            Log("placement in CDN config is missing");
            return false;
        }

        /// <summary>
        /// Providers are built before the subscription loop, so every created provider gets the
        /// availability handler.
        /// </summary>
        public void Init()
        {
            InitProviders();

            ConfigurePlacements();

            foreach(IAdsProvider adsProvider in _providers)
            {
                adsProvider.OnAvailabilityChangedEvent += SendAvailabilityAnalytics;
            }

            _playerManager.OnLevelUpEvent += ResetLevelPresents;

            _timer.ONE_SECOND_TICK += OnTick;
        }

        private void InitProviders()
        {
            _providers.Add(ConfigureProvider<GuruTraffAdsProvider>());
            _providers.Add(ConfigureProvider<IronSourceAdsProvider>());
        }

        /// <summary>
        /// Activator.CreateInstance&lt;T&gt; needs a parameterless constructor. Injection happens
        /// before Init, so injected members are set by the time the provider initializes.
        /// </summary>
        private T ConfigureProvider<T>() where T : IAdsProvider
        {
            var provider = Activator.CreateInstance<T>();
            _injector.Inject(provider);

            provider.Init();

            return provider;
        }

        /// <summary>
        /// LevelRetry is the only placement created here; any other id exists only if it arrives
        /// through ApplySaveDTO.
        /// </summary>
        private void ConfigurePlacements()
        {
            if(!IsPlacementExists(AdsPlacementId.LevelRetry))
            {
                GeneratePlacementFromConfig(AdsPlacementId.LevelRetry);
            }
        }

        /// <summary>
        /// A new placement can be shown at once, because TimeToPresent is now and all counters are
        /// zero. Its day stamp is left at 0, which marks the daily window as not yet started.
        /// </summary>
        private void GeneratePlacementFromConfig(AdsPlacementId placementId)
        {
            var adsPlacement = new AdsPlacement
            {
                Id = placementId,
                TimeToPresent = DateTime.UtcNow
            };

            ResetPlacementCounters(adsPlacement);

            _placements.Add(adsPlacement);
        }

        private static void ResetPlacementCounters(AdsPlacement placement)
        {
            placement.PresentsCountForLevel = 0;
            placement.PresentsCountForSession = 0;
            placement.PresentsCountForDay = 0;
        }

        private bool IsPlacementExists(AdsPlacementId placementId)
        {
            return _placements.Any(p => p.Id == placementId);
        }

        /// <summary>
        /// The checks run in a fixed order, and the first failure logs its reason and returns
        /// false. Only a placement that passes connectivity, config, registration, cooldown, the
        /// three limits, player type and provider checks returns true.
        /// </summary>
        public bool IsPlacementAvailable(AdsPlacementId placementId)
        {
            if(!_networkManager.IsInternetAvailable)
            {
                Log(string.Format(ErrorFormat, "internet connection is unavailable"));
                return false;
            }

            AdsPlacementConfig placementCDNConfig = _config.placementsConfigs.Find(c => c.id == placementId);

            if(placementCDNConfig == null)
            {
                Log(string.Format(ErrorFormat, "CDN config is missing"));
                return false;
            }

            AdsPlacement placement = Placements.Find(p => p.Id == placementId);

            if(placement == null)
            {
                Log(string.Format(ErrorFormat, "placement isn't registered"));
                return false;
            }

            // TimeToPresent is set to now plus the cooldown after each rewarded view, so a later
            // time here means the cooldown is still running.
            if(placement.TimeToPresent > DateTime.UtcNow)
            {
                Log(string.Format(ErrorFormat, "not time to show"));
                return false;
            }

            // Limits are compared with >=. With presentsForLevelLimit 3, counts 0, 1 and 2 pass,
            // and at 3 the placement is refused; a limit of 0 blocks the placement entirely.
            if(placement.PresentsCountForLevel >= placementCDNConfig.presentsForLevelLimit)
            {
                Log(string.Format(ErrorFormat, "limit to present for level"));
                return false;
            }

            if(placement.PresentsCountForSession >= placementCDNConfig.presentsForSessionLimit)
            {
                Log(string.Format(ErrorFormat, "limit to present for session"));
                return false;
            }

            if(placement.PresentsCountForDay >= placementCDNConfig.presentsForDayLimit)
            {
                Log(string.Format(ErrorFormat, "limit to present for day"));
                return false;
            }

            // availability is a flag set. A solvent player needs the Payed bit, a non-solvent
            // player needs the NonPayed bit, and a placement with both bits passes for either.
            if(_playerManager.IsPlayerSolvent && (placementCDNConfig.availability & PlacementAvailabilities.Payed) != PlacementAvailabilities.Payed)
            {
                Log(string.Format(ErrorFormat, "unavailable for non-payed player"));
                return false;
            }

            if(!_playerManager.IsPlayerSolvent && (placementCDNConfig.availability & PlacementAvailabilities.NonPayed) != PlacementAvailabilities.NonPayed)
            {
                Log(string.Format(ErrorFormat, "unavailable for payed player"));
                return false;
            }

            // Fails if the config lists no providers, if none of the listed ids matches a created
            // provider, or if no created provider reports ready.
            if(placementCDNConfig.providers.Count == 0 || !_providers.Any(p => placementCDNConfig.providers.Any(pc => pc.id == p.Id)) || _providers.All(p => !p.IsAvailable))
            {
                Log(string.Format(ErrorFormat, "providers for placement unavailable"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// An unknown id falls back to the first placement. Reading Placements always adds
        /// LevelRetry if it is absent, so index 0 exists.
        /// </summary>
        public DateTime TimeToPresent(AdsPlacementId placementId)
        {
            AdsPlacement placement = Placements.FirstOrDefault(p => p.Id == placementId);

            if(placement == null)
            {
                placement = Placements[0];
            }

            return placement.TimeToPresent;
        }

        /// <summary>
        /// At most one provider is asked per call, thanks to the break. If none of the listed
        /// providers is ready, the call returns without showing anything or raising any event.
        /// </summary>
        public void PresentRewardedVideoForPlacement(AdsPlacementId placementId)
        {
            if(!IsPlacementAvailable(placementId))
            {
                return;
            }

            if(!_networkManager.IsInternetAvailable)
            {
                Log(string.Format(ErrorFormat, "internet connection is unavailable"));
                return;
            }

            AdsPlacementConfig placementCDNConfig = _config.placementsConfigs.Find(c => c.id == placementId);

            if(placementCDNConfig == null)
            {
                Log(string.Format(ErrorFormat, "CDN config is missing"));
                return;
            }

            AdsPlacement placement = Placements.Find(p => p.Id == placementId);

            if(placement == null)
            {
                Log(string.Format(ErrorFormat, "placement isn't registered"));
                return;
            }

            // A lower priority value is tried first. For example, GuruTraff at 1 and IronSource at
            // 2 puts GuruTraff first, and IronSource is used only if GuruTraff is missing or not
            // ready. OrderBy keeps config order for equal priorities.
            var orderedProviders = placementCDNConfig.providers.OrderBy(provider => provider.priority);
            foreach(AdsProviderConfig provider in orderedProviders)
            {
                IAdsProvider adsProvider = _providers.FirstOrDefault(p => p.Id == provider.id);

                if(adsProvider == null
                   || !adsProvider.IsAvailable)
                    continue;

                _analyticManager.AdsStarted(provider.id, placementId);
                // This subscribes for each request and unsubscribes once the reward comes. A handler
                // left attached by a video that was never rewarded is removed first, so it fires
                // once.
                adsProvider.OnNeedToRewardEvent -= OnPlacementWatched;
                adsProvider.OnNeedToRewardEvent += OnPlacementWatched;
                adsProvider.PresentRewardedVideo(placementId);

                break;
            }
        }

        /// <summary>
        /// The handler removes itself first, so one reward is counted once per request. Counters
        /// and cooldown are updated before the listeners fire, so subscribers see the new state.
        /// </summary>
        private void OnPlacementWatched(IAdsProvider provider, AdsPlacementId placementId)
        {
            provider.OnNeedToRewardEvent -= OnPlacementWatched;

            AdsPlacement placement = Placements.Find(p => p.Id == placementId);

            placement.PresentsCountForLevel += 1;
            placement.PresentsCountForSession += 1;
            placement.PresentsCountForDay += 1;

            // Stamp not initialized yet
            if(placement.PlacementDayFinishTimeStamp == 0) //If day timestamp is zero, then number of presents for day is zero
            {
                // The first counted view opens a daily window ending one day from now; OnTick
                // resets the day counter once that end passes.
                placement.PlacementDayFinishTimeStamp = (int) DateOptions.ConvertToTimestamp(DateTime.UtcNow.AddDays(1));
            }

            ResetAdsCooldown(placement);

            _onRewardedWindowShown.SafeInvoke();
            _changeListener.SafeInvoke();
        }

        /// <summary>
        /// For example, presentCooldownInSeconds 300 makes the placement unavailable until five
        /// minutes after the reward.
        /// </summary>
        private void ResetAdsCooldown(AdsPlacement placement)
        {
            AdsPlacementConfig placementCDNConfig = _config.placementsConfigs.Find(c => c.id == placement.Id);
            placement.TimeToPresent = DateTime.UtcNow.AddSeconds(placementCDNConfig.presentCooldownInSeconds);
        }

        /// <summary>
        /// Runs every second. When a window end has passed, the day count is zeroed and the end
        /// moves forward one day from the old end, not from now, so windows stay aligned to the
        /// first view. For example, an end of 10:00 seen at 10:00:01 becomes 10:00 the next day.
        /// After several days away the new end is still past, so each following tick advances it
        /// one more day until it catches up.
        /// </summary>
        private void OnTick()
        {
            foreach(AdsPlacement placement in Placements)
            {
                //Day timestamp not initialized yet
                if(placement.PlacementDayFinishTimeStamp == 0)
                    continue;

                var presentDateTime = placement.PlacementDayFinishTimeStamp.ToDateTime();

                //Today
                if(presentDateTime >= DateTime.UtcNow)
                    continue;

                //Back in the day, set today as a finish and reset counter
                placement.PresentsCountForDay = 0;
                placement.PlacementDayFinishTimeStamp = (int) DateOptions.ConvertToTimestamp(presentDateTime.AddDays(1));
            }
        }

        /// <summary>
        /// Level-up clears only the level counters; the session and day counters keep counting.
        /// </summary>
        private void ResetLevelPresents()
        {
            foreach(AdsPlacement placement in Placements)
            {
                placement.PresentsCountForLevel = 0;
            }

            _changeListener.SafeInvoke();
        }

        /// <summary>
        /// Only the first report of a provider becoming available is sent. The handler is then
        /// removed from every provider, so AdsAvailable fires at most once per Init. Reports of
        /// lost availability are ignored and keep the subscription.
        /// </summary>
        private void SendAvailabilityAnalytics(AdsProviderId providerId, bool isAvailable)
        {
            if(!isAvailable)
            {
                return;
            }

            foreach(IAdsProvider adsProvider in _providers)
            {
                adsProvider.OnAvailabilityChangedEvent -= SendAvailabilityAnalytics;
            }

            _analyticManager.AdsAvailable(providerId);
        }

        private static void Log(string message)
        {
        }

        public event Action OnChange
        {
            add => _changeListener.Add(value);
            remove => _changeListener.Remove(value);
        }

        /// <summary>
        /// The DTO receives the live _placements list itself, so later counter changes also show in
        /// a DTO that is still held.
        /// </summary>
        public object GetSaveDTO()
        {
            return new AdsSaveDTO
                   {
                       Placements = _placements
                   };
        }

        /// <summary>
        /// Loaded placements are copied through the copy constructor, so the manager does not share
        /// objects with the save. Any other save clears the list, and LevelRetry comes back on the
        /// next read of Placements.
        /// </summary>
        public void ApplySaveDTO(object save)
        {
            if(save is AdsSaveDTO saveDTO)
            {
                _placements.Clear();
                _placements.AddRange(saveDTO.Placements.Select(p => new AdsPlacement(p)));
            }
            else
            {
                Reset();
            }
        }

        public void Reset()
        {
            _placements.Clear();
        }

        public bool IsBackgroundEarlyInit
        {
            get { return true; }
        }

        /// <summary>
        /// Loads and deserializes the config before announcing completion, so a listener on
        /// OnEarlyInitEvent can rely on _config being set.
        /// </summary>
        public void EarlyInit()
        {
            byte[] serialData = _localDataManager.LoadBinaryData("AdsConfig", false);
            _config = _localDataManager.Deserialize<AdsConfig>(serialData);

            OnEarlyInitEvent(this);
        }

        /// <summary>
        /// Save wrapper for the placement list; its ToString prints each placement's dump in order.
        /// </summary>
        [Serializable]
        private sealed class AdsSaveDTO : ManagerSaveDTOBase
        {
            public List<AdsPlacement> Placements { get; set; }

            public override string ToString()
            {
                var sb = new StringBuilder();

                sb.AppendLine(" - Ads Save - ");

                foreach(AdsPlacement placement in Placements)
                {
                    sb.AppendLine(placement.ToString());
                }

                return sb.ToString();
            }
        }
    }

    #region CONFIG
    /// <summary>
    /// Lookups use Find or FirstOrDefault by id, so if an id appears twice only its first entry is
    /// ever used.
    /// </summary>
    [Serializable]
    public class AdsConfig
    {
        public List<AdsPlacementConfig> placementsConfigs;
    }

    /// <summary>
    /// Per-placement rules: the cooldown in seconds is added to UtcNow after each view, and each
    /// limit is checked with &gt;= against the matching counter.
    /// </summary>
    [Serializable]
    public class AdsPlacementConfig
    {
        public AdsPlacementId id;
        public PlacementAvailabilities availability;
        public int startLevel;
        public int presentCooldownInSeconds;
        public int presentsForDayLimit;
        public int presentsForSessionLimit;
        public int presentsForLevelLimit;
        public List<AdsProviderConfig> providers;
    }

    /// <summary>
    /// Providers for a placement are tried in ascending priority.
    /// </summary>
    [Serializable]
    public class AdsProviderConfig
    {
        public AdsProviderId id;
        public int priority;
    }

    /// <summary>
    /// Runtime and saved state of one placement. Newtonsoft.Json writes short keys and leaves out
    /// PresentsCountForSession, so a placement read back from JSON starts its session count at 0.
    /// </summary>
    [Serializable]
    public class AdsPlacement
    {
        public AdsPlacement() { }

        /// <summary>
        /// Copies every property, including the session count, which JSON does not carry.
        /// </summary>
        public AdsPlacement(AdsPlacement other)
        {
            Id = other.Id;

            TimeToPresent = other.TimeToPresent;

            PresentsCountForLevel = other.PresentsCountForLevel;
            PresentsCountForSession = other.PresentsCountForSession;
            PresentsCountForDay = other.PresentsCountForDay;

            PlacementDayFinishTimeStamp = other.PlacementDayFinishTimeStamp;
        }

        [JsonProperty("id")]
        public AdsPlacementId Id { get; set; }

        [JsonProperty("ttp")]
        public DateTime TimeToPresent { get; set; }

        [JsonProperty("pcl")]
        public int PresentsCountForLevel { get; set; }

        [JsonIgnore]
        public int PresentsCountForSession { get; set; }

        [JsonProperty("pcd")]
        public int PresentsCountForDay { get; set; }

        // What time should stop today's day
        [JsonProperty("pdft")]
        public int PlacementDayFinishTimeStamp { get; set; }


        /// <summary>
        /// Multi-line debug dump of all counters, the cooldown time and the day-window stamp.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine(" - Ads Placement - ");

            sb.AppendLine("id : " + Id);

            sb.AppendLine("time to present : " + TimeToPresent);

            sb.AppendLine(" presents count ");
            sb.AppendLine("for level   : " + PresentsCountForLevel);
            sb.AppendLine("for session : " + PresentsCountForSession);
            sb.AppendLine("for day     : " + PresentsCountForDay);

            sb.AppendLine("Placement day finish timestamp : " + PlacementDayFinishTimeStamp);

            return sb.ToString();
        }
    }
    #endregion
}
