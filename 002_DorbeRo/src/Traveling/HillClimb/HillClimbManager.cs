/*
 * Runs a timed level-ladder event. It stores the level, episode, attempts, end time and reward
 * state, grants the configured reward after the last level, and charges a life on a loss.
 * EarlyInit must load the config before Init, ReportWin or PrepareGameState run, because they read
 * Config.levelsCount. Every game state change passes through PrepareGameState, which switches
 * level configs between the event folder and the normal one and sets the level index for the match
 * engine. Progress changes raise OnChange and are sent to the server as scheduled tasks, and both
 * local and server save DTOs restore these fields.
 */
using Injection;
using System;
using System.IO;
using System.Text;
using Match2.Services;
using UnityEngine;
using DorbeRo.DTO;
using DorbeRo.Enums;
using DorbeRo.Hint;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;
using DorbeRo.Utils;
using DorbeRo.Utils.Time;
using IGameStateManager = Base.Managers.IGameStateManager;
using IWindowsManager = Base.Managers.IWindowsManager;

namespace Traveling.HillClimb
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public class HillClimbManager : IHillClimbManager
    {
        /// <summary>
        /// Both events start with an empty handler, so Invoke is called without a null check.
        /// </summary>
        public event Action<Type> OnIconAvailabilityChangedEvent = a => { };
        public event Action<IEarlyInitializeManager> OnEarlyInitEvent = a => { };

        [Inject]
        private IInjector _injector;
        [Inject]
        private IMatch2Bridge _match2Bridge;
        [Inject]
        private IPlayerManager _playerManager;
        [Inject]
        private IWindowsManager _windowsManager;
        [Inject]
        private IGameStateManager _gameStateManager;
        [Inject]
        private ILocalDataManager _localDataManager;
        [Inject]
        private IHillClimbLivesManager _hillClimbLivesManager;
        [Inject]
        private ILastLevelResultManager _lastLevelResultManager;
        [Inject]
        private IManageableTaskScheduler _manageableTaskScheduler;
        [Inject]
        private IInventoryManager _inventoryManager;

        private HillClimbConfigDTO _config;
        private readonly OneListener _changeListener = new OneListener();

        private HillClimbConfigDTO Config
        {
            get { return _config; }
        }

        public string EventId { get; set; }
        public int Level { get; set; }
        public int Episode { get; set; }
        public int EventEndTime { get; set; }
        public int[] LevelsAttempts { get; set; }
        public bool IsRewardReceived { get; set; }
        public bool IsPendingVisualizeReward { get; set; }
        /// <summary>
        /// True only while the reward is unclaimed and Level has reached the level count. Because
        /// ReportWin sets IsRewardReceived itself, this holds mainly when restored or server data
        /// puts Level at or past the count.
        /// </summary>
        public bool CanTakeReward { get { return !IsRewardReceived && Level >= Config.levelsCount; } }
        public bool IsEventIntroduced { get; set; }
        public bool IsHillClimbGame { get; private set; }
        /// <summary>
        /// The event is active while the converted end time is after the current UTC time.
        /// GetRemainingHours uses the same conversion and turns negative once that time has passed.
        /// </summary>
        public bool IsEventActive { get { return DateOptions.ToDateTime(EventEndTime) > TimeHelper.UtcNow(); } }
        public bool IsAvailableByLevel { get; set; }

        /// <summary>
        /// The quit warning applies only while the event is running and the current game is an
        /// event level.
        /// </summary>
        public bool IsLoseWarningAvailable { get { return IsEventActive && IsHillClimbGame; } }
        public string LoseWarningResourceId { get { return string.Empty; } }
        public object LoseWarningData { get { return "HillClimbQuitWarning"; } }

        public LocalesCategory LocalesCategory { get { return LocalesCategory.Default; } }

        public bool IsPreventProgressLose { get { return true; } }

        public double GetRemainingHours()
        {
            return DateOptions.ToDateTime(EventEndTime).Subtract(TimeHelper.UtcNow()).TotalHours;
        }

        public event Action OnChange
        {
            add { _changeListener.Add(value); }
            remove { _changeListener.Remove(value); }
        }

        public void Init()
        {
            // Reset only raises IsNeedToReset, so progress is actually cleared here at the next
            // Init.
            if (IsNeedToReset)
            {
                EventId = string.Empty;
                Level = 0;
                Episode = 0;
                LevelsAttempts = new int[Config.levelsCount];
                EventEndTime = 0;
                IsRewardReceived = false;
                IsEventIntroduced = false;
            }

            // Ensures one attempt counter per level, for example 10 entries for a 10-level config,
            // when the restored data carried none.
            if (LevelsAttempts == null)
            {
                LevelsAttempts = new int[Config.levelsCount];
            }

            _gameStateManager.CHANGE_STATE += PrepareGameState;
            _playerManager.OnLevelUpEvent += OnPlayerLevelUpCallback;
            // Level-ups request event activity from the server, and RequestActivity returns early
            // unless this flag is set.
            IsAvailableByLevel = true;
        }

        private void OnPlayerLevelUpCallback()
        {
            RequestActivity();
        }

        public void ReportWin()
        {
            if (!IsHillClimbGame)
            {
                return;
            }

            // Level never passes levelsCount here. With 5 levels and Level 4, a win makes Level 5,
            // which pays every configured reward, marks it received and sets Level back to 4.
            if (Level < Config.levelsCount)
            {
                Level++;
            }

            _lastLevelResultManager.Reset();

            if (Level >= Config.levelsCount)
            {
                foreach (var rewardItem in Config.reward)
                {
                    _inventoryManager.Add(rewardItem.Id, rewardItem.Quantity);
                }
                IsRewardReceived = true;
                Level = Config.levelsCount - 1;
                IsPendingVisualizeReward = true;
            }
            RaiseOnChange();
            ReportProgressToServer();
        }

        public void SwitchToHillClimbMap()
        {
            if (IsPendingVisualizeReward)
            {
                // With a pending reward, the rewards window opens instead of the map, and closing
                // it returns to the main state. IgnoreRewardDispatch is set because the items were
                // already added to the inventory by ReportWin.
                _windowsManager.Open(Base.Managers.WindowId.REWARDS, new RewardsWindowData
                {
                    Type = ChestType.HillClimb,
                    Rewards = Config.reward,
                    OnHideEnd = rewardList =>
                    {
                        _gameStateManager.Current = GameState.Main;
                    },
                    IgnoreRewardDispatch = true
                });
                IsPendingVisualizeReward = false;
            }
            else
            {
                _gameStateManager.Current = GameState.HillClimb;
            }
        }

        public void ReportLose(bool isRecover)
        {
            if (isRecover)
            {
                // A recovered interrupted game counts as a loss only when the last-result record
                // marks it as an event game; this path does not check IsHillClimbGame.
                if (!_lastLevelResultManager.IsLastGameHillclimb)
                {
                    return;
                }
            }
            else
            {
                if (!IsHillClimbGame)
                {
                    return;
                }
                _lastLevelResultManager.Reset();
            }

            // A loss costs one life and restarts the ladder at level 0 on both paths, but only a
            // live loss switches the state back to the event map.
            _hillClimbLivesManager.AddLives(-1);
            Level = 0;
            RaiseOnChange();
            ReportProgressToServer();
            if (!isRecover)
            {
                _gameStateManager.Current = GameState.HillClimb;
            }
        }

        public void RaiseOnChange()
        {
            // Icon listeners are notified before OnChange subscribers.
            RaiseOnIconAvailabilityChanged();
            _changeListener.SafeInvoke();
        }

        public void RequestActivity()
        {
            if (!IsAvailableByLevel)
            {
                return;
            }

            // Server work is queued as a task through the scheduler instead of running here.
            var task = new HillClimbGetActivityServerTask(_injector);
            _manageableTaskScheduler.ExecuteImmediately(task);
        }

        private void PrepareGameState(Base.Managers.GameState state)
        {
            // Transitions are matched by previous and current state; any other transition leaves
            // the config path and selected index unchanged.
            if (IsHillClimbModeNow)
            {
                IsHillClimbGame = true;
                LevelConfigService.Instance.SetLevelConfigDirectoryPath("HillClimb", DirectoryLoad.Resources);
                // The index counts levels across episodes: Episode 2, 10 levels per episode and
                // Level 3 give 13, and with Episode 1 it equals Level.
                _match2Bridge.Match2SelectedIndex = ((Episode - 1) * Config.levelsCount) + Level;
            } 
            else if (IsNormalModeNow)
            {
                // Returning from the event map, or from a game while an event game was running,
                // switches back to the normal level folder and the player's own level.
                IsHillClimbGame = false;
                LevelConfigService.Instance.SetLevelConfigDirectoryPath("Json", DirectoryLoad.Resources);
                _match2Bridge.Match2SelectedIndex = _playerManager.Level;
            } 
            else if (IsFinishedHillClimbLevel)
            {
                // When an event game returns to the map, only the index is refreshed, which picks
                // up a Level changed by ReportWin or ReportLose.
                _match2Bridge.Match2SelectedIndex = ((Episode - 1) * Config.levelsCount) + Level;
            }
        }

        private bool IsHillClimbModeNow
        {
            get
            {
                return _gameStateManager.IsPreviousState(GameState.Main) && _gameStateManager.Current == GameState.HillClimb;
            }
        }

        private bool IsNormalModeNow
        {
            get
            {
                return _gameStateManager.Current == GameState.Main &&
                       (_gameStateManager.IsPreviousState(GameState.HillClimb) ||
                        (_gameStateManager.IsPreviousState(GameState.Game) && IsHillClimbGame));
            }
        }

        private bool IsFinishedHillClimbLevel
        {
            get { return _gameStateManager.IsPreviousState(GameState.Game) && _gameStateManager.Current == GameState.HillClimb; }
        }

        private void ReportProgressToServer()
        {
            var task = new HillClimbSetProgressTask(_injector);
            _manageableTaskScheduler.ExecuteImmediately(task);
        }

        public object GetSaveDTO()
        {
            return new HillClimbSaveDTO
            {
                EventId = EventId,
                Level = Level,
                Episode = Episode,
                LevelsAttempts = LevelsAttempts,
                EventEndTime = EventEndTime,
                IsRewardReceived = IsRewardReceived,
                IsEventIntroduced = IsEventIntroduced
            };
        }

        public void ApplySaveDTO(object save)
        {
            // A null or differently typed save only flags a reset, which Init then applies.
            var dto = save as HillClimbSaveDTO;
            if (dto != null)
            {
                EventId = dto.EventId;
                Level = dto.Level;
                Episode = dto.Episode;
                LevelsAttempts = dto.LevelsAttempts;
                EventEndTime = dto.EventEndTime;
                IsRewardReceived = dto.IsRewardReceived;
                IsEventIntroduced = dto.IsEventIntroduced;
            }
            else
            {
                Reset();
            }
        }

        public void Reset()
        {
            IsNeedToReset = true;
        }

        public bool IsNeedToReset { get; set; }
        public bool IsIconAvailable { get { return IsEventActive && !IsRewardReceived; } }

        private void RaiseOnIconAvailabilityChanged()
        {
            // Listeners receive the interface type, which identifies the icon whose availability
            // may have changed.
            OnIconAvailabilityChangedEvent.Invoke(typeof(IHillClimbManager));
        }

        public void EarlyInit()
        {
            // The config is read from the local HillClimb folder and deserialized, and
            // OnEarlyInitEvent then tells listeners that this manager is ready.
            var bundleSource = _localDataManager.LoadBinaryData(Path.Combine("HillClimb", "HillClimbConfig"));
            _config = _localDataManager.Deserialize<HillClimbConfigDTO>(bundleSource);
            OnEarlyInitEvent.Invoke(this);
        }

        public object GetServerSaveDTO()
        {
            return new HillClimbProgressDTO
            {
                HcLivesCount = _hillClimbLivesManager.LivesCount,
                HcLevel = Level,
                HcEpisode = Episode,
                HcRewardGot = IsRewardReceived,
                EventId = EventId
            };
        }

        public void ApplyServerSaveDTO(object save, bool isRestore)
        {
            var dtoHC = save as HillClimbProgressDTO;
            // Anything other than a progress DTO is ignored. A valid one overwrites lives, level,
            // episode, reward flag and event id, leaves the end time and attempts untouched, and
            // then notifies listeners.
            if (dtoHC == null)
                return;
            _hillClimbLivesManager.LivesCount = dtoHC.HcLivesCount;
            Level = dtoHC.HcLevel;
            Episode = dtoHC.HcEpisode;
            IsRewardReceived = dtoHC.HcRewardGot;
            EventId = dtoHC.EventId;

            RaiseOnChange();
        }
    }

    [Serializable]
    public class HillClimbSaveDTO : ManagerSaveDTOBase
    {
        public string EventId { get; set; }
        public int Level { get; set; }
        public int Episode { get; set; }
        public int EventEndTime { get; set; }
        public int[] LevelsAttempts { get; set; }
        public bool IsRewardReceived { get; set; }
        public bool IsEventIntroduced { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine(" - Hill Climb Save - ");
            sb.AppendLine("event id : " + EventId);
            sb.AppendLine("level : " + Level);
            sb.AppendLine("episode : " + Episode);
            sb.AppendLine("event end time : " + EventEndTime);
            sb.AppendLine();
            sb.AppendLine(" levels attempts");
            sb.AppendLine();
            // LevelsAttempts must be non-null here because it is enumerated directly.
            foreach (var levelsAttempt in LevelsAttempts)
            {
                sb.Append(levelsAttempt + ", ");
            }
            sb.AppendLine();
            sb.AppendLine("is reward received : " + IsRewardReceived);
            sb.AppendLine("is event introduced : " + IsEventIntroduced);
            return sb.ToString();
        }
    }
}
