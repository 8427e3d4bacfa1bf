/*
 * Runs a week-long treasure chest event on top of a semi-online event base class. Three chests
 * unlock at player levels offset from the level where the event started. EarlyInit loads the
 * config. Reset, Restart or Restore, together with RecalculateChestsLevels, rebuild the level and
 * reward tables from that config. Level-ups and wins then call RecalculateChestsDispatch, which
 * grants rewards for each chest reached and records them in PendingRewards. State travels through
 * a local save DTO and a server DTO, and the server DTO carries expiry as seconds remaining.
 */
using System;
using System.Collections.Generic;
using Injection;
using Traveling.HillClimb;
using Traveling.Tasks.ServerRequests;
using DorbeRo.DTO;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;
using DorbeRo.Utils;
using DorbeRo.Utils.Time;
using DorbeRo.VO;

namespace DorbeRo.Traveling.TreasureChest
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public sealed class TravelingTreasureChestManager : SemiOnlineEventManager, IEarlyInitializeManager, IEventManager, IHUDIconPresentedManager, ITreasureChestManager
    {
        /// <summary>
        /// Both events start with an empty delegate, so they can be invoked directly without a null
        /// check even when nothing has subscribed.
        /// </summary>
        public event Action<IEarlyInitializeManager> OnEarlyInitEvent = delegate { };
        public event Action<Type> OnIconAvailabilityChangedEvent = delegate { };

        [Inject] private IGameManager      _gameManager;
        [Inject] private ILocalDataManager _localDataManager;
        [Inject] private IInventoryManager _inventoryManager;
        [Inject] private IHillClimbManager _hillClimbManager;

        private TreasureChestJson Config { get; set; }
        protected override string EventIdKey      => "TreasureChestEventId";
        private          string EventStartLevelKey => "TreasureChestEventStartLevel";

        /// <summary>
        /// The event counts as introduced only while the local event id matches the server's;
        /// GenerateNewEventId derives both from the week number.
        /// </summary>
        public override bool IsIntroduced => IsPlayingActiveEvent;
        private          bool IsPlayingActiveEvent => LocalEventId == ServerEventId;

        private int                                                          StartPlayerLevel   { get; set; }
        public  int                                                          ReceivedChests     { get; private set; }
        /// <summary>
        /// Rewards granted by RecalculateChestsDispatch but not yet shown, keyed by chest type; it
        /// is persisted in the local save so it survives a restart.
        /// </summary>
        public  Dictionary<ChestType, List<RewardItem>>                              PendingRewards     { get; private set; }
        public  bool                                                         HasPendingRewards  => PendingRewards.Count > 0;
        public  bool                                                         IsPresented        { get; private set; }

        public ChestType ActiveChestType
        {
            get
            {
                // The chest after the last one received, clamped to gold once all are taken: 0
                // received gives id 1, which is wood; 3 received gives id 4, which is Unknown and
                // so gold.
                var chestType = ConvertChestIdToChestType(ReceivedChests + 1);
                if (chestType == ChestType.Unknown) chestType = ChestType.TreasureGold;
                return chestType;
            }
        }

        public int ActiveChestId
        {
            get
            {
                // Same clamping as ActiveChestType, converted back to an id, so the result stays
                // in 1..3 even when ReceivedChests is 3.
                var chestType = ConvertChestIdToChestType(ReceivedChests + 1);
                if (chestType == ChestType.Unknown) chestType = ChestType.TreasureGold;
                return ConvertChestTypeToChestId(chestType);
            }
        }

        /// <summary>
        /// Maps each chest type to the absolute player level that unlocks it, computed as
        /// StartPlayerLevel plus the chest's LevelsDelta.
        /// </summary>
        private Dictionary<ChestType, int>                       ChestsLevels  { get; set; }
        private Dictionary<ChestType, List<RewardItem>>          ChestsRewards { get; set; }
        private int                                              TotalChestsCount   => ChestsLevels.Count;
        private bool                                             IsEventAvailableByLevel => _playerManager.Level >= Config.StartLevel;
        private bool                                             IsEnabledInConfig  => Config.Enabled;
        private int                                              WeekNumber         { get; set; }
        private List<int>                                        WeekDaysRange      { get; set; }

        public override bool IsAvailable => IsEnabledInConfig && IsEventAvailableByLevel;
        public override bool IsActive    => base.IsActive && !IsCompleted;
        /// <summary>
        /// Completion compares against the number of configured chests, so it depends on
        /// RecalculateChestsLevels having filled ChestsLevels.
        /// </summary>
        public bool IsCompleted => ReceivedChests == TotalChestsCount;

        protected override Locations AnalyticsEventId => Locations.TreasureChest;

        public bool IsChestOpen(int chestId)
        {
            // The chest id must map to a type present in ChestsLevels; otherwise, for example with
            // id 4 or 0, the dictionary indexer throws KeyNotFoundException.
            var chestType = ConvertChestIdToChestType(chestId);
            // A chest counts as open once its unlock level is below the player's current level, or
            // once it is among the chests already received.
            return ChestsLevels[chestType] < _playerManager.Level || ReceivedChests >= chestId;
        }

        public Dictionary<ChestType, int> GetChestsLevels()
        {
            // Returns a copy of the dictionary so callers cannot change the table. The values are
            // ints, so the copy fully decouples them.
            return new Dictionary<ChestType, int>(ChestsLevels);
        }

        public Dictionary<ChestType, List<RewardItem>> GetChestsRewards()
        {
            // Only the dictionary is copied; the reward lists inside are the same instances used
            // by ChestsRewards.
            return new Dictionary<ChestType, List<RewardItem>>(ChestsRewards);
        }

        protected override void Restore()
        {
            // Presented is true only mid-event: at least one chest received, but not all of them.
            IsPresented = ReceivedChests > 0 && ReceivedChests < TotalChestsCount;
            RecalculateChestsLevels();
            base.Restore();
        }

        protected override void Restart()
        {
            IsPresented      = false;
            // Start level is the player's current level if already eligible, otherwise the
            // configured start level, so chest levels are measured from the point the player can
            // actually play.
            StartPlayerLevel = IsEventAvailableByLevel ? _playerManager.Level : Config.StartLevel;
            ReceivedChests   = 0;
            AssignNewEventId();
            // Must follow the StartPlayerLevel assignment, because chest levels are offsets from
            // it.
            RecalculateChestsLevels();
            base.Restart();
        }

        public override void ReportWin()
        {
            // Passing true grants the chests but skips the change notification and server report
            // that the level-up path performs.
            RecalculateChestsDispatch(true);
            base.ReportWin();
        }

        public override void ReportLose()
        {
            
        }

        public override void ReportIntroduce()
        {
            IsPresented = true;
            RaiseOnChange();
        }

        public override void Init()
        {
            base.Init();
            RecalculateChestsLevels();
        }

        protected override void OnPlayerLevelUpCallback()
        {
            base.OnPlayerLevelUpCallback();
            // Passing false makes the dispatch raise change events and report progress when any
            // chest was granted.
            RecalculateChestsDispatch(false);
        }

        protected override int GenerateNewEventId()
        {
            // The event id is the week number, so a new week produces a new id and Restart starts
            // progress again.
            return WeekNumber;
        }

        private void RecalculateChestsLevels()
        {
            // Both tables are cleared before refilling, because Dictionary.Add throws on a
            // duplicate key and this runs from Init, Restore and Restart.
            ChestsLevels.Clear();
            ChestsRewards.Clear();

            foreach (var chest in Config.ChestsVO)
            {
                // Config ids 1..3 become wood, silver and gold; any other id becomes Unknown, so
                // two such entries would collide on that key.
                var convertedId = ConvertChestIdToChestType(chest.Id);
                ChestsLevels.Add(convertedId, StartPlayerLevel + chest.LevelsDelta);
                ChestsRewards.Add(convertedId, chest.Reward);
            }
        }

        private void RecalculateChestsDispatch(bool isWin)
        {
            if (!IsActive) return;
            if (_hillClimbManager.IsHillClimbGame) return;
            if (IsCompleted) return;

            var isUpdateIconNeed = false;
            // Progress is measured by the last completed level, the player's level minus one. A
            // chest at level 25 is granted once the player reaches level 26.
            var currentLvl       = _playerManager.Level - 1;

            foreach (var chestLvl in ChestsLevels.Keys)
            {
                var levelIndex = ChestsLevels[chestLvl];
                var id         = ConvertChestTypeToChestId(chestLvl);

                // Only the next chest in sequence can be granted. Because ReceivedChests rises
                // inside the loop, a later key in the same pass can also qualify, so several
                // chests may be granted at once.
                if (ReceivedChests + 1 != id || currentLvl < levelIndex) continue;

                ReceivedChests++;

                var rewards = ChestsRewards[chestLvl];
                foreach (var reward in rewards)
                {
                    // Each reward item goes into the inventory one by one, using the same false
                    // flag as the other grant path.
                    _inventoryManager.Add(reward.Id, reward.Quantity, false);
                }

                _analyticManager.RewardCollect(rewards, Locations.TreasureChest);
                // This keeps one pending entry per chest type. A type that is already pending is
                // replaced with the new rewards.
                PendingRewards[chestLvl] = rewards;
                isUpdateIconNeed = true;
            }

            if (isUpdateIconNeed && !isWin)
            {
                RaiseOnChange();
                ReportProgressToServer();
            }
        }

        /// <summary>
        /// Maps 1, 2 and 3 to wood, silver and gold; anything else returns Unknown, which callers
        /// treat as a sentinel.
        /// </summary>
        public ChestType ConvertChestIdToChestType(int chestId)
        {
            switch (chestId)
            {
                case 1: return ChestType.TreasureWood;
                case 2: return ChestType.TreasureSilver;
                case 3: return ChestType.TreasureGold;
            }
            return ChestType.Unknown;
        }

        public int ConvertChestTypeToChestId(ChestType chestType)
        {
            switch (chestType)
            {
                case ChestType.TreasureWood  : return 1;
                case ChestType.TreasureSilver: return 2;
                case ChestType.TreasureGold  : return 3;

            }
            // Any type other than the three chests, including Unknown, maps to 0.
            return 0;
        }

        public override void Reset()
        {
            StartPlayerLevel = 0;
            ReceivedChests   = 0;
            // New collections are created rather than cleared, so instances previously handed out
            // by save DTOs are not emptied.
            ChestsLevels     = new Dictionary<ChestType, int>();
            ChestsRewards    = new Dictionary<ChestType, List<RewardItem>>();
            PendingRewards   = new Dictionary<ChestType, List<RewardItem>>();
            WeekNumber       = 0;
            WeekDaysRange    = new List<int>();
            IsPresented      = false;
            base.Reset();
        }

        public override object GetSaveDTO()
        {
            // The base save is cast to SemiOnlineEventSaveDTO and copied into the derived DTO
            // through its copy constructor, so base fields are carried alongside the chest fields.
            var save = new TreasureChestSaveDTO((SemiOnlineEventSaveDTO) base.GetSaveDTO())
            {
                StartLevel       = StartPlayerLevel,
                ReceivedChests   = ReceivedChests,
                PendingRewards   = PendingRewards,
                WeekNumber       = WeekNumber,
                WeekDaysRange    = WeekDaysRange,
                IsPresented      = IsPresented,
                ExpirationTime   = (int)ExpireTimeStamp
            };

            return save;
        }

        public override void ApplySaveDTO(object save)
        {
            base.ApplySaveDTO(save);

            var dto = save as TreasureChestSaveDTO;
            if (dto != null)
            {
                StartPlayerLevel = dto.StartLevel;
                ReceivedChests   = dto.ReceivedChests;
                PendingRewards   = dto.PendingRewards;
                WeekNumber       = dto.WeekNumber;
                WeekDaysRange    = dto.WeekDaysRange;
                // The level and reward tables are not saved. They start empty and are rebuilt by
                // RecalculateChestsLevels from Init or Restore.
                ChestsLevels     = new Dictionary<ChestType, int>();
                ChestsRewards    = new Dictionary<ChestType, List<RewardItem>>();
                // Older or partial saves may lack pending rewards, so a null is replaced with an
                // empty dictionary; HasPendingRewards would otherwise throw.
                if (PendingRewards == null) PendingRewards = new Dictionary<ChestType, List<RewardItem>>();
                IsPresented      = dto.IsPresented;
                ExpireTimeStamp  = dto.ExpirationTime;
            }
            else
            {
                // Any save that is not this DTO type resets all event state to defaults.
                Reset();
            }
        }

        public override object GetServerSaveDTO()
        {
            base.GetServerSaveDTO();

            // The start level travels through the shared server dictionary rather than inside the
            // DTO.
            _serverDictionaryManager.Set(EventStartLevelKey, StartPlayerLevel);

            return new TreasureChestDTO()
            {
                ReceivedChests = ReceivedChests,
                ExpirationTime = (int)(ExpireTimeStamp - TimeHelper.UtcNow().ConvertToTimestamp()),
                WeekNumber     = WeekNumber,
                WeekDaysRange  = WeekDaysRange
            };
        }

        public override void ApplyServerSaveDTO(object save, bool isRestore)
        {
            var dto = save as TreasureChestDTO;
            if (dto == null) return;

            ReceivedChests   = dto.ReceivedChests;
            WeekDaysRange    = dto.WeekDaysRange;
            WeekNumber       = dto.WeekNumber;
            // This reverses GetServerSaveDTO by adding the remaining seconds to the current time.
            // A zero or negative value leaves the expiry at 0.
            ExpireTimeStamp  = dto.ExpirationTime > 0 ? TimeHelper.UtcNow().AddSeconds(dto.ExpirationTime).ConvertToTimestamp() : 0;
            // If the server dictionary holds no start level, the default is -1.
            StartPlayerLevel = _serverDictionaryManager.Get(EventStartLevelKey, -1);
            base.ApplyServerSaveDTO(save, isRestore);
        }

        protected override global::Tasks.Task CreateReportProgressToServerTask(IInjector injector)
        {
            return new ReportTreasureChestLevelRequestTask(injector);
        }

        protected override global::Tasks.Task CreateRequestProgressFromServerTask(IInjector injector)
        {
            return new GetTreasureChestActivityTask(injector);
        }

        protected override bool IsReportProgressToServerSuccessful(global::Tasks.Task task)
        {
            var reportTask = task as ReportTreasureChestLevelRequestTask;
            // A report succeeds only if the task is the expected type and finished without errors.
            return reportTask != null && !reportTask.HasErrors;
        }

        protected override bool IsRequestProgressFromServerSuccessful(global::Tasks.Task task)
        {
            var requestTask = task as GetTreasureChestActivityTask;
            return requestTask != null && !requestTask.HasErrors;
        }

        #region Implementation of IEarlyInitializeManager

        public void EarlyInit()
        {
            var data = _localDataManager.LoadBinaryData("TreasureChest", false);
            // Config must be loaded here before IsAvailable, chest tables or Restart are used,
            // since they all dereference it.
            Config = _localDataManager.Deserialize<TreasureChestJson>(data);
            OnEarlyInitEvent(this);
        }

        #endregion

        #region Implementation of IHUDIconPresentedManager

        public bool IsIconAvailable => IsActive;

        private void RaiseOnIconAvailabilityChanged()
        {
            OnIconAvailabilityChangedEvent(typeof(ITreasureChestManager));
        }

        #endregion

        protected override void RaiseOnChange()
        {
            base.RaiseOnChange();
            // Every change notification is paired with a HUD icon notification, because icon
            // availability follows IsActive.
            RaiseOnIconAvailabilityChanged();
        }

        [Serializable]
        private class TreasureChestSaveDTO : SemiOnlineEventSaveDTO
        {
            public TreasureChestSaveDTO() { }
            /// <summary>
            /// Copy constructor used by GetSaveDTO to carry the base class's saved fields into this
            /// derived DTO.
            /// </summary>
            public TreasureChestSaveDTO(SemiOnlineEventSaveDTO baseSave) : base(baseSave) { }

            public int ExpirationTime { get; set; }
            public bool IsEventIntroduced { get; set; }
            public int StartLevel { get; set; }
            public int ReceivedChests { get; set; }
            public Dictionary<ChestType, List<RewardItem>> PendingRewards { get; set; }
            public int WeekNumber { get; set; }
            public List<int> WeekDaysRange { get; set; }
            public bool IsPresented { get; set; }
        }
    }
}
