/*
 * Runs the crown rush streak on top of SemiOnlineEventManager. The inherited members supply the
 * event ids, expiry, IsActive and the report and request flow, and this class feeds them the level
 * streak, config, week data, save shapes and the two server request tasks. First-try wins raise
 * CurrentLevel up to 3 and a loss resets it to 0, each before handing over to the base report.
 * Save and server DTOs extend the base ones, with this class's fields applied around the base
 * calls. EarlyInit must load the config before availability or rewards are read.
 */
using System;
using System.Collections.Generic;
using DorbeRo.DTO;
using Injection;
using Tasks;
using Traveling.HillClimb;
using Traveling.Tasks;
using Traveling.Tasks.ServerRequests;
using DorbeRo.Utils.Time;
using DorbeRo.Enums;
using DorbeRo.Traveling.TreasureChest;
using DorbeRo.Utils;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public sealed class TravelingCrownRushManager : SemiOnlineEventManager,
                                                                ICrownRushManager,
                                                                IEarlyInitializeManager,
                                                                IEventManager,
                                                                IHUDIconPresentedManager,
                                                                ILoseWarningManager
    {
        [Inject] private IAnalyticManager             _analyticManager;
        [Inject] private IHillClimbManager            _hillClimbManager;
        [Inject] private ILastLevelResultManager      _lastLevelResultManager;
        [Inject] private ILocalDataManager            _localDataManager;
        [Inject] private ITBLocalizationManager       _tbLocalizationManager;
        [Inject] private ITopScoresManager            _topScoresManager;
        
        /// <summary>
        /// Set by EarlyInit; IsAvailable and BoostersToSpawn throw NullReferenceException if read
        /// before that.
        /// </summary>
        private CrownRushJson Config { get; set; }

        private const    int  BASIC_EVENT_LEVEL = 0;
        private const    int  MAX_EVENT_LEVEL   = 3;

        public event Action<IEarlyInitializeManager> OnEarlyInitEvent = _ => { };
        
        /// <summary>
        /// Matches the key string CrownRushManager stores its server event id under.
        /// </summary>
        protected override string EventIdKey => "CrownRushEventId";

        public bool IsPresented { get; private set; }
        
        public override bool IsIntroduced => IsPlayingActiveEvent;

        private bool IsPlayingActiveEvent => LocalEventId == ServerEventId;

        public int CurrentLevel { get; private set; }
        public int PreviousLevel { get; private set; }

        private bool IsEnabledInConfig => Config.Enabled;

        private bool IsAvailableByLevel => _playerManager.Level >= Config.StartLevel;
        
        public IEnumerable<RewardItem> BoostersToSpawn =>
            CurrentLevel > BASIC_EVENT_LEVEL && CurrentLevel <= MAX_EVENT_LEVEL ? Config.AllLevels[CurrentLevel - 1].Rewards : new List<RewardItem>();

        private int       WeekNumber    { get; set; }
        private List<int> WeekDaysRange { get; set; }

        #region ICrownRushManager implementations

        public override bool IsAvailable => IsEnabledInConfig && IsAvailableByLevel;

        protected override Locations AnalyticsEventId => Locations.CrownRush;

        /// <summary>
        /// Clears the streak and assigns a new event id before the base restart runs, so the
        /// restarted event starts from level 0.
        /// </summary>
        protected override void Restart()
        {
            ResetLevel();
            AssignNewEventId();
            base.Restart();
        }

        /// <summary>
        /// Ignores wins while inactive, in hill climb or after a failed first attempt. At level 1,
        /// PreviousLevel becomes 1 and CurrentLevel 2 before base.ReportWin runs, while at level 3
        /// only PreviousLevel is set and the base is not called.
        /// </summary>
        public override void ReportWin()
        {
            if (!IsActive) return;
            if (_hillClimbManager.IsHillClimbGame) return;
            if (_lastLevelResultManager.FirstCompletionAttempts > 0) return;
            PreviousLevel = CurrentLevel == MAX_EVENT_LEVEL ? MAX_EVENT_LEVEL : CurrentLevel;
            if (CurrentLevel >= MAX_EVENT_LEVEL) return;

            CurrentLevel++;
            base.ReportWin();
        }

        /// <summary>
        /// A loss drops the streak to 0 and keeps the old level in PreviousLevel before the base
        /// report runs.
        /// </summary>
        public override void ReportLose()
        {
            if (_hillClimbManager.IsHillClimbGame) return;
            if (!IsActive) return;
            PreviousLevel = CurrentLevel;
            CurrentLevel = BASIC_EVENT_LEVEL;


            base.ReportLose();
        }

        public override void ReportIntroduce()
        {
            IsPresented = true;
            RaiseOnChange();
        }

        public void ReportVisualizeProgress()
        {
            PreviousLevel = CurrentLevel;
            RaiseOnChange();
        }

        /// <summary>
        /// The new event id is the current WeekNumber, e.g. week 12 gives id 12.
        /// </summary>
        protected override int GenerateNewEventId()
        {
            return WeekNumber;
        }

        private void ResetLevel()
        {
            CurrentLevel = PreviousLevel = BASIC_EVENT_LEVEL;
        }

        public override void Reset()
        {
            ResetLevel();
            ExpireTimeStamp = 0;
            WeekNumber = 0;
            WeekDaysRange = new List<int>();
            base.Reset();
        }

        #endregion

        #region Save-Load

        /// <summary>
        /// This private nested type shadows the namespace-level CrownRushSaveDTO inside this class,
        /// so the casts and type checks here refer to this one. The second constructor passes an
        /// existing base save to the base constructor.
        /// </summary>
        [Serializable]
        private class CrownRushSaveDTO : SemiOnlineEventSaveDTO
        {
            public CrownRushSaveDTO()
            {
            }

            public CrownRushSaveDTO(SemiOnlineEventSaveDTO baseSave) : base(baseSave)
            {
            }

            public int       CrownRushLevel { get; set; }
            public int       CrownRushExpTime { get; set; }
            public bool      PrefsCrownRushEnabled { get; set; }
            public int       PrefsCrownRushEndTimeStamp { get; set; }
            public string    PrefsCrownRushResetLevelTrigger { get; set; }
            public string    UniqueIdentifier { get; set; }
            public int       Level { get; set; }
            public long      ExpireTimeStamp { get; set; }
            public int       WeekNumber { get; set; }
            public List<int> WeekDaysRange { get; set; }
        }

        /// <summary>
        /// Wraps the base save in this DTO and adds level, expiry and week data; if base.GetSaveDTO
        /// returns a non-null object of another type, the cast throws InvalidCastException.
        /// </summary>
        public override object GetSaveDTO()
        {
            return new CrownRushSaveDTO((SemiOnlineEventSaveDTO)base.GetSaveDTO())
            {
                Level = CurrentLevel,
                ExpireTimeStamp = ExpireTimeStamp,
                WeekNumber = WeekNumber,
                WeekDaysRange = WeekDaysRange
            };
        }

        /// <summary>
        /// Base fields are applied first; a save of any other type, null included, resets this
        /// class's fields and then the base through Reset.
        /// </summary>
        public override void ApplySaveDTO(object save)
        {
            base.ApplySaveDTO(save);
            if (save is CrownRushSaveDTO crownRushSave)
            {
                CurrentLevel = crownRushSave.Level;
                PreviousLevel = CurrentLevel;
                WeekNumber = crownRushSave.WeekNumber;
                WeekDaysRange = crownRushSave.WeekDaysRange;
                ExpireTimeStamp = crownRushSave.ExpireTimeStamp;
            }
            else Reset();
        }
        
        /// <summary>
        /// The return value of base.GetServerSaveDTO is discarded; expiry goes out as remaining
        /// time, which is negative once expired, and the week data travels with the level.
        /// </summary>
        public override object GetServerSaveDTO()
        {
            base.GetServerSaveDTO();
            return new CrownRushDTO
            {
                CrownRushLevel   = CurrentLevel, 
                CrownRushExpTime = (int)(ExpireTimeStamp - DateOptions.ConvertToTimestamp(TimeHelper.UtcNow())),
                WeekNumber = WeekNumber,
                WeekDaysRange = WeekDaysRange
            };
        }
        
        /// <summary>
        /// This class's fields are set before base.ApplyServerSaveDTO, so level, week and expiry
        /// are already updated when the base runs. A remaining time of 0 or less becomes
        /// ExpireTimeStamp 0, and any other object type is ignored.
        /// </summary>
        public override void ApplyServerSaveDTO(object save, bool isRestore)
        {
            if (!(save is CrownRushDTO serverSave)) return;

            CurrentLevel = serverSave.CrownRushLevel;
            PreviousLevel = CurrentLevel;
            WeekNumber = serverSave.WeekNumber;
            WeekDaysRange = serverSave.WeekDaysRange;
            ExpireTimeStamp = serverSave.CrownRushExpTime > 0 ? DateOptions.ConvertToTimestamp(TimeHelper.UtcNow().AddSeconds(serverSave.CrownRushExpTime)) : 0;
            base.ApplyServerSaveDTO(save, isRestore);
        }

        #endregion

        #region task wrappers

        protected override Task CreateReportProgressToServerTask(IInjector injector)
        {
            return new ReportCrownRushLevelRequestTask(injector);
        }

        protected override Task CreateRequestProgressFromServerTask(IInjector injector)
        {
            return new GetCrownRushRequestTask(injector);
        }

        /// <summary>
        /// True only for a ReportCrownRushLevelRequestTask without errors; any other task type
        /// counts as failed.
        /// </summary>
        protected override bool IsReportProgressToServerSuccessful(Task task)
        {
            return task is ReportCrownRushLevelRequestTask reportTask && !reportTask.HasErrors;
        }

        protected override bool IsRequestProgressFromServerSuccessful(Task task)
        {
            return task is GetCrownRushRequestTask getCrownRushTask && !getCrownRushTask.HasErrors;
        }

        #endregion

        /// <summary>
        /// Loads and deserializes the config, then raises OnEarlyInitEvent with this manager.
        /// </summary>
        public void EarlyInit()
        {
            var bytes = _localDataManager.LoadBinaryData("CrownRush", false);
            Config = _localDataManager.Deserialize<CrownRushJson>(bytes);
            OnEarlyInitEvent.Invoke(this);
        }

        #region Control Centric

        /// <summary>
        /// The lose warning is offered only outside hill climb, while the event is active and while
        /// top scores is inactive.
        /// </summary>
        public bool   IsLoseWarningAvailable => !_hillClimbManager.IsHillClimbGame && IsActive && !_topScoresManager.IsActive;
        public string LoseWarningResourceId  => string.Empty;

        public object LoseWarningData => _tbLocalizationManager.Localize(LOSE_WARNING_ID, LocalesCategory.Hint);

        private const string LOSE_WARNING_ID = "NotGiveUp";

        // LoseWarningManager
        public LocalesCategory LocalesCategory      => LocalesCategory.Hint;
        public bool            IsPreventProgressLose => true;

        public bool IsIconAvailable => IsActive;

        #region Life Circle

        public event Action<Type> OnIconAvailabilityChangedEvent = _ => { };
        private void RaiseOnIconAvailabilityChanged()
        {
            OnIconAvailabilityChangedEvent.Invoke(typeof(ICrownRushManager));
        }

        /// <summary>
        /// Each change notification also raises the icon event tagged with the ICrownRushManager
        /// type.
        /// </summary>
        protected override void RaiseOnChange()
        {
            base.RaiseOnChange();
            RaiseOnIconAvailabilityChanged();
        }

        #endregion

        #endregion
    }
}
