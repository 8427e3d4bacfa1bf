/*
 * Drives the main map screen through a chain of steps: identity check, map loading, chests,
 * boosters, tutorials, postcards and popups, then Idle. On unload it runs the steps that unload
 * the map. MapStates binds each MainFlowStates value to a handler. Load starts the chain at
 * Initialize and UnLoad starts it at Dispose. Most steps end with State += 1, so the numeric order
 * of MainFlowStates sets the order of the steps. Asynchronous steps attach a callback first,
 * advance only from that callback, and detach it so a repeated event cannot advance the flow
 * twice.
 */
using Base.Managers;
using Injection;
using MVC.Managers;
using MVC.Unity;
using System.Collections.Generic;
using System.Linq;
using System;
using Tasks;
using UnityEngine;
using DorbeRo.Actions.States.Main.Animations;
using DorbeRo.Constants;
using DorbeRo.Constants.Attributes;
using DorbeRo.Constants.Paths;
using DorbeRo.Enums;
using DorbeRo.Enumerators;
using DorbeRo.Managers.Analytics;
using DorbeRo.Managers.Flow;
using DorbeRo.Traveling.StepChest;
using DorbeRo.Traveling.TreasureChest;
using DorbeRo.VO;
using DorbeRo.Tutorials;
using Managers;
using DorbeRo.Enumerators.Map;
using Utils;
using TMPro;
using Traveling.Actions.Map;
using Traveling.Enumerators;
using Traveling.Enumerators.Initial;
using Traveling.Managers.Map;
using Traveling.Tasks;
using Traveling.Tasks.Map.Animations;

namespace DorbeRo.Managers
{
	using RewardItem = global::DorbeRo.VO.RewardItem;
	public sealed class MainStateFlowManager : AbstractStateFlowManager<MainFlowStates>, IMainStateFlowManager
	{
		#region Inject

		[Inject] private Injector _injector;
		[Inject] private IMapManager _mapManager;
		[Inject] private IPlayerManager _playerManager;
		[Inject] private IPrefabManager _prefabManager;
		[Inject] private IMapNodeManager _mapNodeManager;
		[Inject] private IWindowsManager _windowsManager;
		[Inject] private INetworkManager _networkManager;
		[Inject] private IAnalyticManager _analyticManager;
		[Inject] private IConflictManager _conflictManager;
		[Inject] private IPostcardManager _postcardManager;
		[Inject] private IGameStateManager _gameStateManager;
		[Inject] private IInventoryManager _inventoryManager;
		[Inject] private ILocalDataManager _localDataManager;
		[Inject] private IInfoPointsManager _infoPointsManager;
        [Inject] private IMapTutorialManager _mapTutorialManager;
        [Inject] private IMapAnimationManager _mapAnimationManager;
		[Inject] private ITreasureChestManager _treasureChestManager;
		[Inject] private ILastLevelResultManager _lastLevelResultManager;
		[Inject] private IManageableTaskScheduler _manageableTaskScheduler;
		[Inject] private IInitialFlowManager _initialFlowManager;

		[Inject] private TutorialAnalyticsManager _tutorialAnalyticsManager;

        [Inject] private ActionManager _actionManager;
		[Inject] private IMapProgressManager _mapProgressManager;
		
		[Inject] private ITimer _timer;

		#endregion

		#region Initialize
		/*NOTE!!!
		Methods consuming flow tasks (for example, for playing animation) 
		have to set state on callback completion event,
		for avoiding preserve flow manager conditions or event miss handling
		*/
		protected override void MapStates()
		{
			Map(MainFlowStates.Initialize, InitializeFlow);
			Map(MainFlowStates.CheckUserIdentity, CheckUserIdentity);
			Map(MainFlowStates.LoadMap, LoadMap);
			Map(MainFlowStates.Initialized, FlowInitialized);
			Map(MainFlowStates.FirstStart, CheckFirstSession);
			Map(MainFlowStates.DefaultStart, HandleLastLevelResult);
			Map(MainFlowStates.CheckAvailableEpisode, CheckAvailableEpisodes);
			Map(MainFlowStates.GenerateMapOverlays, GenerateChest);
			Map(MainFlowStates.CheckAvailableBooster, CheckBoosters);
			Map(MainFlowStates.UpdateInfoPointsAvailability, UpdateInfoPointsAvailability);
			Map(MainFlowStates.CheckTutorials, CheckTutorials);
			Map(MainFlowStates.DispatchAccumulatedPostcards, DispatchAccumulatedPostcards);
			Map(MainFlowStates.HierarchyPopUpsOpen, HierarchyPopUpsOpen);
			Map(MainFlowStates.Idle, FlowIdle);
			Map(MainFlowStates.Dispose, FlowDispose);
			Map(MainFlowStates.UnloadMap, UnLoadMap);
			Map(MainFlowStates.Disposed, FlowDisposed);
		}

