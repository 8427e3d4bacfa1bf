/*
 * Drives app start-up as a chain of InitializationFlowStates. Load resolves the manager processors
 * from the injector and sets the first state, and each handler advances with State + 1, either
 * directly or from a callback, so the next handler runs from inside the setter. ShowLoading,
 * EarlyInit, CreateUser and ProcessLastSession can pause the chain until a timer tick or a task's
 * Complete event resumes it. Along the way it configures logging and cameras, initializes
 * analytics, localization and managers, settles an abandoned level, creates the user, configures
 * Match2, grants starting coins and switches to Main.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using CustomDebugLogger;
using DefaultNamespace;
using Base.Managers;
using Base.Utilities;
using Injection;
using Match2;
using Match2.Managers;
using Match2.Services;
using MVC.Unity;
using Tasks;
using Traveling;
using Traveling.Enumerators;
using Traveling.Enumerators.Initial;
using Traveling.Enumerators.ModelStore;
using Traveling.Managers;
using Traveling.Managers.Map;
using Traveling.Match2.Services;
using Traveling.Visual.View.Windows;
using UnityEngine;
using DorbeRo.Constants;
using DorbeRo.Enums;
using DorbeRo.Managers.Analytics;
using DorbeRo.Managers.Flow;
using DorbeRo.Managers.GuruTraff;
using DorbeRo.Managers.SocialServiceConnection;
using DorbeRo.Processors;
using DorbeRo.Traveling.TreasureChest;
using DorbeRo.VO;
using ITimer = Managers.ITimer;
using Traveling.HillClimb;

namespace DorbeRo.Managers
{
    using Match2 = global::Match2;
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public sealed class InitializationStateFlowManager : AbstractStateFlowManager<InitializationFlowStates>, IInitializationStateFlowManager
    {
        [Inject] private IGameStateManager _gameStateManager;
        [Inject] private IGameManager _gameManager;
        [Inject] private IMatch2Bridge _match2Bridge;
        [Inject] private IPlayerManager _playerManager;
        [Inject] private IInjector _injector;
        [Inject] private ICamerasManager _camerasManager;
        [Inject] private IManageableTaskScheduler _taskScheduler;
        [Inject] private IAnalyticManager _analyticManager;
        [Inject] private ILocalDataManager _localDataManager;
        [Inject] private LoadingManager _loadingManager;
        [Inject] private ITBLocalizationManager _localizationManager;
        [Inject] private ISaveManager _saveManager;
        [Inject] private ISettings _settings;
        [Inject] private ILivesManager _livesManager;
        [Inject] private ISystemRewardManager _systemRewardManager;
        [Inject] private IHillClimbLivesManager _hillClimbLivesManager;
        [Inject] private ISocialServiceConnection _socialServiceConnection;
        [Inject] private IInventoryManager _inventoryManager;
        [Inject] private IAnalyticManager _analyticService;
        [Inject] private IFBAnalyticsManager _fBAnalyticService;
        [Inject] private IDTDAnalyticManager _dTDAnalyticService;
        [Inject] private IBOAnalyticManager _bOAnalyticService;
        [Inject] private IAFAnalyticManager _aFAnalyticService;
        [Inject] private IFireBaseAnalyticManager _fireBaseAnalyticManager;
        [Inject] private IGuruTraffAnalyticManager _guruTraffAnalyticManager;
        [Inject] private ISocialManager _socialManager;
        [Inject] private ILastLevelResultManager _lastLevelResultManager;
        [Inject] private ITreasureChestManager _treasureChestManager;
        [Inject] private ICrownRushManager _crownRushManager;
        [Inject] private IGameTutorialManager _gameTutorialManager;
        [Inject] private ITimer _timer;
        [Inject] private TutorialAnalyticsManager _tutorialAnalyticsManager;
        [Inject] private IPrefabManager _prefabManager;
        [Inject] private IHillClimbManager _hillClimbManager;
        [Inject] private INetworkManager _networkManager;
        [Inject] private IMapProgressManager _mapProgressManager;

        /// <summary>
        /// These are resolved from the injector in Load rather than injected, so they stay null
        /// until Load runs.
        /// </summary>
        private SerializableProcessorManager _serializableProcessorManager;
        private EarlyInitializeManagersProcessor _earlyInitManagers;
        private InitializeManagersProcessor _initializeManagersProcessor;
        private EventManagersProcessor _eventManagersProcessor;

        event Action<InitializationFlowStates> IInitializationStateFlowManager.OnStateChangedEvent
        {
            add { OnStateChangedEvent += value; }
            remove { OnStateChangedEvent -= value; }
        }

        InitializationFlowStates IInitializationStateFlowManager.State
        {
            get { return State; }
        }

        public InitializationStateFlowManager()
        {
            // Runs after the base constructor has already called MapStates, and copies Unity's
            // persistent and streaming paths into CommonConstants.
            InitConstants();
        }

        /// <summary>
        /// Registration order does not drive the flow: each step sets State + 1, so the sequence
        /// follows the numeric order of the InitializationFlowStates values.
        /// </summary>
        protected override void MapStates()
        {
            Map(InitializationFlowStates.InitEngine, InitEngine);
            Map(InitializationFlowStates.PreloadAssets, PreloadAssets);
            Map(InitializationFlowStates.ShowLoading, ShowLoading);
            Map(InitializationFlowStates.EarlyInit, EarlyInit);
            Map(InitializationFlowStates.InitAnalytics, InitAnalytics);
            Map(InitializationFlowStates.InitLocalization, InitLocalization);
            Map(InitializationFlowStates.InitManagers, InitManagers);
            Map(InitializationFlowStates.ProcessLastSession, ProcessLastSession);
            Map(InitializationFlowStates.ReportLoadingAnalytics, ReportLoadingAnalytics);
            Map(InitializationFlowStates.AutoConnectSocial, AutoConnectSocial);
            Map(InitializationFlowStates.CreateUser, CreateUser);
            Map(InitializationFlowStates.TryGetEventsActivity, TryGetEventsActivity);
            Map(InitializationFlowStates.PreloadMatch2, PreloadMatch2);
            Map(InitializationFlowStates.AddDefaultCoins, AddDefaultCoins);
            Map(InitializationFlowStates.SendRetentionDayAnalytics, SendRetentionDayAnalytics);
            Map(InitializationFlowStates.ChangeStateToMain, ChangeStateToMain);
            Map(InitializationFlowStates.SendLoadingStageAnalytics, SendLoadingStageAnalytics);
        }

        public override void Load()
        {
            // The processors are fetched before the first state is set, because EarlyInit,
            // InitManagers and TryGetEventsActivity iterate their Managers lists.
            _serializableProcessorManager = _injector.Get<SerializableProcessorManager>();
            _earlyInitManagers = _injector.Get<EarlyInitializeManagersProcessor>();
            _initializeManagersProcessor = _injector.Get<InitializeManagersProcessor>();
            _eventManagersProcessor = _injector.Get<EventManagersProcessor>();

            State = InitializationFlowStates.InitEngine;
        }

        private void InitConstants()
        {
            CommonConstants.PersistentDataPath = Application.persistentDataPath;
            CommonConstants.StreamingAssetsPath = Application.streamingAssetsPath;
        }

        private void InitEngine()
        {
            // Development builds enable the custom logger, with color only in the editor; all
            // other builds switch off Unity's logger entirely.
            if (Debug.isDebugBuild)
            {
                DebugLogger.IsLoggerEnabled = true;
                DebugLogger.IsColorEnabled = Application.isEditor;
            }
            else
            {
                Debug.unityLogger.logEnabled = false;
            }
            
            // The main camera is registered as the UI camera with the cameras manager and with
            // both camera helpers, and also as Match2's world camera.
            _camerasManager.RegisterUICamera(Camera.main);
            CameraHelper.SetUICamera(Camera.main);
            Match2.Utilities.CameraHelper.SetUICamera(Camera.main);
            Match2.Utilities.CameraHelper.SetWorldCamera(Camera.main);
            
            HTTPManager.Setup();

            State = State + 1;
        }

        private void PreloadAssets()
        {
            // Requests each prefab with the same arguments; the step advances right after issuing
            // the requests.
            _prefabManager.Get("LEVELSTARTWINDOW", false, PrefabPriority.Normal);
            _prefabManager.Get("ICON_LINE", false, PrefabPriority.Normal);
            _prefabManager.Get("ICON_BOMB", false, PrefabPriority.Normal);
            _prefabManager.Get("ICON_COMPASS", false, PrefabPriority.Normal);
            _prefabManager.Get("NUMB_BACK_GREEN", false, PrefabPriority.Normal);
            _prefabManager.Get("NUMB_BACK_GRAY", false, PrefabPriority.Normal);
            _prefabManager.Get("NUMB_BACK_YELLOW", false, PrefabPriority.Normal);
            _prefabManager.Get("BOOSTER_ROCKET", false, PrefabPriority.Normal);
            _prefabManager.Get("BOOSTER_BOMB", false, PrefabPriority.Normal);
            _prefabManager.Get("BOOSTER_COMPAS", false, PrefabPriority.Normal);
            
            State = State + 1; 
        }

        private void ShowLoading()
        {
            // Advances on the next timer TICK rather than in this call, so the next step runs one
            // tick after the loading screen is shown.
            _loadingManager.Show(null, false);

            _timer.TICK += OnLoadingShowedCallback;
        }

        private void OnLoadingShowedCallback()
        {
            // Unsubscribes first so that later ticks do not keep advancing the flow.
            _timer.TICK -= OnLoadingShowedCallback;
            State = State + 1;
        }

        /// <summary>
        /// Waits for LoadModelsTask, and the flow resumes only in OnModelsLoadedCallback.
        /// </summary>
        private void EarlyInit()
        {
            foreach (var manager in _earlyInitManagers.Managers)
            {
                manager.EarlyInit();
            }
            
            // The saved models are loaded once the early managers are set up, before any step reads them.
            var task = new LoadModelsTask(_injector);
            task.Complete += OnModelsLoadedCallback;
            _taskScheduler.ExecuteImmediately(task);
        }

        private void OnModelsLoadedCallback(ITask task)
        {
            task.Complete -= OnModelsLoadedCallback;
            State = State + 1;
        }

        private void InitLocalization()
        {
            _localizationManager.Language = _settings.Language;
            State = State + 1;
        }

        private void InitManagers()
        {
            // Calls Init on every manager in the InitializeManagersProcessor list, in list order.
            foreach (var manager in _initializeManagersProcessor.Managers)
            {
                manager.Init();
            }

            State = State + 1;
        }

        private void InitAnalytics()
        {
            // Initializes each analytics backend, then reports the SimpleInitialization loading
            // stage through the general analytics manager.
            _dTDAnalyticService.Init();
            _bOAnalyticService.Init();
            _aFAnalyticService.Init();
            _guruTraffAnalyticManager.Init();
            _analyticService.Init();
            _fireBaseAnalyticManager.Init();
            _analyticService.LoadingStage(GameState.SimpleInitialization.ToString());

            State = State + 1;
        }

        private void ReportLoadingAnalytics()
        {
            _tutorialAnalyticsManager.TryReportFirstLoading();

            State = State + 1;
        }

        private void AutoConnectSocial()
        {
            _socialManager.AutoConnect();
            State = State + 1;
        }

        private void CreateUser()
        {
            // The && binds tighter than ||, so creation is skipped when the player already has a
            // non-empty id and a positive device id, or when there is no internet. For example, an
            // empty PlayerId with internet available goes on to CreateUserTask.
            if (!string.IsNullOrEmpty(_playerManager.PlayerId) && _playerManager.DeviceId > 0 ||
                !_networkManager.IsInternetAvailable)
            {
                State = State + 1;
                return;
            }
            
            var task = new CreateUserTask(_injector);
            task.Complete += OnUserCreatedCallback;
            _taskScheduler.ExecuteImmediately(task);
        }

        /// <summary>
        /// Resumes the chain after CreateUserTask completes, detaching the handler first.
        /// </summary>
        private void OnUserCreatedCallback(ITask task)
        {
            task.Complete -= OnUserCreatedCallback;

            State = State + 1;
        }

        /// <summary>
        /// An abandoned last level is settled as a loss. A HillClimb game recalculates HillClimb
        /// lives and reports a lose. A normal level removes its tutorial from the completed ones,
        /// recalculates lives, and reports losses to the crown rush and treasure chest managers. In
        /// both cases an AppClose level end and a level attempt are logged.
        /// </summary>
        private void ProcessLastSession()
        {
            if (_lastLevelResultManager.GameWasAbandoned)
            {
                if (_lastLevelResultManager.IsLastGameHillclimb)
                {
                    _hillClimbLivesManager.RecalculateLife(true);
                    _hillClimbManager.ReportLose(true);
                    _analyticManager.HCLevelEnd(LevelEndResult.AppClose);
                }
                else
                {
                    _gameTutorialManager.RemoveTutorialFromComplete(_playerManager.Level);

                    _livesManager.RecalculateLife(true);
                    _crownRushManager.ReportLose();
                    _treasureChestManager.ReportLose();
                    _analyticManager.LevelEnd(LevelEndResult.AppClose);                    
                }
                
                _analyticManager.LevelAttempt();
            }
            else
            {
                // Without an abandoned game, both life counters are recalculated with false.
                _livesManager.RecalculateLife(false);
                _hillClimbLivesManager.RecalculateLife(false);
            }

            // The flag is cleared whether or not it was set, so the next check only sees a new
            // abandonment.
            _lastLevelResultManager.GameWasAbandoned = false;

            // HillClimb
            if (_lastLevelResultManager.IsLastGameHillclimb)
            {
                // A HillClimb result is reset without any progress report.
                _lastLevelResultManager.Reset();
                State = State + 1;
            }
            else
            {
                // Обычный уровень
                if (_lastLevelResultManager.IsHavePendingVictory)
                {
                    // A pending victory on a normal level is sent to map progress by a task, and
                    // the result is reset only after that task completes.
                    var task = new ReportMapProgressSilentlyTask(_injector);
                    task.Complete += OnReportLastLevelProgressDoneCallback;
                    _taskScheduler.ExecuteImmediately(task);
                }
                else
                {
                    // Without a pending victory, the last-level result is not reset here.
                    State = State + 1;
                }
            }
        }

        private void OnReportLastLevelProgressDoneCallback(ITask task)
        {
            task.Complete -= OnReportLastLevelProgressDoneCallback;
            _lastLevelResultManager.Reset();
            State = State + 1;
        }

        private void TryGetEventsActivity()
        {
            // Asks each event manager, then HillClimb and the system reward manager, for activity;
            // the step advances right after issuing the requests, in this call.
            foreach (var manager in _eventManagersProcessor.Managers)
            {
                manager.RequestActivity();
            }

            _hillClimbManager.RequestActivity();

            _systemRewardManager.RequestActivity();

            State = State + 1;
        }

        private void PreloadMatch2()
        {
            Match2Events.AutoIncrement = false; //профилактика бага пропадания элемента матч2".
            Config.PrefabPaths = new PrefabPathLibrary();
            // Sets Match2's global config before the start level is chosen: prefab paths, the
            // upper-left field position (-5.1, 3.7), a 1 s bonus particle flight time, and a
            // Resources-based level config path under Json.
            Config.SetLeftUpPosField(new Vector2(-5.1f, 3.7f));
            Config.BonusParticleFlyTime = 1f;

            Config.SetLevelConfigServiceType<TravelingLevelConfigService>();
            LevelConfigService.Instance.SetLevelConfigDirectoryPath("Json", DirectoryLoad.Resources);

            // Chooses the start level: the max opened point's LevelIndex, otherwise the max passed
            // point's, otherwise 0 when neither exists.
            var maxPoint = _mapProgressManager.MaxOpenedPoint;
            if (maxPoint == null)
            {
                maxPoint = _mapProgressManager.MaxPassedPoint;
            }

            _match2Bridge.Match2SelectedIndex =  (maxPoint != null) ? maxPoint.LevelIndex : 0;
            State = State + 1; 
        }

        private void AddDefaultCoins()
        {
            // Starting coins are granted only while IsFirstRewardDispatched is true.
            if (!_gameManager.IsFirstRewardDispatched)
            {
                State = State + 1;
                return;
            }

            // The DefaultCoins item marks that starting coins were granted, so a repeated run with
            // the flag still set adds nothing. The first run adds one DefaultCoins and
            // coinsCreateUser coins.
            if (!_inventoryManager.Inventory.ContainsKey(GeneralItemId.DefaultCoins))
            {
                _inventoryManager.Add(GeneralItemId.DefaultCoins, 1, true);
                _inventoryManager.Add(GeneralItemId.Coin, _localDataManager.Config.coinsCreateUser, true);
            }

            State = State + 1;
        }

        private void SendRetentionDayAnalytics()
        {
            // Reports the player's install day to the two analytics backends.
            _fBAnalyticService.RetentionDay(_playerManager.DayInstall);
            _aFAnalyticService.RetentionDay(_playerManager.DayInstall);
            State = State + 1;
        }

        private void ChangeStateToMain()
        {
            _gameStateManager.Current = GameState.Main;
            State = State + 1;
        }

        private void SendLoadingStageAnalytics()
        {
            _analyticManager.LoadingStage(GameState.Main.ToString());
            
            // Clears the first-reward flag and reports the coinsCreateUser coin grant as a reward
            // collected at BaseCoins.
            if (_gameManager.IsFirstRewardDispatched)
            {
                _gameManager.IsFirstRewardDispatched = false;
                _analyticManager.RewardCollect(
                    new List<RewardItem>()
                    {
                        new RewardItem()
                        {
                            Id = GeneralItemId.Coin,
                            Quantity = _localDataManager.Config.coinsCreateUser
                        }
                    },
                    Locations.BaseCoins);
            }
            
            // If the next enum value has no mapped handler, the setter only raises
            // OnStateChangedEvent and the chain ends.
            State = State + 1;
        }
    }
}
