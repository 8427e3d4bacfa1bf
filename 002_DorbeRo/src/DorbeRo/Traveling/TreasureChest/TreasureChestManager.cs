/*
 * Runs a standalone weekly treasure chest event. Three chests sit on map levels offset from
 * StartLevel, and the player collects them as they complete those levels. Config comes from
 * EarlyInit. Expiry is tracked as TimeLeft and counted down by a one-second timer, which the
 * ExpirationTime setter attaches or detaches. Progress goes to the server through task objects:
 * pending flags, saved locally, mark reports and requests that have not yet finished so
 * RequestActivity or a level-up can retry them. ApplyServerSaveDTO feeds server state back in and
 * recalculates availability.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Base.Managers;
using DG.Tweening;
using Injection;
using Managers;
using Tasks;
using Traveling.Enumerators;
using Traveling.Managers.Map;
using Traveling.Tasks.ServerRequests;
using UnityEngine;
using DorbeRo.DTO;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;
using DorbeRo.Utils.Time;
using DorbeRo.VO;
using Task = Tasks.Task;

namespace DorbeRo.Traveling.TreasureChest
{
	using RewardItem = global::DorbeRo.VO.RewardItem;
	public class TreasureChestManager
	{
		public event Action<Type> OnIconAvailabilityChangedEvent = delegate { };
		public event Action<IEarlyInitializeManager> OnEarlyInitEvent = delegate { };

		[Inject] private IManageableTaskScheduler _manageableTaskScheduler;
		[Inject] private ILocalDataManager _localDataManager;
		[Inject] private IAnalyticManager _analyticManager;
		[Inject] private IInventoryManager _inventoryManager;
		[Inject] private IWindowsManager _windowsManager;
		[Inject] private IPlayerManager _playerManager;
		[Inject] private IGameManager _gameManager;
		[Inject] private IMapManager _mapManager;
		[Inject] private IInjector _injector;
		[Inject] private ITimer _timer;

		private const int NoneChestId  = 0;
		/// <summary>
		/// Chest ids run from FirstChestId to LastChestId, and the loops below assume they are
		/// contiguous.
		/// </summary>
		private const int FirstChestId = 1;
		private const int LastChestId  = 3;
		
		private TreasureChestJson _config;

		private int          StartLevel        { get; set; }
		public  int          ReceivedChests    { get; private set; }
		public  int          WeekNumber        { get; private set; }
		public  List<int>    WeekDaysRange     { get; private set; }
		private string       EventId           { get; set; }

		private readonly OneListener _changeListener = new OneListener();

		public event Action OnChange
		{
			// Subscriptions are routed through the OneListener instance instead of a plain
			// delegate field.
			add { _changeListener.Add(value); }
			remove { _changeListener.Remove(value); }
		}

		public int ExpirationTime
		{
			// Whole seconds left, truncating any fraction of TimeLeft.
			get { return (int) TimeLeft.TotalSeconds; }
			private set
			{
				// TimeLeft must be set first, because IsEventActive reads it through
				// ExpirationTime to decide whether to keep the tick handler.
				TimeLeft = TimeSpan.FromSeconds(value);
				if (IsEventActive)
				{
					// The handler is removed before it is added so repeated assignments never
					// attach it twice.
					_timer.ONE_SECOND_TICK -= OnSecondTick;
					_timer.ONE_SECOND_TICK += OnSecondTick;
				}
				else
				{
					_timer.ONE_SECOND_TICK -= OnSecondTick;
				}
			}
		}

		public bool IsEventAvailable => IsEventActive && IsEventAvailableByLevel;

		public bool IsEventActive
		{
			// Active requires the config to be loaded, enabled and not expired. Before EarlyInit
			// the config is null, so the setter above never subscribes the timer.
			get { return _config != null && _config.Enabled && ExpirationTime != 0; }
			private set
			{
				// This changes the loaded config object in memory, so the event stays disabled
				// until EarlyInit reloads it.
				_config.Enabled = value;
				RaiseOnChanged();
			}
		}

		public bool IsEventIntroduced { get; set; }

		public bool IsEventAvailableByLevel => _playerManager.Level >= _config.StartLevel;

		public bool LevelIsPendingForReward
		{
			get
			{
				// Checks only chests not yet received. With StartLevel 10 and deltas 3, 6 and 9,
				// chests sit at levels 13, 16 and 19; with one received and player level 17, the
				// last completed level 16 matches chest 2.
				for (var i = ReceivedChests + 1; i <= LastChestId; i++)
				{
					if (LastCompletedLevel == GetChestMapLevel(i))
						return true;
				}

				return false;
			}
		}

		public TimeSpan TimeLeft { get; private set; }

		public int ActiveChestId => ReceivedChests + 1;

		private int LastCompletedLevel => _playerManager.Level - 1;
		/// <summary>
		/// Week number concatenated with the last day in the range as text, for example 12 and 7
		/// give "127". It is empty when there is no range.
		/// </summary>
		private string FormattedEventId => WeekDaysRange != null && WeekDaysRange.Count > 0 ? WeekNumber + WeekDaysRange[WeekDaysRange.Count - 1].ToString() : string.Empty;
		
		private TreasureChestJson Config => _config;

		private bool IsPendingRequestProgressFromServer { get; set; }
		private bool IsPendingReportProgressToServer    { get; set; }

		public void Init()
		{
			_mapManager.OnChestClickedEvent += OnChestClickedEvent;
			_playerManager.OnLevelUpEvent   += OnPlayerLevelUpCallback;
		}

		private void OnPlayerLevelUpCallback()
		{
			// A server fetch still outstanding for an event not yet introduced is retried on
			// level-up instead of recalculating from stale data.
			if (IsPendingRequestProgressFromServer && !IsEventIntroduced)
			{
				RequestProgressFromServer();
			}
			else
			{
				RecalculateEventActivity();
			}
		}

		public void RequestActivity()
		{
			var sequence = new TaskSequenceBuilder();

			// Unfinished reports go first so the server sees local progress before the activity
			// fetch. The sequence is executed even if it is empty.
			if (IsPendingReportProgressToServer)
				sequence.Add(ReportProgressToServer(false));

			if (!IsEventIntroduced && IsEventAvailable)
				sequence.Add(RequestProgressFromServer(false));

			_manageableTaskScheduler.ExecuteImmediately(sequence.Build());
		}

		private void RecalculateEventActivity()
		{
			if (!IsEventAvailableByLevel)
				return;

			// A new week id while the event is not introduced restarts progress and reports the
			// reset to the server.
			if (!IsEventIntroduced && EventId != FormattedEventId)
			{
				EventId = FormattedEventId;
				StartLevel = IsEventAvailableByLevel ? _playerManager.Level : _config.StartLevel;
				ReceivedChests = 0;
				ReportProgressToServer();
			}
			else if (ReceivedChests >= LastChestId)
			{
				// All chests collected: zeroing expiry deactivates the event and stops the timer.
				// Returning here leaves the availability list and listeners untouched.
				ExpirationTime = 0;
				return;
			}

			if (IsEventAvailable)
				AddEventsAvailabilities();
			else
				RemoveEventsAvailabilities();

			RaiseOnChanged();
		}

		public List<RewardItem> CurrentReward
		{
			get
			{
				// Uses the last completed level, so the reward belongs to the chest whose map
				// level the player has just finished.
				var currentLvl = _playerManager.Level - 1;
				return GetRewardsByProgressLevel(currentLvl);
			}
		}

		public void CollectChest()
		{
			// The result is null if the config has no chests, and empty if no chest sits on the
			// last completed level. This method does not advance ReceivedChests.
			var rewards = CurrentReward;

			foreach (var reward in rewards)
			{
				_inventoryManager.Add(reward.Id, reward.Quantity, false);
			}

			_analyticManager.RewardCollect(rewards, Locations.TreasureChest);
		}

		public void OpenChest()
		{
			for (var i = ReceivedChests + 1; i <= LastChestId; i++)
			{
				// Takes the highest unreceived chest whose map level equals the last completed
				// level. For example, with one received and level 16 completed where chest 2 sits,
				// ReceivedChests becomes 2.
				if (GetChestMapLevel(i) == LastCompletedLevel)
					ReceivedChests = i;
			}

			if (ReceivedChests >= LastChestId)
				ExpirationTime = 0;

			// Marked pending before reporting. The completion callback clears it only if the
			// request had no errors.
			IsPendingReportProgressToServer = true;

			RaiseOnChanged();
			ReportProgressToServer();
		}

		private void OnSecondTick()
		{
			if (TimeLeft > TimeSpan.Zero)
			{
				TimeLeft = TimeLeft.SubtractSecond();
			}
			else
			{
				// The setter disables the config and notifies. Setting ExpirationTime to 0 then
				// detaches this tick handler, since the event is no longer active.
				IsEventActive = false;
				ExpirationTime = 0;
				RaiseOnChanged();
			}
		}

		public int GetChestMapLevel(int chestId)
		{
			if (Config.ChestsVO == null)
				return -1;

			var chestVO = Config.ChestsVO.FirstOrDefault(chestVo => chestVo.Id.Equals(chestId));
			// The map level is StartLevel plus the chest's delta; -1 means no config chests or no
			// chest with this id.
			return chestVO != null ? StartLevel + chestVO.LevelsDelta : -1;
		}

		public ChestType GetChestType(int chestMapLevel)
		{
			if (Config.ChestsVO == null)
				return ChestType.Unknown;

			// Reverses GetChestMapLevel: map level 16 with StartLevel 10 gives delta 6, and the
			// matching chest's Id is cast directly to ChestType.
			var levelDelta = chestMapLevel - StartLevel;
			var chestVO = Config.ChestsVO.FirstOrDefault(chestVo => chestVo.LevelsDelta.Equals(levelDelta));
			return chestVO != null ? (ChestType) chestVO.Id : ChestType.Unknown;
		}

		public IEnumerable<MapChestVO> GetActiveMapChests()
		{
			var chests = new List<MapChestVO>();

			if (!IsEventAvailableByLevel || !IsEventActive)
				return chests;

			for (var i = FirstChestId; i <= LastChestId; i++)
			{
				var chestLevelIndex = GetChestMapLevel(i);
				// Skips chests already received and chests whose level is below the player's
				// current level, so only chests still ahead on the map are returned.
				if (i <= ReceivedChests || chestLevelIndex < _playerManager.Level)
					continue;

				chests.Add(new MapChestVO { LevelIndex = chestLevelIndex, Type = (ChestType) i });
			}

			return chests;
		}

		public List<RewardItem> GetRewardsByProgressLevel(int progressLevel)
		{
			return GetChestVOReward(() => Config.ChestsVO.FirstOrDefault(chestVo => chestVo.LevelsDelta + StartLevel == progressLevel));
		}

		public List<RewardItem> GetRewardsByChestType(ChestType chestType)
		{
			// Looks up by position in the config list: type value minus one is the index, so the
			// list order must follow the chest types. An index out of range yields an empty list.
			return GetChestVOReward(() => Config.ChestsVO.ElementAtOrDefault((int) chestType - 1));
		}

		private List<RewardItem> GetChestVOReward(Func<TreasureChestVO> getVOFunc)
		{
			if (Config.ChestsVO == null)
				return null;

			var chestVO = getVOFunc();
			// The result is null when the config has no chests and an empty list when nothing
			// matched, so callers must handle both.
			return chestVO != null ? chestVO.Reward : new List<RewardItem>();
		}

		private void AddEventsAvailabilities()
		{
			if (!_gameManager.EventsAvailabilities.Contains(Locations.TreasureChest))
				_gameManager.EventsAvailabilities.Add(Locations.TreasureChest);

			// The availability entry is added once, but the analytics call fires on every
			// recalculation that finds the event available.
			_analyticManager.EventAvailable(Locations.TreasureChest.ToString());
		}

		private void RemoveEventsAvailabilities()
		{
			if (_gameManager.EventsAvailabilities.Contains(Locations.TreasureChest))
				_gameManager.EventsAvailabilities.Remove(Locations.TreasureChest);
		}

		private void OnChestClickedEvent(MapChest model)
		{
			// Clicks are ignored while the game state is busy; otherwise the window opens with the
			// chest type as an int.
			if (_gameManager.StateIsBusy) return;

			_windowsManager.Open(WindowId.TREASURE_CHEST, new TreasureChestWindowData((int)model.Type));
		}

		#region Save

		public void Reset()
		{
			StartLevel          = 0;
			ReceivedChests      = 0;
			// Goes through the setter, so it also detaches the timer tick.
			ExpirationTime      = 0;
			WeekNumber          = 0;
			WeekDaysRange       = new List<int>();
			EventId             = String.Empty;
			IsEventIntroduced   = false;
		}

		public object GetSaveDTO()
		{
			return new TreasureChestSaveDTO
			{
				StartLevel      = StartLevel,
				ReceivedChests  = ReceivedChests,
				ExpirationTime  = ExpirationTime,
				WeekNumber      = WeekNumber,
				WeekDaysRange   = WeekDaysRange,
				EventId         = EventId,
				IsEventIntroduced = IsEventIntroduced,
				IsPendingReportProgressToServer = IsPendingReportProgressToServer
			};
		}

		public void ApplySaveDTO(object save)
		{
			var dto = save as TreasureChestSaveDTO;

			if (dto != null)
			{
				StartLevel                      = dto.StartLevel;
				ReceivedChests                  = dto.ReceivedChests;
				// Assigned through the setter, so the countdown resumes only if the config is
				// already loaded and enabled at this point.
				ExpirationTime                  = dto.ExpirationTime;
				WeekNumber                      = dto.WeekNumber;
				WeekDaysRange                   = dto.WeekDaysRange;
				EventId                         = dto.EventId;
				IsEventIntroduced               = dto.IsEventIntroduced;
				IsPendingReportProgressToServer = dto.IsPendingReportProgressToServer;
			}
			else
			{
				Reset();
			}
		}

		#endregion

		#region HUD icon

		public bool IsIconAvailable => IsEventAvailable;

		private void RaiseOnIconAvailabilityChanged()
		{
			OnIconAvailabilityChangedEvent(typeof(ITreasureChestManager));
		}

		#endregion

		#region IEarlyInitializeManager

		public void EarlyInit()
		{
			var data = _localDataManager.LoadBinaryData("TreasureChest", false);
			_config = _localDataManager.Deserialize<TreasureChestJson>(data);
		}

		#endregion

		public object GetServerSaveDTO()
		{
			return new TreasureChestDTO
			{
				ReceivedChests = ReceivedChests,
				ExpirationTime = ExpirationTime,
				WeekNumber     = WeekNumber,
				WeekDaysRange  = WeekDaysRange
			};
		}

		public void ApplyServerSaveDTO(object save)
		{
			var dto = save as TreasureChestDTO;
			if (dto == null) return;

			ExpirationTime  = dto.ExpirationTime;
			ReceivedChests  = dto.ReceivedChests;
			WeekDaysRange   = dto.WeekDaysRange;
			WeekNumber      = dto.WeekNumber;
			// The fetch is treated as complete once its data is applied, so later level-ups
			// recalculate instead of fetching again.
			IsPendingRequestProgressFromServer = false;
			RecalculateEventActivity();
		}

		private Task ReportProgressToServer(bool autoExecute = true)
		{
			IsPendingReportProgressToServer = true;

			var task = new ReportTreasureChestLevelRequestTask(_injector);
			task.Complete += OnReportEventCompleteCallback;
			// Callers building a task sequence pass false and run the returned task themselves.
			if (autoExecute)
				_manageableTaskScheduler.ExecuteImmediately(task);

			return task;
		}

		private void OnReportEventCompleteCallback(ITask task)
		{
			task.Complete                     -= OnReportEventCompleteCallback;
			// The handler detaches itself, and the pending flag stays set on failure so
			// RequestActivity retries the report.
			IsPendingReportProgressToServer = ((ReportTreasureChestLevelRequestTask)task).HasErrors;
		}

		private Task RequestProgressFromServer(bool autoExecute = true)
		{
			// Cleared in ApplyServerSaveDTO when the server's data arrives, not by a completion
			// handler.
			IsPendingRequestProgressFromServer = true;

			var task = new GetTreasureChestActivityTask(_injector);
			if (autoExecute)
				_manageableTaskScheduler.ExecuteImmediately(task);

			return task;
		}

		#region Events

		private void RaiseOnChanged()
		{
			_changeListener.SafeInvoke();
			// Every change notification also tells HUD listeners that the icon's availability may
			// have changed.
			RaiseOnIconAvailabilityChanged();
		}

		#endregion
	}

	[Serializable]
	public class TreasureChestSaveDTO : ManagerSaveDTOBase
	{
		public int       StartLevel                      { get; set; }
		public int       ReceivedChests                  { get; set; }
		public int       ExpirationTime                  { get; set; }
		public int       WeekNumber                      { get; set; }
		public List<int> WeekDaysRange                   { get; set; }
		public string    EventId                         { get; set; }
		public bool      IsEventIntroduced               { get; set; }
		public bool      IsPendingReportProgressToServer { get; set; }
	}

}