		private void FlowDispose()
		{
			// Moves at once to the enum value after Dispose; this step does no cleanup itself.
			State = State + 1;
        }

		private void FlowDisposed()
		{
		}

		private void FlowIdle()
		{
			// Clearing the flag here lets GameManager.StateIsBusy report not busy, as long as no
			// window is open.
			_mapAnimationManager.IsAnimating = false;
		}

		private void FlowInitialized()
		{
            // Hides the loading screen. The next state is chosen only after the hide task
            // completes.
            var task = new HideLoadingAsyncTask(_injector, 0.5f);
            task.Complete += OnHideLoadingDoneCallback;
            _manageableTaskScheduler.ExecuteImmediately(task);
        }

		private void OnHideLoadingDoneCallback(ITask task)
		{
			task.Complete -= OnHideLoadingDoneCallback;

			// Returning from HillClimb goes straight to Idle. Otherwise the flow goes to
			// DefaultStart when the initial-flow levels are completed or this is the last of them,
			// and to GenerateMapOverlays when neither holds.
			State = _gameStateManager.IsPreviousState(GameState.HillClimb)
				? MainFlowStates.Idle
				: _initialFlowManager.IsCompletedInitialFlowLevels || _initialFlowManager.IsLastLevelOfInitialFlow
				? MainFlowStates.DefaultStart
				: MainFlowStates.GenerateMapOverlays;
		}

		private void InitializeFlow()
		{
			// Set before advancing, so the map counts as animating through the whole setup until
			// FlowIdle clears it.
			_mapAnimationManager.IsAnimating = true;
			State += 1;
		}
		#endregion

		public override void Load()
		{
			State = MainFlowStates.Initialize;
		}

		public override void UnLoad()
		{
			State = MainFlowStates.Dispose;
		}

		/// <summary>
		/// The casts require the concrete TravelingMapNodeManager. The callback is attached before
		/// GenerateChests, so an event raised during that call is still caught.
		/// </summary>
		private void GenerateChest()
		{
			if (!_treasureChestManager.IsAvailable)
			{
				State += 1;
                return;
			}

			((TravelingMapNodeManager)_mapNodeManager).OnChestGeneratedEvent += OnChestsGeneratedCallback;
			((TravelingMapNodeManager)_mapNodeManager).GenerateChests();
		}

		private void OnChestsGeneratedCallback()
		{
			((TravelingMapNodeManager)_mapNodeManager).OnChestGeneratedEvent -= OnChestsGeneratedCallback;
            State += 1;
        }

		/// <summary>
		/// Unlocks boosters whose tutorial level the player has reached. Each of the three
		/// power-ups that is not already open is marked open and granted 3 units. The four later
		/// boosters are only marked open, with nothing added to the inventory.
		/// </summary>
		private void CheckBoosters()
		{
			var items = _inventoryManager.OpenBoosters;

			var rewards = new List<RewardItem>();

			var isAddTutorialPowerUpReward = false;

			if (_playerManager.Level >= _localDataManager.Config.powerUpTutorial)
			{
				// Built as a list so that all three AddTutorialPowerUp calls run; joining them
				// with || would stop after the first one that grants.
				var powerUpTypePaths = new List<bool>
				{
					AddTutorialPowerUp(GeneralItemId.LineBooster, 3, items, rewards),
					AddTutorialPowerUp(GeneralItemId.BombBooster, 3, items, rewards),
					AddTutorialPowerUp(GeneralItemId.ColorBombBooster, 3, items, rewards),
				};

				isAddTutorialPowerUpReward = powerUpTypePaths.Any(v => v);
				if (isAddTutorialPowerUpReward)
				{
					_analyticManager.RewardCollect(rewards, Locations.Tutorial);
				}
			}

			if (_playerManager.Level >= _localDataManager.Config.eraserTutorial)
			{
				AddTutorialBooster(GeneralItemId.Eraser, items);
			}

			if (_playerManager.Level >= _localDataManager.Config.colorMagnetTutorial)
			{
				AddTutorialBooster(GeneralItemId.ColorMagnet, items);
			}

			if (_playerManager.Level >= _localDataManager.Config.rollingPinTutorial)
			{
				AddTutorialBooster(GeneralItemId.RollingPin, items);
			}

			if (_playerManager.Level >= _localDataManager.Config.boxOfSodaTutorial)
			{
				AddTutorialBooster(GeneralItemId.BoxOfSoda, items);
			}

			_inventoryManager.ForceSyncVisibleBoosters();
			
			State += 1;
		}

