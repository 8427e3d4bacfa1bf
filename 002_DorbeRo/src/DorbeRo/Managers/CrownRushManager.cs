/*
 * Tracks a streak event in which first-try level wins raise CurrentLevel from 0 up to 3 and a loss
 * drops it back to 0; the current level picks a reward list from the config loaded in EarlyInit.
 * The event is active while the config enables it, the player has reached the config start level
 * and the current UTC timestamp has not passed ExpireTimeStamp. State is kept twice: in a local
 * save carrying LocalEventId, and in a server DTO plus an event id held in the server dictionary.
 * The player counts as introduced while those two ids match. Each level change queues a server
 * report that keeps a pending flag set until it succeeds, and RequestActivity retries that report
 * and fetches server state when the ids differ.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DorbeRo.DTO;
using Injection;
using Tasks;
using Traveling.Enumerators;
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
	public sealed class CrownRushManager
	{
		/// <summary>
		/// Each event starts with an empty handler, so Invoke can be called without a null check
		/// even when nothing has subscribed.
		/// </summary>
		public event Action OnAvailabilityChanged      = () => { };
		public event Action OnActivityChanged          = () => { };
		public event Action<Type> OnIconAvailabilityChangedEvent = a => { };
		public event Action<IEarlyInitializeManager> OnEarlyInitEvent         = a => { };
		public event Action OnChange                   = () => { };

		#region Injects
		[Inject] private IInjector _injector;
		[Inject] private IGameManager _gameManager;
		[Inject] private IPlayerManager _playerManager;
		[Inject] private IAnalyticManager _analyticManager;
		[Inject] private ILocalDataManager _localDataManager;
		[Inject] private IHillClimbManager _hillClimbManager;
		[Inject] private ITopScoresManager _topScoresManager;
		[Inject] private ITBLocalizationManager _tbLocalizationManager;
		[Inject] private ILastLevelResultManager _lastLevelResultManager;
		[Inject] private IManageableTaskScheduler _manageableTaskScheduler;
		[Inject] private IServerDictionaryManager _serverDictionaryManager;
		[Inject] private IIdentityManager _identityManager;
		#endregion

		/// <summary>
		/// Filled by EarlyInit; IsAvailable, IsActive and BoostersToSpawn dereference it, so they
		/// throw NullReferenceException if read before EarlyInit runs.
		/// </summary>
		private CrownRushJson _config;

		private const string CROWN_RUSH_EVENT_ID_KEY     = "CrownRushEventId";
		private const int    BASIC_EVENT_LEVEL           = 0;
		private const int    MAX_EVENT_LEVEL             = 3;

		/// <summary>
		/// LocalEventId lives in the local save, while ServerEventId is read from the server
		/// dictionary and is -1 when the key is missing; the event counts as introduced only while
		/// the two are equal.
		/// </summary>
		private int LocalEventId { get; set; }
		private int ServerEventId { get; set; }

		public int CurrentLevel { get; private set; }
		public int PreviousLevel { get; private set; }

		public long ExpireTimeStamp { get; private set; }

		/// <summary>
		/// Levels 1 to 3 map to config entries 0 to 2, e.g. CurrentLevel 2 yields
		/// AllLevels[1].Rewards; level 0 or anything above 3 yields a new empty list.
		/// </summary>
		public IEnumerable<RewardItem> BoostersToSpawn =>
			CurrentLevel > BASIC_EVENT_LEVEL && CurrentLevel <= MAX_EVENT_LEVEL ? _config.AllLevels[CurrentLevel - 1].Rewards : new List<RewardItem>();

		private int         WeekNumber { get; set; }
		private List<int>   WeekDaysRange { get; set; }
		/// <summary>
		/// Both flags are set when a report or request task is created; the report flag is cleared
		/// by a report without errors or by Reset, and the request flag only by ApplyServerSaveDTO.
		/// </summary>
		private bool        IsPendingRequestProgressFromServer { get; set; }
		private bool        IsPendingReportProgressToServer { get; set; }

		public bool IsIntroduced => IsPlayingActiveEvent;
		private bool IsEnabledInConfig => _config.Enabled;

		public bool IsAvailable => IsEnabledInConfig && IsAvailableByLevel;

		private bool IsAvailableByLevel => _playerManager.Level >= _config.StartLevel;

		private bool IsExpired => DateOptions.ConvertToTimestamp(DateTime.UtcNow) > ExpireTimeStamp;
		public  bool IsActive  => IsEnabledInConfig && IsAvailableByLevel && !IsExpired;

		private bool IsPlayingActiveEvent => LocalEventId == ServerEventId;

		public void ReportVisualizeProgress()
		{
			PreviousLevel = CurrentLevel;
			RaiseOnChange();
		}

		/// <summary>
		/// Builds one sequence: a pending report is retried first, then server state is fetched if
		/// the ids differ. Both tasks are created with autoExecute false, so they run in order
		/// inside this sequence rather than on their own; if neither applies, an empty sequence is
		/// scheduled.
		/// </summary>
		public void RequestActivity()
		{
			var sequence = new TaskSequenceBuilder();

			if (IsPendingReportProgressToServer) sequence.Add(ReportProgressToServer(false));
			if (!IsIntroduced) sequence.Add(RequestProgressFromServer(false));

			_manageableTaskScheduler.ExecuteImmediately(sequence.Build());
		}

		/// <summary>
		/// Does nothing while the player is below the start level. When the event is enabled and
		/// not expired, mismatched ids mean a new event, so the level resets and the ids are
		/// realigned before availability and analytics are reported. Otherwise a level above 0 is
		/// dropped and the event is removed from the game manager; listeners are notified in both
		/// cases.
		/// </summary>
		private void RecalculateEventActivity()
		{
			if (!IsAvailableByLevel) return;

			if (IsAvailable && !IsExpired)
			{
				if (!IsPlayingActiveEvent) {
					ResetLevel();
					AssignNewEventId();
				}

				_gameManager.AddEventAvailability(Locations.CrownRush);
				_analyticManager.EventAvailable(Locations.CrownRush.ToString());
			}
			else
			{
				if (CurrentLevel > BASIC_EVENT_LEVEL) ResetLevel();
				_gameManager.RemoveEventAvailability(Locations.CrownRush);
			}

			RaiseOnChange();
		}

		/// <summary>
		/// After these two lines ServerEventId and LocalEventId hold the same value, so
		/// IsPlayingActiveEvent becomes true; a server report is then created and executed.
		/// </summary>
		private void AssignNewEventId()
		{
			ServerEventId = LocalEventId++;
			LocalEventId = ServerEventId;
			ReportProgressToServer();
		}

		/// <summary>
		/// Counts only first-try wins, outside hill climb, while the event is active. PreviousLevel
		/// keeps the pre-win level until ReportVisualizeProgress aligns it: at level 2, Previous
		/// becomes 2 and Current 3, then the change is raised and reported. At level 3, Previous is
		/// set to 3 and the method returns with no report.
		/// </summary>
		public void ReportWin()
		{
			if (_hillClimbManager.IsHillClimbGame) return;
			if (!IsActive) return;
			if (_lastLevelResultManager.FirstCompletionAttempts > 0) return;
			PreviousLevel = CurrentLevel == MAX_EVENT_LEVEL ? MAX_EVENT_LEVEL : CurrentLevel;
			if (CurrentLevel >= MAX_EVENT_LEVEL) return;

			CurrentLevel++;

			RaiseOnChange();
			ReportProgressToServer();
		}

		/// <summary>
		/// Any loss while the event is active outside hill climb drops the streak to 0, keeps the
		/// old level in PreviousLevel and reports it; there is no first-attempt check here.
		/// </summary>
		public void ReportLose()
		{
			if (_hillClimbManager.IsHillClimbGame) return;
			if (!IsActive) return;
			PreviousLevel = CurrentLevel;
			CurrentLevel = BASIC_EVENT_LEVEL;

			RaiseOnChange();
			ReportProgressToServer();
		}

		#region Control Centric

		public bool IsIconAvailable => IsActive;

		public bool   IsLoseWarningAvailable => !_hillClimbManager.IsHillClimbGame && IsActive && !_topScoresManager.IsActive;
		public string LoseWarningResourceId  => string.Empty;

		public object LoseWarningData => _tbLocalizationManager.Localize(LOSE_WARNING_ID, LocalesCategory.Hint);

		private const string LOSE_WARNING_ID = "NotGiveUp";

		// LoseWarningManager
		public LocalesCategory LocalesCategory      => LocalesCategory.Hint;
		public bool            IsPreventProgressLose => true;

		#endregion

		#region Life Circle

		private void RaiseOnChange()
		{
			OnChange.Invoke();
			OnIconAvailabilityChangedEvent.Invoke(typeof(ICrownRushManager));
		}

		public bool IsBackgroundEarlyInit => false;
		
		public void EarlyInit()
		{
			var bytes = _localDataManager.LoadBinaryData("CrownRush", false);
			_config   = _localDataManager.Deserialize<CrownRushJson>(bytes);
		}

		public void Init()
		{
			_playerManager.OnLevelUpEvent += OnPlayerLevelUpCallback;
			ServerEventId = _serverDictionaryManager.Get(CROWN_RUSH_EVENT_ID_KEY, -1);
		}

		/// <summary>
		/// If a server fetch is still outstanding and the ids differ, the fetch is repeated instead
		/// of recalculating, since ApplyServerSaveDTO recalculates once it applies the server
		/// state.
		/// </summary>
		private void OnPlayerLevelUpCallback()
		{
			if (IsPendingRequestProgressFromServer && !IsIntroduced)
				RequestProgressFromServer();
			else RecalculateEventActivity();
		}

		public void Reset()
		{
			ResetLevel();
			ExpireTimeStamp = 0;
			WeekNumber = 0;
			WeekDaysRange = new List<int>();
			IsPendingReportProgressToServer = false;
			LocalEventId = BASIC_EVENT_LEVEL;
		}

		private void ResetLevel()
		{
			CurrentLevel = PreviousLevel = BASIC_EVENT_LEVEL;
		}

		#endregion

		#region Save-Load

		/// <summary>
		/// PreviousLevel is not saved; ApplySaveDTO sets it equal to CurrentLevel, so a progress
		/// step that was not yet shown is dropped on reload.
		/// </summary>
		public object GetSaveDTO()
		{
			return new CrownRushSaveDTO
			{
				EventId                         = LocalEventId,
				Level                           = CurrentLevel,
				ExpireTimeStamp                 = ExpireTimeStamp,
				WeekNumber                      = WeekNumber,
				WeekDaysRange                   = WeekDaysRange,
				IsPendingReportProgressToServer = IsPendingReportProgressToServer
			};
		}

		public void ApplySaveDTO(object save)
		{
			if (save is CrownRushSaveDTO crownRushSave)
			{
				LocalEventId = crownRushSave.EventId;
				ExpireTimeStamp = crownRushSave.ExpireTimeStamp;
				CurrentLevel = crownRushSave.Level;
				WeekNumber = crownRushSave.WeekNumber;
				WeekDaysRange = crownRushSave.WeekDaysRange;
				PreviousLevel = CurrentLevel;
				IsPendingReportProgressToServer = crownRushSave.IsPendingReportProgressToServer;
			}
			else Reset();
		}

		/// <summary>
		/// Writes ServerEventId into the server dictionary as a side effect, then sends the
		/// remaining time instead of the absolute timestamp: an expiry 3600 ahead of now is sent as
		/// 3600, and an expired event gives a negative number.
		/// </summary>
		public object GetServerSaveDTO()
		{
			_serverDictionaryManager.Set(CROWN_RUSH_EVENT_ID_KEY, ServerEventId);

			return new CrownRushDTO
			{
				CrownRushLevel   = CurrentLevel, 
				CrownRushExpTime = (int)(ExpireTimeStamp - DateOptions.ConvertToTimestamp(DateTime.UtcNow))
			};
		}

		public void ApplyServerSaveDTO(object save)
		{
			if (!(save is CrownRushDTO serverSave)) return;
			
			ServerEventId = _serverDictionaryManager.Get(CROWN_RUSH_EVENT_ID_KEY, -1);
			// Rebuilds the absolute expiry from the remaining seconds, e.g. 3600 becomes now plus
			// one hour; zero or a negative value gives 0.
			ExpireTimeStamp = serverSave.CrownRushExpTime > 0 ? DateOptions.ConvertToTimestamp(DateTime.UtcNow.AddSeconds(serverSave.CrownRushExpTime)) : 0;
			CurrentLevel = serverSave.CrownRushLevel;
			PreviousLevel = CurrentLevel;
			WeekNumber = serverSave.WeekNumber;
			WeekDaysRange = serverSave.WeekDaysRange;
			IsPendingRequestProgressFromServer = false;
			RecalculateEventActivity();
		}

		#endregion

		#region task wrappers

		/// <summary>
		/// Marks a report as pending, then chains the level report, the server dictionary report
		/// and a main-thread step that clears the flag only when the level report had no errors.
		/// With autoExecute false, the task is returned unstarted so RequestActivity can sequence
		/// it.
		/// </summary>
		private Task ReportProgressToServer(bool autoExecute = true)
		{
			IsPendingReportProgressToServer = true;
			var sequence = new TaskSequenceBuilder();
			var crTask   = new ReportCrownRushLevelRequestTask(_injector);

			sequence.Add(crTask);
			sequence.Add(new ReportServerDictionaryRequestTask(_injector));

			sequence.Add(new ActionTask(() =>
			{
				IsPendingReportProgressToServer = crTask.HasErrors;
			}, TaskThreadExecute.Main));

			var task = sequence.Build();
			if (autoExecute) _manageableTaskScheduler.ExecuteImmediately(task);

			return task;
		}

		/// <summary>
		/// Fetches the server dictionary for this player and device, then the crown rush state; the
		/// pending flag stays set until ApplyServerSaveDTO clears it.
		/// </summary>
		private Task RequestProgressFromServer(bool autoExecute = true)
		{
			IsPendingRequestProgressFromServer = true;
			var sequence = new TaskSequenceBuilder();
			sequence.Add(new GetServerDictionaryRequestTask(_identityManager.PlayerId, _identityManager.DeviceId, _injector));
			sequence.Add(new GetCrownRushRequestTask(_injector));

			var task = sequence.Build();
			if (autoExecute) _manageableTaskScheduler.ExecuteImmediately(task);

			return task;
		}

		#endregion
	}

	/// <summary>
	/// CrownRushManager writes and reads only EventId, Level, ExpireTimeStamp, WeekNumber,
	/// WeekDaysRange and IsPendingReportProgressToServer in this save shape.
	/// </summary>
	[Serializable]
	public class CrownRushSaveDTO : ManagerSaveDTOBase
	{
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
		public bool      IsPendingReportProgressToServer { get; set; }
		public int       EventId { get; set; }

		public override string ToString()
		{
			var strBuilder = new StringBuilder();

			strBuilder.AppendLine(" - Crown Rush Save - ");

			strBuilder.AppendLine("eventId : " + EventId);
			strBuilder.AppendLine("level : " + Level);
			strBuilder.AppendLine("expire timestamp : " + ExpireTimeStamp);
			strBuilder.AppendLine("week number : " + WeekNumber);
			strBuilder.AppendLine(" week days range ");
			strBuilder.AppendLine();
			foreach (var it in WeekDaysRange) strBuilder.Append(it + ", ");

			strBuilder.AppendLine();
			strBuilder.AppendLine("is pending report progress to server : " + IsPendingReportProgressToServer);

			return strBuilder.ToString();
		}
	}
}
