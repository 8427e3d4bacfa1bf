/*
 * Runs the wheel-of-fortune feature, where free and paid spins are the inventory items Spin and
 * PaidSpin. TryMakeSpin spends one spin item, updates counters and timestamps, draws a sector from
 * per-level-interval probability tables loaded lazily from JSON configs, and grants the reward. A
 * free spin comes back after a cooldown that counts down on a one-second tick and is recomputed
 * from the stored timestamp on init, resume and server restore. State is kept both as a local save
 * DTO and as server dictionary keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Newtonsoft.Json;
using DorbeRo.VO;
using DorbeRo.Enums;
using DorbeRo.Utils;
using DorbeRo.Utils.Time;
using Base.Managers;
using Injection;
using CustomDebugLogger;
using MVC.Applications;
using DorbeRo.UI.WindowsBase;
using DorbeRo.Traveling.RequestTasks;
using DorbeRo.Traveling.WheelOfFortune;
using DorbeRo.Traveling.TreasureChest;

namespace DorbeRo.Managers
{
	using RewardItem = global::DorbeRo.VO.RewardItem;
	public class WheelOfFortuneManager : IInitializeManager, IServerSavableManager, ISavableManager, IWheelOfFortuneManager
	{
		[Inject] private IInitializationStateFlowManager _initializationStateFlowManager;
		[Inject] private IServerDictionaryManager _serverDictionaryManager;
		[Inject] private IManageableTaskScheduler _taskScheduler;
		[Inject] private IInventoryManager _inventoryManager;
		[Inject] private ILocalDataManager _localDataManager;
		[Inject] private IGameStateManager _gameStateManager;
		[Inject] private IAnalyticManager _analyticManager;
		[Inject] private IWindowsManager _windowsManager;
		[Inject] private IPlayerManager _playerManager;
		[Inject] private IApplication _application;
		[Inject] private IInjector _injector;
        [Inject] private global::Managers.ITimer _timer;

		private const string FreeSpinsCountKey = "FreeSpinsCount";
		private const string PaidSpinsCountKey = "PaidSpinsCount";
		private const string NextFreeSpinTimeKey = "NextFreeSpinTime";
		private const string NextPaidSpinTimeKey = "NextPaidSpinTime";
		private const string PaidSpinConfigIndexKey = "PaidSpinConfigIndex";

		private readonly OneListener _changeListener = new OneListener();
		private readonly OneListener _timerChangeListener = new OneListener();

		private readonly List<SpinSettingsConfig> _configs = new List<SpinSettingsConfig> ();

		/// <summary>
		/// Seconds left until the next free spin. UpdateTimer decrements it on each tick, and
		/// RecalculateCooldown rebuilds it from NextFreeSpinTime.
		/// </summary>
		private int _freeSpinCooldown;
		private int NextFreeSpinTime { get; set; }
		private int NextPaidSpinTime { get; set; }
		private int PaidSpinConfigIndex { get; set; }

		public event Action OnTimerChange
		{
			add { _timerChangeListener.Add(value); }
			remove { _timerChangeListener.Remove(value); }
		}
		
		public event Action OnChange
		{
			add { _changeListener.Add(value); }
			remove { _changeListener.Remove(value); }
		}

		/// <summary>
		/// Holding a spin item takes priority over timing, with paid checked first. Otherwise, a
		/// free time still ahead with a paid time already past means the last spin was free.
		/// OnPaidSpin sets both times equal, so while they lie ahead the second test fails and
		/// SpinsAreSpent results.
		/// </summary>
		public WheelOfFortuneState State
		{
			get
			{
				if (_inventoryManager.IsContains(GeneralItemId.PaidSpin))
					return WheelOfFortuneState.PaidSpinIsAvailable;

				if (_inventoryManager.IsContains(GeneralItemId.Spin))
					return WheelOfFortuneState.FreeSpinIsAvailable;

				if (NextFreeSpinTime.ToDateTime() >= TimeHelper.UtcNow() && NextPaidSpinTime.ToDateTime() <= TimeHelper.UtcNow())
					return WheelOfFortuneState.FreeSpinSpent;

				return WheelOfFortuneState.SpinsAreSpent;
			}
		}

		public TimeSpan FreeSpinCooldown
		{
			get { return TimeSpan.FromSeconds(_freeSpinCooldown); }
			// Stores whole seconds and drops any fraction. A positive value hooks the countdown to
			// the timer tick and RecalculateCooldown to application resume; zero or a negative
			// value detaches the tick handler.
			private set
			{
				_freeSpinCooldown = (int) value.TotalSeconds;

				if (_freeSpinCooldown > 0)
				{
                    _timer.ONE_SECOND_TICK += UpdateTimer;
					_application.RESUME += RecalculateCooldown;
					return;
				}
                _timer.ONE_SECOND_TICK -= UpdateTimer;
            }
		}
		
		public int FreeSpinsCount { get; private set; }
		public int PaidSpinsCount { get; private set; }

		public bool IsFreeSpinAvailable
		{
			get { return _inventoryManager.IsContains(GeneralItemId.Spin); }
		}
		
		public bool IsPaidSpinAvailable
		{
			get { return _inventoryManager.IsContains(GeneralItemId.PaidSpin); }
		}

		public bool IsDebugMode
		{
			get { return false; }
		}

		public SpinType LastMadeSpin
		{
			get { return NextFreeSpinTime == NextPaidSpinTime ? SpinType.Paid : SpinType.Free; }
		}

		public void Init()
		{
			RecalculateCooldown();
			
			_playerManager.OnLevelUpEvent += RecalculateDoneSpinsCount;
		}

		/// <summary>
		/// Points PaidSpinConfigIndex at the paid interval that contains the current visible level.
		/// If the interval changed, PaidSpinsCount restarts at zero, so probability selection
		/// begins again from a count of zero. It throws through FindLevelIntervalConfig when no
		/// interval covers the level.
		/// </summary>
		public void UpdateSpinConfigIndex()
		{
			var spinConfig = GetSpinConfig(SpinType.Paid);
			var previousIndex = PaidSpinConfigIndex;
			PaidSpinConfigIndex = Array.IndexOf(spinConfig.configsArray, FindLevelIntervalConfig(spinConfig));

			if (previousIndex != PaidSpinConfigIndex)
				PaidSpinsCount = 0;
		}

		/// <summary>
		/// Returns the winning sector index, or -1 when the spin item could not be spent. The
		/// counters are raised before the table lookup, so the first free spin selects
		/// probabilities with a count of 1, not 0.
		/// </summary>
		public int TryMakeSpin(SpinType type)
		{
			switch (type)
			{
				case SpinType.Free:
					if(!_inventoryManager.TrySpendItem(GeneralItemId.Spin, 1))
						return -1;

					OnFreeSpin();

					var intervalConfig = GetIntervalConfig(type);
					var index = WheelSectorCalculator.GetWinnerIndex(GetAppropriateProbabilities(intervalConfig, FreeSpinsCount));
					CollectReward(intervalConfig, index);
					
					return index;

				case SpinType.Paid:
					if(!_inventoryManager.TrySpendItem(GeneralItemId.PaidSpin, 1))
						return -1;

					OnPaidSpin();

					var config = GetIntervalConfig(type);
					var winIndex = WheelSectorCalculator.GetWinnerIndex(GetAppropriateProbabilities(config, PaidSpinsCount));
					CollectReward(config, winIndex);
					// This runs after the reward, so the current spin used the old interval and
					// only the next paid spin sees the interval for the current level.
					UpdateSpinConfigIndex();

					return winIndex;

				default:
					throw new NotSupportedException(string.Format("{0} spin type is not supported!", type));
			}
		}

		private void OnFreeSpin()
		{
			FreeSpinsCount++;
			
			// The cooldown is in seconds: it is added to the integer timestamp and passed to
			// TimeSpan.FromSeconds. Setting FreeSpinCooldown starts the per-second countdown.
			var cooldown = IsDebugMode ? (int) DateOptions.Minute.TotalSeconds : GetSpinConfig(SpinType.Free).spinCooldown;
			NextFreeSpinTime = TimeHelper.UtcNow().ConvertToIntTimestamp() + cooldown;
			FreeSpinCooldown = TimeSpan.FromSeconds(cooldown);

			SendProgress();
			_changeListener.SafeInvoke();
		}
		
		private void OnPaidSpin()
		{
			PaidSpinsCount++;
			NextPaidSpinTime = NextFreeSpinTime;
			
			SendProgress();
			_changeListener.SafeInvoke();
		}
		
		/// <summary>
		/// selectedIndex also indexes rewardsValues, so that array needs at least as many entries
		/// as the probability table. During gameplay the item is added without a window; anywhere
		/// else, ACHIEVE_REWARD opens. The analytics event fires in both cases.
		/// </summary>
		private void CollectReward(LevelIntervalConfig config, int selectedIndex)
		{
			var rewardItem = new RewardItem
			{
				Id = config.rewardsType, 
				Quantity = config.rewardsValues[selectedIndex]
			};

			if (_gameStateManager.Current == GameState.Game)
			{
				_inventoryManager.Add(rewardItem.Id, rewardItem.Quantity, true);
			}
			else
			{
				_inventoryManager.Add(rewardItem.Id, rewardItem.Quantity, false);
				_windowsManager.Open(WindowId.ACHIEVE_REWARD);
			}
			
			_analyticManager.RewardCollect(new List<RewardItem> {rewardItem}, Locations.WheelOfFortune);
		}

		private void SendProgress()
		{
			_taskScheduler.ExecuteImmediately(new ProgressSendAllRequestTask(_injector));
			_taskScheduler.ExecuteImmediately(new global::Traveling.Tasks.ServerRequests.ReportServerDictionaryRequestTask(_injector));
		}
		
		/// <summary>
		/// Free spins look up the interval for the current level on every call. Paid spins use the
		/// stored PaidSpinConfigIndex, which can lag behind the level until UpdateSpinConfigIndex
		/// runs.
		/// </summary>
		public LevelIntervalConfig GetIntervalConfig(SpinType type)
		{
			switch (type)
			{
				case SpinType.Free:
					return FindLevelIntervalConfig(GetSpinConfig(type));
				case SpinType.Paid:
					return GetSpinConfig(type).configsArray[PaidSpinConfigIndex];
				default:
					throw new ArgumentOutOfRangeException("type", type, null);
			}
		}

		/// <summary>
		/// Picks the last entry whose spinNumber is at most doneSpinsCount and falls back to entry
		/// 0. For example, with spinNumbers 0, 3 and 10, a count of 5 selects entry 1 and a count
		/// of 12 selects entry 2. Entries are scanned in array order, so an unsorted list still
		/// yields the last match.
		/// </summary>
		public float[] GetAppropriateProbabilities(LevelIntervalConfig config, int doneSpinsCount)
		{
			var configIndex = 0;

			for (var i = 0; i < config.probabilities.Length; i++)
			{
				if (config.probabilities[i].spinNumber <= doneSpinsCount)
					configIndex = i;
			}

			if(IsDebugMode)
			{
				DebugLogger.Log(string.Format("Appropriate Config index {0} is selected from {1} spins count", configIndex, doneSpinsCount),
					LogColor.PURPLE, LogTags.UI);
				DebugLogger.Log(string.Format("Probabilities: [{0}]", string.Join("|", config.probabilities[configIndex].probabilities.Select(probability => probability.ToString("F3")).ToArray())),
					LogColor.YELLOW, LogTags.UI);
			}
				
			return config.probabilities[configIndex].probabilities;
		}

		public bool IsProductAvailable(string googlePlayId, string appStoreId)
		{
			var config = GetIntervalConfig(SpinType.Paid);
			return googlePlayId == config.id;
		}
		
		/// <summary>
		/// When the count reaches zero, this detaches itself and the resume handler, grants one
		/// Spin and raises OnChange. OnTimerChange fires on every tick.
		/// </summary>
		private void UpdateTimer()
		{
			_freeSpinCooldown--;

			if (_freeSpinCooldown <= 0)
			{
				_application.RESUME -= RecalculateCooldown;
                _timer.ONE_SECOND_TICK -= UpdateTimer;
				
				_inventoryManager.Add(GeneralItemId.Spin, 1, false);
				_changeListener.SafeInvoke();
			}
			
			_timerChangeListener.SafeInvoke();
		}

		/// <summary>
		/// Rebuilds the countdown from the stored timestamp, so the value follows wall-clock time
		/// rather than the number of ticks received. While the cooldown still runs, any held Spin
		/// is spent. Once it has run out, a Spin is added only if none is held, so this method
		/// never adds a second one.
		/// </summary>
		private void RecalculateCooldown()
		{
			FreeSpinCooldown = NextFreeSpinTime.ToDateTime().Subtract(TimeHelper.UtcNow());
			
			if (FreeSpinCooldown > TimeSpan.Zero)
			{
				_inventoryManager.TrySpendItem(GeneralItemId.Spin, 1);
				return;
			}
			
			if (!_inventoryManager.IsContains(GeneralItemId.Spin))
			{
				_inventoryManager.Add(GeneralItemId.Spin, 1, false);
				_changeListener.SafeInvoke();
			}
		}

		/// <summary>
		/// Level-up handler. If the new level equals the minLevel of its free interval, a new
		/// interval has begun and FreeSpinsCount restarts; for example, with intervals 1–10 and
		/// 11–20, reaching level 11 resets it. A held PaidSpin keeps the old paid interval until
		/// TryMakeSpin calls UpdateSpinConfigIndex.
		/// </summary>
		private void RecalculateDoneSpinsCount()
		{
			var freeSpinConfig = GetIntervalConfig(SpinType.Free);

			if (freeSpinConfig.levelInterval.minLevel == _playerManager.VisibleLevel)
				FreeSpinsCount = 0;

			if (!IsPaidSpinAvailable)
			{
				var paidSpinConfig = FindLevelIntervalConfig(GetSpinConfig(SpinType.Paid));

				if (paidSpinConfig.levelInterval.minLevel == _playerManager.VisibleLevel)
					UpdateSpinConfigIndex();
			}
		}

		public override string ToString()
		{
			var result = new StringBuilder();

			result.AppendLine(string.Format("Free/paid spins count: {0}:{1}",
				_inventoryManager.Count(GeneralItemId.Spin),
				_inventoryManager.Count(GeneralItemId.PaidSpin)));

			result.AppendLine(string.Format("Made free/paid spins count: {0}:{1}",
				FreeSpinsCount,
				PaidSpinsCount));

			result.AppendLine(string.Format("Paid spin config index: {0}",
				PaidSpinConfigIndex));

			result.AppendLine(string.Format("Next free spin TimeStamp: {0}",
				NextFreeSpinTime));

			result.AppendLine(string.Format("Next paid spin TimeStamp: {0}",
				NextPaidSpinTime));
			
			result.AppendLine(string.Format("Free spin cooldown: {0}",
				FreeSpinCooldown > TimeSpan.Zero
					? FreeSpinCooldown.ToTimeString()
					: TimeSpan.Zero.ToTimeString()));

			return result.ToString();
		}

		/// <summary>
		/// Returns the first config whose inclusive minLevel to maxLevel range contains the visible
		/// level. Overlapping ranges resolve to the earlier entry, and a level outside every range
		/// throws.
		/// </summary>
		private LevelIntervalConfig FindLevelIntervalConfig(SpinSettingsConfig config)
		{
			var currentLevel = _playerManager.VisibleLevel;

			foreach (var c in config.configsArray)
				if (c.levelInterval.minLevel <= currentLevel && c.levelInterval.maxLevel >= currentLevel)
					return c;

			throw new NotSupportedException(string.Format("LevelIntervalConfig for level {0} not found int {1} type config!", currentLevel, config.type));
		}

		private SpinSettingsConfig GetSpinConfig(SpinType type)
		{
			var config = _configs.FirstOrDefault(config1 => config1.type == type);
			
			if (config != null)
				return config;

			config = LoadConfig(type);

			if (config == null)
				return null;
			
			_configs.Add(config);
			
			return config;
		}

		private SpinSettingsConfig LoadConfig(SpinType type)
		{
			// For SpinType.Free this reads WheelOfFortuneFreeSpinConfig. Empty data or failed
			// deserialization throws instead of returning null.
			var path = string.Format("WheelOfFortune{0}SpinConfig", type);
			var serializedConfig = _localDataManager.LoadData(path, false, false);

			if (string.IsNullOrEmpty(serializedConfig))
				throw new FileNotFoundException(string.Format("Config {0} not found in StreamingAssets!", path));

			var deserializedConfig = _localDataManager.Deserialize<SpinSettingsConfig>(serializedConfig);

			if (deserializedConfig == null)
				throw new JsonSerializationException("Deserialization exception!");

			return deserializedConfig;
		}

		public void Reset()
		{
			FreeSpinsCount = 0;
			PaidSpinsCount = 0;
			NextFreeSpinTime = TimeHelper.UtcNow().ConvertToIntTimestamp();
			NextPaidSpinTime = TimeHelper.UtcNow().ConvertToIntTimestamp();
			FreeSpinCooldown = TimeSpan.Zero;
			// The free spin is granted only after initialization passes CreateUser, where a progress is restored.
			// Restore would otherwise overwrite the inventory.
			_initializationStateFlowManager.OnStateChangedEvent += AddFreeSpin;
		}

		private void AddFreeSpin(InitializationFlowStates state)
		{
			// Ignores every state change up to and including CreateUser. It then unsubscribes, so
			// the spin is granted only once.
			if (state <= InitializationFlowStates.CreateUser)
				return;

			_initializationStateFlowManager.OnStateChangedEvent -= AddFreeSpin;
			_inventoryManager.Add(GeneralItemId.Spin, 1, false);
		}

		public object GetSaveDTO()
		{
			return new WheelOfFortuneSaveDTO
			{
				FreeSpinsCount = FreeSpinsCount,
				PaidSpinsCount = PaidSpinsCount,
				NextFreeSpinTime = NextFreeSpinTime,
				NextPaidSpinTime = NextPaidSpinTime,
				PaidSpinConfigIndex = PaidSpinConfigIndex
			};
		}

		/// <summary>
		/// Anything other than a WheelOfFortuneSaveDTO, null included, falls back to Reset. The
		/// restored cooldown only restarts the countdown and leaves the Spin item as it is.
		/// </summary>
		public void ApplySaveDTO(object save)
		{
			var convertToSaveDto = save as WheelOfFortuneSaveDTO;

			if (convertToSaveDto != null)
			{
				var wheelOfFortuneSave = convertToSaveDto;
				FreeSpinsCount = wheelOfFortuneSave.FreeSpinsCount;
				PaidSpinsCount = wheelOfFortuneSave.PaidSpinsCount;
				NextFreeSpinTime = wheelOfFortuneSave.NextFreeSpinTime;
				NextPaidSpinTime = wheelOfFortuneSave.NextPaidSpinTime;
				PaidSpinConfigIndex = wheelOfFortuneSave.PaidSpinConfigIndex;
				FreeSpinCooldown = NextFreeSpinTime.ToDateTime().Subtract(TimeHelper.UtcNow());
			}
			else
			{
				Reset();
			}
		}

		/// <summary>
		/// The values travel through the server dictionary, and the returned object is an empty
		/// placeholder.
		/// </summary>
		public object GetServerSaveDTO()
		{
			_serverDictionaryManager.Set(FreeSpinsCountKey, FreeSpinsCount);
			_serverDictionaryManager.Set(PaidSpinsCountKey, PaidSpinsCount);
			_serverDictionaryManager.Set(NextFreeSpinTimeKey, NextFreeSpinTime);
			_serverDictionaryManager.Set(NextPaidSpinTimeKey, NextPaidSpinTime);
			_serverDictionaryManager.Set(PaidSpinConfigIndexKey, PaidSpinConfigIndex);

			return new object();
		}

		/// <summary>
		/// Each key falls back to the current value when it is absent, so a missing key keeps local
		/// state. The Spin item is then synced with the restored timestamp.
		/// </summary>
		public void ApplyServerSaveDTO(object save, bool isRestore)
		{
			FreeSpinsCount = _serverDictionaryManager.Get(FreeSpinsCountKey, FreeSpinsCount);
			PaidSpinsCount = _serverDictionaryManager.Get(PaidSpinsCountKey, PaidSpinsCount);
			NextFreeSpinTime = _serverDictionaryManager.Get(NextFreeSpinTimeKey, NextFreeSpinTime);
			NextPaidSpinTime = _serverDictionaryManager.Get(NextPaidSpinTimeKey, NextPaidSpinTime);
			PaidSpinConfigIndex = _serverDictionaryManager.Get(PaidSpinConfigIndexKey, PaidSpinConfigIndex);

			RecalculateCooldown();
		}
	}
}