		/// <summary>
		/// Returns false and changes nothing when the id is already open. Otherwise it marks the id
		/// open, adds count units to the inventory and records the reward; for example, LineBooster
		/// with count 3 gives a reward of quantity 3.
		/// </summary>
		private bool AddTutorialPowerUp(GeneralItemId powerUpId, int count, ICollection<GeneralItemId> items, ICollection<RewardItem> rewards)
		{
			if (items.Contains(powerUpId))
				return false;

			items.Add(powerUpId);
			_inventoryManager.Add(powerUpId, count, false);
			rewards.Add(new RewardItem { Id = powerUpId, Quantity = count });
			return true;
		}

		private static void AddTutorialBooster(GeneralItemId boosterId, ICollection<GeneralItemId> items)
		{
			if (!items.Contains(boosterId))
			{
				items.Add(boosterId);
			}
		}

		private void CheckUserIdentity()
		{
			// A DeviceId of -1 with internet available starts user creation. Without internet, or
			// with a known device id, the step passes straight on.
			if (_playerManager.DeviceId == -1L && _networkManager.IsInternetAvailable)
			{
				_lastLevelResultManager.Reset();
				var task = new CreateUserTask(_injector);
				// One handler takes both completion and abort, so the flow goes on whether user
				// creation succeeds or not.
				task.Complete += OnTaskFinished;
				task.Aborted += OnTaskFinished;
                _manageableTaskScheduler.ExecuteImmediately(task);
            }
			else
            {
                State += 1;
            }
            
		}

		private void OnTaskFinished(ITask task)
		{
			task.Complete -= OnTaskFinished;
			task.Aborted -= OnTaskFinished;

            // With a progress conflict, advancing waits for the conflict manager's OnSolveFailed
            // event instead of happening here.
            if (_conflictManager.IsProgressConflicting)
		    {
		        _conflictManager.OnSolveFailed += OnGetAllProgressFailed;
		    }
		    else
		    {
                State += 1;
            }
        }

		private void OnGetAllProgressFailed()
		{
			_conflictManager.OnSolveFailed -= OnGetAllProgressFailed;
            State += 1;
        }

		private void LoadMap()
		{
			_mapManager.OnMapLoadedEvent += OnMapLoadedCallback;
			_mapManager.Load();
		}

		private void OnMapLoadedCallback()
		{
			_mapManager.OnMapLoadedEvent -= OnMapLoadedCallback;
			//visually for map contained components(sprites) load and render
			_timer.TICK += OnWaitTickAfterMapLoadCallback;
		}

		private void OnWaitTickAfterMapLoadCallback()
		{
			_timer.TICK -= OnWaitTickAfterMapLoadCallback;

			// The progress point falls back from the max opened point to the max passed point, and
			// then to level index 0.
			var mapPointProgress = _mapProgressManager.MaxOpenedPoint;
			if (mapPointProgress == null)
            {
				mapPointProgress = _mapProgressManager.MaxPassedPoint;
			}

			//	move camera to maximum opened level
			var currentPosition = mapPointProgress != null 
				? mapPointProgress.LevelIndex
				: 0;
			
			// Example: initial flow completed, last level 12, max opened index 15. The camera goes
			// to node 12, and the player move action then uses 15. If the initial flow is not
			// completed or the last level is 0, the camera uses the progress index.
			var needShowInitialLevelTutorial = !_initialFlowManager.IsCompletedInitialFlowLevels
				|| _lastLevelResultManager == null 
				|| _lastLevelResultManager.Level == 0;

			// FindPoint has to return a node here, because its Bounds are read without a null
			// check.
			var cameraMapNode = _mapNodeManager.FindPoint(needShowInitialLevelTutorial
					? currentPosition
					: _lastLevelResultManager.Level);

			// The very short duration places the camera almost at once.
			_mapAnimationManager.RaiseOnAnimateCameraPosition(cameraMapNode.Bounds.center + MapConsts.CameraPositioningDefaultOffset, 0.001f);

			//	animate to MAX opened Level
			if (_initialFlowManager.IsCompletedInitialFlowLevels) 
			{
				_actionManager.AddAction(new MapAnimatePlayerPositionChangeAction(currentPosition, currentPosition));
			}

			_actionManager.AddAction(new MapUpdatePlayerAction());
			
			_tutorialAnalyticsManager.TryReportMapLoadedState();

            State += 1;
		}
		
		private void UnLoadMap()
		{
			_mapManager.OnMapUnloadedEvent += OnMapUnloadedCallback;
			_mapManager.UnLoad();
        }
        
		private void OnMapUnloadedCallback()
		{
            _mapManager.OnMapUnloadedEvent -= OnMapUnloadedCallback;

			State += 1;
        }

		private void CheckFirstSession()
		{
            // This step queues its task, unlike the other task steps, which run theirs
            // immediately.
            var task = new MainFirstSessionTask(_injector);
            task.Complete += OnFirstSessionCheckedCallback;
            _manageableTaskScheduler.QueueTask(task);
        }

