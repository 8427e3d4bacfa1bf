/*
 * Runs the match-level HUD: it fills the head and footer views with booster buttons, goal slots,
 * star progress, a level ability panel and a character, and keeps them in step with match events.
 * Mediate subscribes to events and starts loading the booster prefab; goal slots are built only
 * once the game flow reports Initialized, and they are released again on Dispose. _clickAvailable
 * and several bridge and tutorial checks block the settings, quit and booster actions while the
 * match is finishing or input is busy. UnMediate drops every subscription before it tears down the
 * child mediators, so no callback reaches a half-disposed HUD.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Base.Managers;
using Base.UI;
using Injection;
using Managers;
using Match2;
using Match2.Managers;
using Match2.Services;
using MVC.Unity;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Traveling.UI.Windows;
using DorbeRo.UI.Windows;
using DorbeRo.VO;

namespace DorbeRo.UI.HUD
{
    using Traveling;
    using global::Traveling.HillClimb;
    using global::Traveling.StarsProgress;
    using Utils;

    public class GameHUDMediator : BaseHudMediator<GameHUDView>
    {
        /// <summary>
        /// Four goal slots are always built; the slots past the level's real goals stay hidden.
        /// </summary>
        private const int TOTAL_GOALS_COUNT = 4;

        [Inject] private ITBLocalizationManager _tbLocalizationManager;
        [Inject] private ILoadPrefabHelpManager _loadPrefabHelpManager;
        [Inject] private IGameStateFlowManager _gameStateFlowManager;
        [Inject] private UILinkStorageManager _uiLinkStorageManager;
        [Inject] private IGameTutorialManager _gameTutorialManager;
        [Inject] private IInitialFlowManager _initialFlowManager;
        [Inject] private IHillClimbManager _hillClimbManager;
        [Inject] private ICharacterManager _characterManager;
        [Inject] private IWindowsManager _windowsManager;
        [Inject] private IPrefabManager _prefabManager;
        [Inject] private Match2Manager _match2Manager;
        [Inject] private IMatch2Bridge _match2Bridge;
        [Inject] private ISoundManager _soundManager;
        [Inject] private IGameManager _gameManager;
        [Inject] private ExitManager _exitManager;
        [Inject] private IInjector _injector;

        private List<HudBoosterItemMediator> _boosterItemMediators;
        private List<TargetElementMediator> _goalsMediators;
        private List<HudBoosterItemVO> _boosterItemVos;
        private StarProgressMediator _starsMediator;
        private LevelAbilityMediator _laMediator;

        /// <summary>
        /// Set to false when the game finishes; only a restart or a moves purchase sets it back to
        /// true.
        /// </summary>
        private bool _clickAvailable = true;

        public override void Mediate(object value)
        {
            base.Mediate(value);

            Target.IphoneX.SetActive(_gameManager.HasNotch);

            // Subscribing first means a game flow state change that arrives during the rest of
            // setup is still handled.
            SubscribeOnEvents();
            UpdateLocales();

            _boosterItemMediators = new List<HudBoosterItemMediator>();

            // Each child mediator is injected before Mediate, because Mediate can use injected
            // managers.
            _starsMediator = new StarProgressMediator();
            _injector.Inject(_starsMediator);
            _starsMediator.Mediate(Target.Head.StarsProgress);

            // Loading is asynchronous, so the booster buttons appear only when
            // OnHudBoosterLoadComplete runs.
            _loadPrefabHelpManager.LoadPrefab("HUD - BOOSTERITEM", OnHudBoosterLoadComplete);
            

            _laMediator = new LevelAbilityMediator();
            _injector.Inject(_laMediator);
            _laMediator.Mediate(Target.Footer.LevelAbility);
            
            _uiLinkStorageManager.Link(UILinkKey.GameHud_Targets, Target.Head.TargetsPanel);
            
            // The skip button stays hidden until the GAME_LOGO window closes, and it is hidden
            // again when the game finishes.
            Target.SkipButton.gameObject.SetActive(false);

            var parent = Target.GetCharacterContainer();

            _characterManager.Spawn(new Vector3(-22, -403, 0), parent, 0.8f);
            _characterManager.PlayAnimation(CharacterAnimationType.Idle);
        }

        /// <summary>
        /// _goalsMediators is created in TargetLoadComplete, so the Dispose branch needs the
        /// Initialized load to have finished first.
        /// </summary>
        private void OnGameFlowStateChangedCallback(GameFlowStates state)
        {
            if (state == GameFlowStates.Initialized)
            {
                _loadPrefabHelpManager.LoadPrefab("ITEM - TARGET", TargetLoadComplete);
                UpdateMovesCount(Match2Events.CountMove);
            }

            if (state == GameFlowStates.Dispose)
            {
                // Each goal view is unmediated, hidden and then handed back to the prefab manager
                // for reuse.
                for (int i = 0; i < _goalsMediators.Count; i++)
                {
                    var mediator = _goalsMediators[i];
                    mediator.UnMediate();
                    mediator.Target.gameObject.SetActive(false);
                    _prefabManager.Release(mediator.Target.gameObject);
                }
                _goalsMediators.Clear();
            }
        }

        private void OnSkipClick()
        {
            _match2Bridge.TrySkipFinalization();
        }

        private void UpdateLocales()
        {
            Target.SetMovesTitleText(_tbLocalizationManager.Localize("Moves"));
        }

        /// <summary>
        /// Hides the skip button, detaches its handler and blocks HUD clicks until OnRestart or
        /// OnBuyMoves.
        /// </summary>
        private void OnFinishGame()
        {
            Target.SkipButton.gameObject.SetActive(false);
            Target.skipClick -= OnSkipClick;
            
            _clickAvailable = false;
        }

        public override void Show()
        {
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }


        /// <summary>
        /// Rebuilds the goal slots, the moves counter and the goal setup from the current
        /// Match2Events values.
        /// </summary>
        private void OnRestart()
        {
            _clickAvailable = true;
            UpdateGoals(Match2Events.LevelGoal);
            UpdateMovesCount(Match2Events.CountMove);
            UpdateViewHud();
        }
        
        private void OnHudBoosterLoadComplete(PrefabResult result)
        {
            // One button per booster, in this order; each one reports its item id to
            // OnBoosterBuyClick.
            _boosterItemVos = new List<HudBoosterItemVO>
            {
                new HudBoosterItemVO(GeneralItemId.Eraser, OnBoosterBuyClick),
                new HudBoosterItemVO(GeneralItemId.ColorMagnet, OnBoosterBuyClick),
                new HudBoosterItemVO(GeneralItemId.RollingPin, OnBoosterBuyClick),
                new HudBoosterItemVO(GeneralItemId.BoxOfSoda, OnBoosterBuyClick)
            };


            foreach (var model in _boosterItemVos)
            {
                // Footer.AddBoosterItem is the callback that places each new view into the footer.
                HudBoosterItemMediator mediator = _loadPrefabHelpManager
                    .InitView<HudBoosterItemMediator, HudBoosterItemView, HudBoosterItemVO>(result,
                        Target.Footer.AddBoosterItem, null, model);

                _boosterItemMediators.Add(mediator);
            }
        }
        
        /// <summary>
        /// Needs a non-empty goals list, since slots past the goal count read goals[0]. For
        /// example, with 2 goals, slots 0 and 1 show their own goals, and slots 2 and 3 hold
        /// goals[0]'s data but are hidden.
        /// </summary>
        private void UpdateGoals(List<LevelGoalInfo> goals)
        {
            var dynamicGoalsCount = goals.Count;
            
            for (int i = 0; i < _goalsMediators.Count; i++)
            {
                LevelGoalInfo goal = i < dynamicGoalsCount ? goals[i] : goals[0];
                TargetElementMediator current = _goalsMediators[i];
                TargetElementDataVO targetElementDataVo = new TargetElementDataVO()
                {
                    IsDone = goal.CountGoal <= 0,
                    GoalVO = goal,
                };
                targetElementDataVo.IsDone = i < goals.Count ? goals[i].CountGoal <= 0 : goals[0].CountGoal <= 0;
                targetElementDataVo.DisplayCount = i < goals.Count ? goals[i].CountGoal : goals[0].CountGoal;

                current.UpdateData(targetElementDataVo);

                var isActive = i < dynamicGoalsCount;
                
                // SetActive is called only when the state actually changes.
                if (current.Target.gameObject.activeSelf != isActive)
                {
                    current.Target.gameObject.SetActive(isActive);
                }
            }
        }
        
        
        /// <summary>
        /// The text always shows Match2Events.CountMove; movesCount only decides the worry
        /// animation. For example, 5 moves with goals not done plays Worry, while 6 moves leaves
        /// the animation as it is.
        /// </summary>
        private void UpdateMovesCount(int movesCount)
        {
            Target.SetMovesCount(Match2Events.CountMove.ToString());
            
            if (movesCount <= 5 
                && !_match2Bridge.GoalsCompleted)
            {
                _characterManager.PlayAnimation(CharacterAnimationType.Worry);
            }
        }

        private void OnSettingsClick()
        {
            // Settings open only when the match interface is enabled, clicks are allowed, no
            // ability is selected and the tutorial for the selected level is complete.
            if (_match2Bridge.Match2InterfaceDisabled || !_clickAvailable ||
                _match2Bridge.SelectedAbility != GeneralItemId.None ||
                !_gameTutorialManager.IsTutorialComplete(_match2Bridge.Match2SelectedIndex))
            {
                return;
            }

            _soundManager.Play(AudioNames.TapButtonSound);
            _windowsManager.Open(WindowId.LEVEL_SETTINGS, null);
        }

        public override void UnMediate()
        {
            // Subscriptions are removed before the child mediators are unmediated.
            UnsubscribeFromEvents();

            base.UnMediate();
            
            foreach (var item in _boosterItemMediators)
            {
                item.UnMediate();
            }
            
            foreach (var goalsMediator in _goalsMediators)
            {
                goalsMediator.UnMediate();
            }
            
            _boosterItemMediators.Clear();
            
            if (_starsMediator != null) _starsMediator.UnMediate();

            _laMediator.UnMediate();
            
            _uiLinkStorageManager.Unlink(UILinkKey.GameHud_Targets);

            _characterManager.Despawn();
        }

        private void OnBoosterBuyClick(GeneralItemId item)
        {
            if (!_clickAvailable || _match2Bridge.SelectedAbility != GeneralItemId.None)
            {
                return;
            }

            // Blocked while clicks are disabled or an ability is selected.
            _windowsManager.Open(WindowId.BUY_BOOSTER, new BuyBoosterWindowData(item, WindowId.UNDEFINED));
        }
        
        /// <summary>
        /// Always builds TOTAL_GOALS_COUNT slots and shows only the first goals.Count of them; the
        /// extra slots hold goals[0]'s data.
        /// </summary>
        private void TargetLoadComplete(PrefabResult result)
        {
            _goalsMediators = new List<TargetElementMediator>();
            List<LevelGoalInfo> goals = _match2Bridge.GoalsLevel;

            for (int i = 0; i < TOTAL_GOALS_COUNT; i++)
            {
                TargetElementDataVO targetElementDataVo = new TargetElementDataVO()
                {
                    IsDone = false,
                    GoalVO = i < goals.Count ? goals[i] : goals[0],
                };
                targetElementDataVo.IsDone = i < goals.Count ? goals[i].CountGoal <= 0 : goals[0].CountGoal <= 0;
                targetElementDataVo.DisplayCount = i < goals.Count ? goals[i].CountGoal : goals[0].CountGoal;

                var mediator = _loadPrefabHelpManager
                    .InitView<TargetElementMediator, TargetElementView, TargetElementDataVO>
                        (result, null, Target.AddTargetElement, targetElementDataVo);

                mediator.Target.gameObject.SetActive(i < goals.Count);
                _goalsMediators.Add(mediator);
            }
            
            // Passes GoalInfo from all four mediators, hidden slots included, to the Match2 goal
            // setup.
            UpdateViewHud();
            
            // Subscribed only here, once _goalsMediators exists, so UpdateGoals never runs before
            // the list is built.
            Match2Events.OnUpdateLevelGoal += UpdateGoals;
        }

        private void UpdateViewHud()
        {
            var goalInfos = new List<GoalInfo>();

            foreach (var goalsMediator in _goalsMediators)
            {
                goalInfos.Add(goalsMediator.GetGoalInfo);
            }

            _match2Manager.SetupGoals(Target.Head.ViewHud, goalInfos);
        }
        
        /// <summary>
        /// Handles the Escape key. Besides the settings checks it also needs back navigation
        /// enabled and the initial flow levels completed; hill-climb games open their own quit
        /// window instead of level settings.
        /// </summary>
        private void OpenQuitWindow()
        {
            if (_match2Bridge.Match2InterfaceDisabled || _match2Bridge.SelectedAbility != GeneralItemId.None 
                || !_clickAvailable || _windowsManager.BackDisabled
                || !_initialFlowManager.IsCompletedInitialFlowLevels || !_gameTutorialManager.IsTutorialComplete(_match2Bridge.Match2SelectedIndex))
            {
                return;
            }

            _windowsManager.Open(
                _hillClimbManager.IsHillClimbGame ? WindowId.HILL_CLIMB_LEVEL_QUIT : WindowId.LEVEL_SETTINGS);
        }

        private void OnBuyMoves()
        {
            _clickAvailable = true;
        }

        /// <summary>
        /// Closing the GAME_LOGO window is what reveals the skip button and connects it to
        /// TrySkipFinalization.
        /// </summary>
        private void OnWindowClose(WindowId windowId)
        {
            switch (windowId)
            {
                case WindowId.GAME_LOGO:
                {
                    Target.SkipButton.gameObject.SetActive(true);
                    Target.skipClick += OnSkipClick;
                }
                    break;
            }
        }

        private void SubscribeOnEvents()
        {
            Match2Events.OnFinishGame += OnFinishGame;
            Match2Events.OnEditCountMoves += UpdateMovesCount;

            Target.SettingsClickedSignal += OnSettingsClick;

            _match2Bridge.gameRestartEvent += OnRestart;
            _match2Bridge.onBuyMoves += OnBuyMoves;

            _exitManager.ESCAPE_PRESSED += OpenQuitWindow;

            _tbLocalizationManager.OnChange += UpdateLocales;

            _windowsManager.CLOSE += OnWindowClose;


            _gameStateFlowManager.OnStateChangedEvent += OnGameFlowStateChangedCallback;
        }

        private void UnsubscribeFromEvents()
        {
            Target.skipClick -= OnSkipClick;
            
            _tbLocalizationManager.OnChange -= UpdateLocales;
            _exitManager.ESCAPE_PRESSED -= OpenQuitWindow;

            _match2Bridge.onBuyMoves -= OnBuyMoves;
            _match2Bridge.gameRestartEvent -= OnRestart;

            Target.SettingsClickedSignal -= OnSettingsClick;

            Match2Events.OnUpdateLevelGoal -= UpdateGoals;
            Match2Events.OnEditCountMoves -= UpdateMovesCount;
            Match2Events.OnFinishGame -= OnFinishGame;

            _windowsManager.CLOSE -= OnWindowClose;

            _gameStateFlowManager.OnStateChangedEvent -= OnGameFlowStateChangedCallback;
        }
    }
}
