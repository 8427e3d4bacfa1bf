/*
 * Drives the event map's load and unload as a chain of states. Assigning State raises
 * OnStateChangedEvent and then runs that state's step at once. Most steps end with State++, so
 * Load walks from Initialize through bundles, map loading, hiding the loading screen and the first
 * windows to Idle. The chain pauses only while the prefab load or the hide task completes
 * asynchronously. Unload runs Dispose and then Disposed the same way.
 */
using Injection;
using System;
using MVC.Unity;
using Traveling.Enumerators;
using UnityEngine;
using DorbeRo.Managers;
using IGameStateMachine = Base.Managers.IGameStateManager;
using IWindowsManager = Base.Managers.IWindowsManager;

namespace Traveling.HillClimb
{
    public class HillClimbStateFlowManager : IHillClimbStateFlowManager
    {
        public event Action<HillClimbFlowStates> OnStateChangedEvent = (a => { });

        [Inject]
        private IInjector _injector;
        [Inject]
        private IPrefabManager _prefabManager;
        [Inject]
        private IWindowsManager _windowsManager;
        [Inject]
        private IGameStateMachine _gameStateManager;
        [Inject]
        private IHillClimbManager _hillClimbManager;
        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager;
        [Inject]
        private IManageableTaskScheduler _manageableTaskScheduler;

        private GameObject _map;
        private HillClimbMapMediator _mapMediator;

        private HillClimbFlowStates _state;

        public HillClimbFlowStates State
        {
            get { return _state; }
            private set
            {
                _state = value;
                // The event fires before the step runs, so listeners see every state, even one
                // that advances at once.
                OnStateChangedEvent(_state);
                StateFlow(_state);
            }
        }

        public void Load()
        {
            State = HillClimbFlowStates.Initialize;
        }

        public void Unload()
        {
            State = HillClimbFlowStates.Dispose;
        }

        private void StateFlow(HillClimbFlowStates state)
        {
            switch (state)
            {
                case HillClimbFlowStates.Initialize:
                    InitializeFlow();
                    break;
                case HillClimbFlowStates.DownloadBundles:
                    DownloadBundles();
                    break;
                case HillClimbFlowStates.LoadMap:
                    LoadMap();
                    break;
                case HillClimbFlowStates.Initialized:
                    HideLoading();
                    break;
                case HillClimbFlowStates.SetWindowsQueue:
                    AddPrimaryWindowsToQueue();
                    break;
                case HillClimbFlowStates.Idle:
                    FlowIdle();
                    break;
                case HillClimbFlowStates.Dispose:
                    UnloadMap();
                    break;
                case HillClimbFlowStates.Disposed:
                    FlowDisposed();
                    break;
            }
        }

        private void InitializeFlow()
        {
            // State++ moves to the next numeric enum value, so the enum's declaration order
            // defines the sequence, and the nested assignments make each synchronous run
            // recursive.
            State++;
        }

        private void DownloadBundles()
        {
            State++;
        }

        private void LoadMap()
        {
            // The chain waits here until the prefab arrives, and InstantiateMap then advances it.
            _loadPrefabHelpManager.LoadPrefab("HILLCLIMB", InstantiateMap, PrefabPriority.Normal);
        }

        private void InstantiateMap(PrefabResult result)
        {
            _map = result.Instantiate();

            var mapView = _map.GetComponent<HillClimbMapView>();
            _mapMediator = new HillClimbMapMediator();
            // The mediator is injected before Mediate so its dependencies are set when it attaches
            // to the view.
            _injector.Inject(_mapMediator);
            _mapMediator.Mediate(mapView);

            State++;
        }

        private void HideLoading()
        {
            // Advancing waits for this task, and the callback unsubscribes itself before moving
            // on.
            var task = new HideLoadingAsyncTask(_injector, 0.5f);
            task.Complete += OnHideLoadingDoneCallback;
            _manageableTaskScheduler.ExecuteImmediately(task);
        }

        private void OnHideLoadingDoneCallback(global::Tasks.ITask task)
        {
            task.Complete -= OnHideLoadingDoneCallback;
            State++;
        }

        private void AddPrimaryWindowsToQueue()
        {
            // A claimable reward is passed to ReportWin, and no start window opens.
            if (_hillClimbManager.CanTakeReward)
            {
                _hillClimbManager.ReportWin();
                State++;
                return;
            }
            // The level start window opens only while the reward is unclaimed and the map was not
            // entered from the main state.
            if (!_hillClimbManager.IsRewardReceived && !_gameStateManager.IsPreviousState(GameState.Main))
            {
                _windowsManager.Open(Base.Managers.WindowId.HILL_CLIMB_LEVEL_START);
            }
            State++;
        }

        /// <summary>
        /// Idle is the resting state; nothing advances until Unload.
        /// </summary>
        private void FlowIdle()
        {
        }

        private void UnloadMap()
        {
            // Relies on LoadMap having finished, because it uses the map and mediator set there.
            _mapMediator.UnMediate();
            _prefabManager.Release(_map);
            State++;
        }

        private void FlowDisposed()
        {
            _map = null;
            _mapMediator = null;
        }
    }
}