		private void OnFirstSessionCheckedCallback(ITask task)
		{
			// Only detaches itself; it does not change State.
			task.Complete -= OnFirstSessionCheckedCallback;
		}

		private void HandleLastLevelResult()
		{
			var task = new MainHandleLastLevelResultTask(_injector);
			task.Complete += OnLastLevelResultHandledCallback;
			_manageableTaskScheduler.ExecuteImmediately(task);
		}

		private void OnLastLevelResultHandledCallback(ITask task)
		{
			task.Complete -= OnLastLevelResultHandledCallback; 
            State += 1;
        }

		private void CheckAvailableEpisodes()
		{
			// The episode check task runs only when there is no max opened level; otherwise the
			// step passes straight on.
			if (_mapManager.MaxOpenedLevel == null)
			{
				var task = new MainCheckNewEpisodesAvailabilityTask(_injector);
				task.Complete += OnEpisodesAvailabilityCheckedCallback;
				_manageableTaskScheduler.ExecuteImmediately(task);
				return;
			}

			State += 1;
		}

		private void OnEpisodesAvailabilityCheckedCallback(ITask task)
		{
			_windowsManager.CLOSE -= OnEpisodeChosenCallback;
			State += 1;
		}

		private void OnEpisodeChosenCallback(WindowId id)
		{
			// Closes of other windows are ignored. Closing CHANGE_EPISODE detaches this handler
			// and jumps directly to Idle.
			if (id == WindowId.CHANGE_EPISODE)
			{
				_windowsManager.CLOSE -= OnEpisodeChosenCallback;
				State = MainFlowStates.Idle;
			}
		}
		
		private void UpdateInfoPointsAvailability()
		{
			_infoPointsManager.UpdateInfoPointsAvailability();
			State += 1;
		}
		
		private void DispatchAccumulatedPostcards()
		{
			// A timer task runs first, and then the postcard presentation runs on the main thread.
			// The step advances from the postcard manager's callback, not from task completion.
			var builder = new TaskSequenceBuilder();
			
			builder.Add(new TimerAsyncTaskBase(1f, 0f));
			
			builder.Add(new ActionTask(
				() => _postcardManager.PresentAchievedPostcards(OnAchievedPostcardsDispatchedCallback),
				TaskThreadExecute.Main));
			
			var postcardsPresentationTask = builder.Build();
			_manageableTaskScheduler.ExecuteImmediately(postcardsPresentationTask);
		}
		
		private void OnAchievedPostcardsDispatchedCallback()
		{
			State += 1;
		}
		
		private void CheckTutorials()
		{	
			var tutorialActive = _mapTutorialManager.GetCurrentTutorial();

			// Only these four tutorials are started and waited on; any other tutorial, or none,
			// moves straight on.
			if (tutorialActive == TutorialIDS.StarChest || 
				tutorialActive == TutorialIDS.StarChestOpen || 
				tutorialActive == TutorialIDS.Postcard ||
				tutorialActive == TutorialIDS.Team
			)
			{
				_mapTutorialManager.tutorialComplete += TutorialsComplete;
				_mapTutorialManager.StartTutorial();
			} 
			else
			{
				TutorialsComplete();
			}
		}
		
		private void TutorialsComplete()
		{
			// Removing a handler that was never attached has no effect on a delegate, so this
			// method also serves the direct call from CheckTutorials.
			_mapTutorialManager.tutorialComplete -= TutorialsComplete;
			State += 1;
		}
		
		private void HierarchyPopUpsOpen()
		{
			// Initial popups are queued ahead of regular ones. The step advances once the whole
			// queue completes.
			var initialPopups = new InitialHierarchyPopUpsOpenTask(_injector);
			var regularPopups = new RegularHierarchyPopUpsOpenTask(_injector);
			var tasks = new List<ITask> { initialPopups, regularPopups };
			var taskSequence = new TaskQueue(tasks);
			taskSequence.Complete += OnHierarchyPopUpsOpenCallback;
			_manageableTaskScheduler.ExecuteImmediately(taskSequence);
		}
		
		private void OnHierarchyPopUpsOpenCallback(ITask task)
		{
			task.Complete -= OnHierarchyPopUpsOpenCallback;
			State += 1;
		}

		#region IMainStateFlowManager

		/// <summary>
		/// Explicit interface members give interface callers state-change events and a read-only
		/// State; the interface offers no way to set State.
		/// </summary>
		event Action<MainFlowStates> IMainStateFlowManager.OnStateChangedEvent
		{
			add { OnStateChangedEvent += value; }
			remove { OnStateChangedEvent -= value; }
		}

		MainFlowStates IMainStateFlowManager.State { get { return State; } }
        #endregion
    }
}
