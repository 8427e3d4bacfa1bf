/*
 * Runs one match-2 level inside the meta game. Start and Restart reset per-try result data and run
 * start tasks. SetupMatch2 builds the services container and board prefab and subscribes to the
 * static Match2Events, and DisposeMatch2 tears both down; the _isDisposeMatch2 flag pairs the two
 * so services are built once per disposal. During play, handlers update analytics and spend
 * inventory for boosters. When all goals are collected, GAME_LOGO opens and finalization follows,
 * and OnFinishGame calls WinLevel; running out of moves or having no possible moves leads to
 * LoseLevel. The file also defines Match2State values and a manager that raises STATE_CHANGE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Base.Constants;
using Base.Managers;
using DefaultNamespace;
using Injection;
using Managers;
using Match2.Views;
using MVC.Managers;
using Tasks;
using Traveling.Enumerators;
using Traveling.Enumerators.Game;
using Traveling.Tasks;
using Traveling.Tasks.Game;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;

namespace Match2.Managers
{
    public class Match2Manager : Manager
    {
        [Inject] private IInjector _injector;
        [Inject] private IMatch2Bridge _match2Bridge;
        [Inject] private IPlayerManager _playerManager;
        [Inject] private DorbeRo.Hint.IHintManager _hintManager;
        [Inject] private IWindowsManager _windowsManager;
        [Inject] private Traveling.HillClimb.IHillClimbManager _hillClimbManager;
        [Inject] private DorbeRo.Managers.IInventoryManager _inventoryManager;
        [Inject] private IGameStateManager  _gameStateManager;
        [Inject] private IGameTutorialManager _gameTutorialManager;
        [Inject] private ILastLevelResultManager _lastLevelResultManager;
        [Inject] private IMatch2AnalyticsManager _match2AnalyticsManager;
        [Inject] private IManageableTaskScheduler _manageableTaskScheduler;
        [Inject] private BasePopUpBlurManager _blurManager;
        [Inject] private ActionManager _actionManager;
        [Inject] private Traveling.Managers.Map.IMapProgressManager _mapProgressManager;
        [Inject] private Traveling.Managers.Map.IMapMetaManager _mapMetaManager;
        [Inject] private DorbeRo.Managers.IGameManager _gameManager;
        [Inject] private Traveling.Managers.Map.IMapAnimationManager _mapAnimationManager;
        [Inject] private IQuickTipManager _quickTipManager;
        [Inject] private IAnimationSettingsManager _animationSettingsManager;
        [Inject] private IInitialFlowManager _initialFlowManager;
        [Inject] private ISettings _settings;

        /// <summary>
        /// Read when GAME_LOGO closes: if set and the player can skip finalization, it is reset and
        /// finalization is skipped; otherwise finalization runs manually.
        /// </summary>
        public bool NeedToSkip { get; set; } = false;
        /// <summary>
        /// Resources path of the board prefab that PrepareMatch2 instantiates.
        /// </summary>
        private const string Match2Path = "Match2/Match2Config";
        private GameObject _match2;
        private UnityEngine.Object _asset;
        private Traveling.TravelingMatch2StartBehaviour _travelingMatch2;
        /// <summary>
        /// True while no services container exists. It starts true so the first InitializeServices
        /// builds one, and DisposeMatch2 acts only while it is false.
        /// </summary>
        private bool _isDisposeMatch2 = true;
        private GameObject _match2Container;
        /// <summary>
        /// Set from each goal update in the Game state; once every remaining count is zero, OnStep
        /// stops overwriting MovesLeft.
        /// </summary>
        private bool IsCollectedAllGoals { get; set; }

        /// <summary>
        /// Listeners behind onLevelStart, invoked at the end of SetupMatch2 after the board is
        /// prepared.
        /// </summary>
        private readonly OneListener _onLevelStart = new OneListener();
        public event Action onLevelStart
        {
            add => _onLevelStart.Add(value);
            remove => _onLevelStart.Remove(value);
        }
        
        /// <summary>
        /// Input stays blocked until the LEVEL_GOAL window closes. The abandoned flag is raised
        /// only after the initial flow; the win and lose actions clear it.
        /// </summary>
        public void SetupMatch2()
        {
            _match2Bridge.IsInputBlock = true;
            if (_initialFlowManager.IsCompletedInitialFlowLevels)
            {
                _lastLevelResultManager.GameWasAbandoned = true;
            }

            // Order matters: InitializeMatch2 calls into _travelingMatch2, which
            // InitializeServices creates.
            InitializeServices();
            PrepareMatch2();
            InitializeMatch2();
            _onLevelStart.Invoke();
        }

        private void InitializeServices()
        {
            // Returns early while an earlier setup is still live, so a repeated SetupMatch2 reuses
            // the container and does not subscribe to events a second time.
            if (!_isDisposeMatch2)
            {
                return;
            }

            _match2Container = new GameObject("Match2Container");
            _travelingMatch2 = _match2Container.AddComponent<Traveling.TravelingMatch2StartBehaviour>();
            _travelingMatch2.InitializedMatch2();
            // A level's sound service starts unmuted, so it takes the sound setting here.
            Match2Events.IsSoundsMuted = !_settings.Sound;

            _isDisposeMatch2 = false;
            // Back navigation is disabled only for regular levels; hill-climb levels keep it.
            if (!_hillClimbManager.IsHillClimbGame)
            {
                _windowsManager.BackDisabled = true;
            }
            Config.SetIsAvtoFinalization(true);
            // Reshuffle stays off at first. ProcessExclusions turns it on at the first goal update
            // when the selected index is 12; for any other index, ShowSpawnedBooster turns it on.
            _match2Bridge.ReshafleEnabled = false;
            SubscribeOnEvents();
        }

        /// <summary>
        /// Each handler checks the window id itself, so both run on every close and at most one
        /// acts.
        /// </summary>
        private void OnWindowClose(WindowId windowId)
        {
            OnLevelGoalClose(windowId);
            OnGameLogoClose(windowId);
        }

        private void OnGameLogoClose(WindowId windowId)
        {
            if (windowId != WindowId.GAME_LOGO)
            {
                return;
            }

            if (NeedToSkip && _playerManager.CanSkipFinalization)
            {
                NeedToSkip = false;
                _match2Bridge.TrySkipFinalization();
            }
            else
            {
                _match2Bridge.ManualFinalization();
            }
        }

        private void OnLevelGoalClose(WindowId windowId)
        {
            if (windowId != WindowId.LEVEL_GOAL)
            {
                return;
            }

            // Closing the goal window starts play: the board becomes active and input is
            // unblocked. Hill-climb levels show start power-ups at once; regular levels wait for
            // the tutorial, and ShowSpawnedBooster removes itself from TutorialCompleted when it
            // runs.
            Match2Events.IsActiveMatch2(true);
            _match2Bridge.IsInputBlock = false;
            if (_hillClimbManager.IsHillClimbGame)
            {
                ShowSpawnedBooster();
            }
            else
            {
                _gameTutorialManager.TutorialCompleted += ShowSpawnedBooster;
                _gameTutorialManager.StartTutorial();
            }
            // From here on, HUD visibility changes from the blur manager toggle whether the board
            // is active; UnsubscribeFromEvents removes this handler.
            _blurManager.HUD_VISIBLE += Match2Events.IsActiveMatch2;
        }

        /// <summary>
        /// Also called for a retry, which blocks input again first. It queues the booster-spawn
        /// task and passes animation preferences to _travelingMatch2, which must already exist.
        /// </summary>
        public void InitializeMatch2(bool isLevelRetry = false)
        {
            if (isLevelRetry)
            {
                _match2Bridge.IsInputBlock = true;
            }
             
            _match2AnalyticsManager.InitMatch2();
            _manageableTaskScheduler.QueueTask(new AddBoostersToSpawnTask(_injector));
            _travelingMatch2.SetLevelAbilityAnimationPreferences(
                _animationSettingsManager.GetSettings<Traveling.LevelAbilityAnimationPreferences>());
            _travelingMatch2.SetGoalAnimationPreferences(
                _animationSettingsManager.GetSettings<Traveling.GoalAnimationPreferences>());
        }

        /// <summary>
        /// The view is registered for finalization first, then initialized, then given its goal
        /// list.
        /// </summary>
        public void SetupGoals(ViewHud view, List<Match2.Services.GoalInfo> listTarget)
        {
            _travelingMatch2.SetMatch2FinalizationView(view);
            view.Initialized();
            view.ListTarget = listTarget;
        }

        /// <summary>
        /// Analytics update on every goal change, and nothing more happens while any goal still has
        /// a positive count. Once all counts are zero, input is blocked, running out of moves no
        /// longer triggers the out-of-moves handling, and GAME_LOGO opens once the field finishes
        /// moving.
        /// </summary>
        private void OnLevelGoal(List<LevelGoalInfo> goals)
        {
            UpdateAnalytics(goals);
            if (goals.Any(goal => goal.CountGoal > 0))
            {
                return;
            }

            _match2Bridge.IsInputBlock = true;
            Match2Events.OnEndedMoves -= OnEndedMoves;
            Match2Events.OnFinishedMoveField += OpenGameLogo;
        }

        /// <summary>
        /// Runs only once, because it unsubscribes itself on the first goal update.
        /// </summary>
        private void ProcessExclusions(List<LevelGoalInfo> goals)
        {
            Match2Events.OnUpdateLevelGoal -= ProcessExclusions;
            if (_match2Bridge.Match2SelectedIndex == 12)
            {
                _match2Bridge.ReshafleEnabled = true;
            }
        }

        private void UpdateAnalytics(IList<LevelGoalInfo> goals)
        {
            // Analytics are recorded only while the game state is Game.
            if (_gameStateManager.Current !=
                DorbeRo.Managers.GameState.Game)
            {
                return;
            }

            var maxGoalsSum = goals.Sum(goal => goal.TargetGoal);
            var countGoalsSum = goals.Sum(goal => goal.CountGoal);
            IsCollectedAllGoals = countGoalsSum == 0;
            // Closeness is the percentage of the total target already collected. For example,
            // targets 10 and 20 with 4 and 0 left give round((30 − 4) × 100 / 30) = 87.
            _match2AnalyticsManager.Closeness = Mathf.RoundToInt((maxGoalsSum - countGoalsSum) * 100f / maxGoalsSum);

            var attemptInfo = _match2AnalyticsManager.LevelAttemptInfoMediator;
            // Tiles collected per goal slot, for up to four slots: the stored GoalN minus the
            // remaining count. For example, Goal1 10 with 4 left gives 6. Slots past the end of
            // the list get 0.
            attemptInfo.TilesRec1 = goals.Count > 0 ? attemptInfo.Goal1 - goals[0].CountGoal : 0;
            attemptInfo.TilesRec2 = goals.Count > 1 ? attemptInfo.Goal2 - goals[1].CountGoal : 0;
            attemptInfo.TilesRec3 = goals.Count > 2 ? attemptInfo.Goal3 - goals[2].CountGoal : 0;
            attemptInfo.TilesRec4 = goals.Count > 3 ? attemptInfo.Goal4 - goals[3].CountGoal : 0;
        }

        private void OnStep(int count)
        {
            if (!IsCollectedAllGoals)
            {
                // MovesLeft stops being updated once all goals are collected, so it keeps the
                // count from the moment of completion.
                _match2AnalyticsManager.MovesLeft = Match2Events.CountMove;
            }
            // When the event's count reaches zero or below, input is blocked.
            if (count <= 0)
            {
                Match2Events.IsInputBlock = true;
            }
            // Used moves add UsedStep5 × 5 to the moves spent from the maximum. For example, max
            // 25, 3 left and UsedStep5 1 give 25 − 3 + 5 = 27.
            _match2AnalyticsManager.UsedMoves = Match2Events.MaxCountMove - Match2Events.CountMove
                                                                          + _match2AnalyticsManager.UsedStep5 * 5;
        }

        public void OpenGoalsWindow()
        {
            _windowsManager.Open(WindowId.LEVEL_GOAL);
        }

        /// <summary>
        /// Builds the board, records the level and game mode for the result, resets the goal flag
        /// and applies combination locks. The board stays inactive until the goal window closes.
        /// </summary>
        private void PrepareMatch2()
        {
            _asset = Resources.Load(Match2Path);
            _match2 = UnityEngine.Object.Instantiate(_asset) as GameObject;
            _lastLevelResultManager.Level = _match2Bridge.Match2SelectedIndex;
            _lastLevelResultManager.IsLastGameHillclimb = _hillClimbManager.IsHillClimbGame;
            IsCollectedAllGoals = false;
            CheckOpenCombinations();
            Match2Events.IsActiveMatch2(false);
        }

        /// <summary>
        /// Disables each power-up whose unlock level the player has not reached. A player below all
        /// three thresholds gets all three disabled; a list is passed even when it is empty.
        /// </summary>
        private void CheckOpenCombinations()
        {
            var listDisabledCombinations = new List<PowerUp>();
            if (_playerManager.Level < DorbeRo.Constants.ProjectSettingsConstants.ROCKET_OPEN)
            {
                listDisabledCombinations.Add(PowerUp.LinePowerUp);
            }
            if (_playerManager.Level < DorbeRo.Constants.ProjectSettingsConstants.BOMB_OPEN)
            {
                listDisabledCombinations.Add(PowerUp.RadialBomb);
            }
            if (_playerManager.Level < DorbeRo.Constants.ProjectSettingsConstants.COMPAS_OPEN)
            {
                listDisabledCombinations.Add(PowerUp.ColorCompass);
            }
            _match2Bridge.DisableCombinations(listDisabledCombinations);
        }

        private void ShowSpawnedBooster()
        {
            // The selected index 12 is left to ProcessExclusions, which enables reshuffle for it
            // at the first goal update.
            if (_match2Bridge.Match2SelectedIndex != 12)
            {
                _match2Bridge.ReshafleEnabled = true;
            }
            _gameTutorialManager.TutorialCompleted -= ShowSpawnedBooster;
            Match2Events.ShowStartPowerUps();
        }

        /// <summary>
        /// Does nothing unless services are live. Resetting the flag lets the next SetupMatch2
        /// rebuild them.
        /// </summary>
        public void DisposeMatch2()
        {
            if (!_isDisposeMatch2)
            {
                _travelingMatch2.Dispose();
                UnityEngine.Object.Destroy(_match2Container);
                UnityEngine.Object.Destroy(_match2);
                UnsubscribeFromEvents();
                _isDisposeMatch2 = true;
            }
        }

        /// <summary>
        /// Maps each handled ability to its inventory item, records the item for analytics and
        /// spends one. Any other ability spends nothing but is still reported to quick tips.
        /// </summary>
        private void OnAbilitySpend(AbilityId abilityId)
        {
            switch (abilityId)
            {
                case AbilityId.Hammer:
                    _match2AnalyticsManager.AddUsedBooster(DorbeRo.Enums.GeneralItemId.Eraser);
                    _inventoryManager.TrySpendItem(DorbeRo.Enums.GeneralItemId.Eraser, 1);
                    break;
                case AbilityId.ColorMagnet:
                    _match2AnalyticsManager.AddUsedBooster(DorbeRo.Enums.GeneralItemId.ColorMagnet);
                    _inventoryManager.TrySpendItem(DorbeRo.Enums.GeneralItemId.ColorMagnet, 1);
                    break;
                case AbilityId.CrossFireworks:
                    _match2AnalyticsManager.AddUsedBooster(DorbeRo.Enums.GeneralItemId.RollingPin);
                    _inventoryManager.TrySpendItem(DorbeRo.Enums.GeneralItemId.RollingPin, 1);
                    break;
                case AbilityId.LinePowerUpMaker:
                    _match2AnalyticsManager.AddUsedBooster(DorbeRo.Enums.GeneralItemId.BoxOfSoda);
                    _inventoryManager.TrySpendItem(DorbeRo.Enums.GeneralItemId.BoxOfSoda, 1);
                    break;
            }
            _quickTipManager.ReportBoosterUsed();
        }

        private void OnEndedMoves()
        {
            // Ignored while any window is open.
            if (_windowsManager.TotalOpened > 0)
            {
                return;
            }

            // After the initial flow, the player gets the NO_MORE_MOVES window; during the initial
            // flow the level fails at once.
            if (_initialFlowManager.IsCompletedInitialFlowLevels)
            {
                _windowsManager.Open(WindowId.NO_MORE_MOVES);
            }
            else
            {
                LoseLevel(LevelEndResult.Fail);
            }
        }

        private void OnFinishGame()
        {
            // Removes itself before winning, so a repeated event does not call WinLevel twice.
            Match2Events.OnFinishGame -= OnFinishGame;
            WinLevel();
        }

        private void OnNoPossibleMoves()
        {
            // Passes no isNoPossibleMoves flag, so LoseLevel adds no hint step for this call.
            LoseLevel(LevelEndResult.Fail);
        }

        private void ClearHint()
        {
            _hintManager.HideNotification();
        }

        private void OpenGameLogo()
        {
            _match2AnalyticsManager.StopTrackLevelEndTime();
            // Unsubscribes itself, so the window opens once for each completion of all goals.
            Match2Events.OnFinishedMoveField -= OpenGameLogo;
            _windowsManager.Open(WindowId.GAME_LOGO);
        }

        public void Start(WindowId windowToClose = WindowId.UNDEFINED)
        {
            _mapAnimationManager.IsAnimating = true;
            if (_initialFlowManager.IsCompletedInitialFlowLevels)
            {
                _lastLevelResultManager.GameWasAbandoned = true;
            }
            // Per-try result data is seeded from the stored map point. Attempts are the stored
            // count plus one (stored 2 gives 3), and the stars for this try start at zero.
            var pointInfo = _mapProgressManager.GetPoint(_match2Bridge.Match2SelectedIndex);
            _lastLevelResultManager.StarsInThisTry = 0;
            _lastLevelResultManager.StarsToAdd = 0;
            _lastLevelResultManager.Stars = pointInfo.StarsCount;
            _lastLevelResultManager.Score = pointInfo.Score;
            _lastLevelResultManager.Attempts = pointInfo.Attempts + 1;
            _lastLevelResultManager.FirstCompletionAttempts = pointInfo.FirstCompletionAttempts;
            
            _gameManager.RaiseOnMatch2PendingToStart();
            _match2AnalyticsManager.SendLevelStartedAnalytics();
            _manageableTaskScheduler.ExecuteImmediately(new SetCactusSkinTask(_injector));
            // The regular start task runs after the initial flow; before that, the first-initial
            // start task runs.
            _manageableTaskScheduler.ExecuteImmediately(_initialFlowManager.IsCompletedInitialFlowLevels
                ? new StartRegularGameTask(_injector, windowToClose)
                : new StartFirstInitialGameTask(_injector, windowToClose));
        }

        public void Restart(WindowId windowToClose = WindowId.UNDEFINED)
        {
            _mapAnimationManager.IsAnimating = true;
            _lastLevelResultManager.StarsInThisTry = 0;
            _lastLevelResultManager.StarsToAdd = 0;
            // Unlike Start, Restart increments the in-memory attempt count instead of reading the
            // map point. It then runs a silent progress report followed by the restart task.
            _lastLevelResultManager.Attempts++;
            _match2AnalyticsManager.SendLevelStartedAnalytics();
            var taskSequence = new TaskSequenceBuilder();
            taskSequence.Add(new ReportMapProgressSilentlyTask(_injector));
            taskSequence.Add(new RestartRegularGameTask(_injector, windowToClose));
            _manageableTaskScheduler.ExecuteImmediately(taskSequence.Build());
        }

        public void Finish(WindowId windowToClose = WindowId.UNDEFINED)
        {
            _manageableTaskScheduler.ExecuteImmediately(new FinishGameTask(_injector, windowToClose));
            // Clears the map animation flag that Start and Restart set.
            _mapAnimationManager.IsAnimating = false;
        }

        public void WinLevel(bool isCheat = false)
        {
            // Unsubscribes first, so no further move or goal events reach the handlers after the
            // win.
            UnsubscribeFromEvents();
            ClearHint();
            _match2Bridge.IsInputBlock = true;
            _actionManager.AddAction(new DorbeRo.Actions.WinLevelAction(isCheat));
            // Opens the completion window that matches the game mode; the queued action handles
            // the reporting.
            _windowsManager.Open(_hillClimbManager.IsHillClimbGame ? WindowId.HILL_CLIMB_LEVEL_COMPLETE : WindowId.LEVEL_COMPLETE);
        }

        public void LoseLevel(DorbeRo.Managers.LevelEndResult result, bool isNoPossibleMoves = false, bool isCheat = false)
        {
            // End-time tracking stops even for a Complete result, which then returns without other
            // effect.
            _match2AnalyticsManager.StopTrackLevelEndTime();
            if (result == DorbeRo.Managers.LevelEndResult.Complete)
            {
                return;
            }
            _match2Bridge.IsInputBlock = true;
            _actionManager.AddAction(new DorbeRo.Actions.LoseLevelAction(result, isCheat));
            var taskSequence = new TaskSequenceBuilder();
            // With isNoPossibleMoves, a centred hint is shown and then a one-second timer task is
            // added.
            if (isNoPossibleMoves)
            {
                taskSequence.Add(new ActionTask(() =>
                    {
                        _hintManager.Notify(new DorbeRo.Hint.HintData()
                        {
                            localeCategory = DorbeRo.Managers.LocalesCategory.Hint, 
                            messageKey = "NoPossibleMovesAvailable", 
                            position = DorbeRo.UI.Tutorial.PopupPosition.Center,
                            type = DorbeRo.Hint.HintType.Message
                        });
                    }));
                taskSequence.Add(new TimerAsyncTaskBase(1f, 1f));
            }
            // Hill-climb levels return here, before the task sequence is executed, so no hint or
            // retry window is opened by this method.
            if (_hillClimbManager.IsHillClimbGame)
            {
                return;
            }
            else
            {
                if (_quickTipManager.IsAvailable())
                {
                    taskSequence.Add(new ActionTask(() =>
                    {
                        var buyBoosterGiveawayData = _quickTipManager.CalculateHelpBooster();
                        // None means no booster is suggested, and the retry window opens directly.
                        // Otherwise, isUse is set when Item2 is false.
                        if (buyBoosterGiveawayData.Item1 != DorbeRo.Enums.GeneralItemId.None)
                        {
                            _windowsManager.Open(WindowId.BUY_BOOSTER,
                                new BuyBoosterWindowData(buyBoosterGiveawayData.Item1, WindowId.LEVEL_RETRY)
                                    {
                                        isUse = !buyBoosterGiveawayData.Item2
                                    }
                            );
                        }
                        else
                        {
                            _windowsManager.Open(WindowId.LEVEL_RETRY);
                        }
                    }));
                }
                else
                {
                    taskSequence.Add(new ActionTask(() =>
                    {
                        _windowsManager.Open(WindowId.LEVEL_RETRY);
                    }));
                }
            }
            _manageableTaskScheduler.ExecuteImmediately(taskSequence.Build());
        }

        /// <summary>
        /// Called only from InitializeServices after its guard, so each live setup subscribes once.
        /// OnFinishedMoveField and HUD_VISIBLE are subscribed later, by OnLevelGoal and
        /// OnLevelGoalClose.
        /// </summary>
        private void SubscribeOnEvents()
        {
            Match2Events.OnEditCountMoves += OnStep;
            Match2Events.OnUpdateLevelGoal += OnLevelGoal;
            Match2Events.OnUpdateLevelGoal += ProcessExclusions;
            Match2Events.OnEndedMoves += OnEndedMoves;
            Match2Events.OnFinishGame += OnFinishGame;
            Match2Events.OnStartAbility += OnAbilitySpend;
            Match2Events.OnNoMoves += OnNoPossibleMoves;
            _windowsManager.CLOSE += OnWindowClose;
        }

        /// <summary>
        /// Called by both WinLevel and DisposeMatch2. It also removes the handlers that are
        /// subscribed later in play.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            Match2Events.OnEditCountMoves -= OnStep;
            Match2Events.OnUpdateLevelGoal -= OnLevelGoal;
            Match2Events.OnUpdateLevelGoal -= ProcessExclusions;
            Match2Events.OnFinishedMoveField -= OpenGameLogo;
            Match2Events.OnEndedMoves -= OnEndedMoves;
            Match2Events.OnFinishGame -= OnFinishGame;
            Match2Events.OnStartAbility -= OnAbilitySpend;
            Match2Events.OnNoMoves -= OnNoPossibleMoves;
            _windowsManager.CLOSE -= OnWindowClose;
            _blurManager.HUD_VISIBLE -= Match2Events.IsActiveMatch2;
        }
    }
    
    /// <summary>
    /// Named states with fixed values, from initialization 0 through disposed 3. Arg can be set
    /// only inside the class.
    /// </summary>
    public class Match2State : MVC.State
    {
        public object Arg { get; private set; }
        public static readonly Match2State Initialization = new Match2State("initialization", 0);
        public static readonly Match2State Loading = new Match2State("loading", 1);
        public static readonly Match2State Game = new Match2State("game", 2);
        public static readonly Match2State Disposed = new Match2State("disposed", 3);
        
        public Match2State(string name, int value) : base(name, value)
        {
        }
    }

    /// <summary>
    /// Holds the current Match2State and notifies STATE_CHANGE listeners when it changes.
    /// </summary>
    public class Match2StateManager : Manager
    {
        [Inject] private ActionManager _actionManager;
        [Inject] private IInject _inject;
        
        private Match2State _state;
        private ActionBase _actionState;

        private readonly OneListener<Match2State> _onStateChange = new OneListener<Match2State>();
        public event Action<Match2State> STATE_CHANGE
        {
            add => _onStateChange.Add(value);
            remove => _onStateChange.Remove(value);
        }
        
        protected override void Initialize()
        {
            base.Initialize();
        }        
        
        public Match2State Current
        {
            get { return _state; }
            set
            {
                // Assigning a state equal to the current one is ignored. While the state is still
                // null, any assignment goes through.
                if (null != _state && _state.Equals(value)) return;
                try
                {
                    // The new state is stored before listeners run, so they read it from Current.
                    _state = value;
                    ChangeState(value);
                }
                catch(Exception e)
                {
                    // Exceptions from listeners are swallowed and logged only when SANDBOX is
                    // defined.
                    if (Defines.SANDBOX)
                    {
                        MVC.Log.Exception(Channel.Exceptions, e);
                    }
                }
            }
        }

        /// <summary>
        /// Public, so listeners can be notified without changing Current.
        /// </summary>
        public void ChangeState(Match2State state)
        {
            OnLocationStateChange(state);
            _onStateChange.Invoke(state);
        }

        private void OnLocationStateChange(Match2State currentState) {}
    }
}
