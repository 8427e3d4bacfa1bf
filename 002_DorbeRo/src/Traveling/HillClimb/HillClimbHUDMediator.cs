/*
 * Runs the hill-climb screen HUD. It loads the lives, settings and coins panels, plus the play
 * panel when the reward is not yet received, as prefabs. Each loaded panel is attached to its view
 * slot, its child mediator is stored and shown. It also keeps the back button's label and event
 * countdown current. Back, or escape when the game is not busy, shows a loading task and then
 * switches the game state to Main. UnMediate unsubscribes, hides and unmediates every child panel
 * that was created, and only then runs base.UnMediate.
 */
using System;
using Base.Managers;
using Base.UI;
using Managers;
using MVC.Unity;
using Traveling.Enumerators;
using DorbeRo.Managers;
using DorbeRo.UI.HUD;
using DorbeRo.UI.HUD.Lives;
using DorbeRo.Utils.Time;
using Injection;

namespace Traveling.HillClimb
{
    public class HillClimbHUDMediator : BaseHudMediator<HillClimbHUDView>
    {
        [Inject]
        private IManageableTaskScheduler _manageableTaskScheduler;
        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager;
        [Inject]
        private ITBLocalizationManager _tbLocalizationManager;
        [Inject]
        private IHillClimbLivesManager _hillClimbLivesManager;
        [Inject]
        private IHillClimbManager _hillClimbManager;
        [Inject]
        private IGameStateManager _gameStateManager;
        [Inject]
        private IGameManager _gameManager;
        [Inject]
        private IWindowsManager _windowsManager;
        [Inject]
        private ISoundManager _soundManager;
        [Inject]
        private ExitManager _exitManager;
        [Inject]
        private IInjector _injector;

        /// <summary>
        /// Each child mediator field stays null until its prefab load reaches InitView, so
        /// UnMediate checks each one before tearing it down.
        /// </summary>
        private HillClimbLivesPanelMediator _livesPanelMediator;
        private HillClimbPlayPanelMediator _playPanelMediator;
        private SettingsPanelMediator _settingsPanelMediator;
        private CoinsPanelMediator _coinsPanelMediator;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            // The IphoneX object is shown only on devices with a notch.
            Target.IphoneX.gameObject.SetActive(_gameManager.HasNotch);

            // The play button is created only while the hill-climb reward has not been received.
            // Otherwise _playPanelMediator stays null.
            if (!_hillClimbManager.IsRewardReceived)
            {
                _loadPrefabHelpManager.LoadPrefab("BUTTON - PLAY",
                    InitView<HillClimbPlayPanelMediator, PlayPanelView>);
            }

            _loadPrefabHelpManager.LoadPrefab("HILLCLIMBLIVES - PANEL", InitView<HillClimbLivesPanelMediator, HillClimbLivesPanelView>);
            _loadPrefabHelpManager.LoadPrefab("BUTTON - SETTINGS", InitView<SettingsPanelMediator, SettingsPanelView>);
            _loadPrefabHelpManager.LoadPrefab("COINS - PANEL", InitView<CoinsPanelMediator, CoinsPanelView>);
            Target.InfoButtonClicked += OpenInfoWindow;
            Target.BackButtonClicked += OnBackButtonClick;
            _tbLocalizationManager.OnChange += UpdateText;
            _hillClimbLivesManager.OnTimerChange += UpdateTime;
            _exitManager.ESCAPE_PRESSED += OnEscape;

            // Both texts are rendered at once, and from then on they change only through the
            // localization and lives-timer events.
            UpdateText();
            UpdateTime();
        }

        public override void UnMediate()
        {
            Target.InfoButtonClicked -= OpenInfoWindow;
            Target.BackButtonClicked -= OnBackButtonClick;
            _tbLocalizationManager.OnChange -= UpdateText;
            _hillClimbLivesManager.OnTimerChange -= UpdateTime;
            _exitManager.ESCAPE_PRESSED -= OnEscape;

            // A panel whose prefab had not finished loading is skipped, because its field is still
            // null.
            if (_livesPanelMediator != null)
            {
                _livesPanelMediator.Hide();
                _livesPanelMediator.UnMediate();
            }

            if (_playPanelMediator != null)
            {
                _playPanelMediator.Hide();
                _playPanelMediator.UnMediate();
            }

            if (_settingsPanelMediator != null)
            {
                _settingsPanelMediator.Hide();
                _settingsPanelMediator.UnMediate();
            }

            if (_coinsPanelMediator != null)
            {
                _coinsPanelMediator.Hide();
                _coinsPanelMediator.UnMediate();
            }

            base.UnMediate();
        }

        /// <summary>
        /// Generic callback for every panel prefab. The helper builds the mediator and parents the
        /// loaded object through Target.AddPanel, which picks the slot by view type. The mediator
        /// is then stored in its field and shown.
        /// </summary>
        private void InitView<TMediator, TView>(PrefabResult result)
            where TMediator : BaseHudMediator<TView>
            where TView : UnityEngine.MonoBehaviour
        {
            var mediator = _loadPrefabHelpManager.InitView<TMediator, TView>(result,
                (loadedGO) => { Target.AddPanel<TView>(loadedGO); });

            var mediatorHandler = new System.Collections.Generic.Dictionary<Type, Action>
            {
                {
                    typeof(HillClimbLivesPanelMediator), () => { _livesPanelMediator = mediator as HillClimbLivesPanelMediator; }
                },
                {
                    typeof(HillClimbPlayPanelMediator), () => { _playPanelMediator = mediator as HillClimbPlayPanelMediator; }
                },
                {
                    typeof(SettingsPanelMediator), () => { _settingsPanelMediator = mediator as SettingsPanelMediator; }
                },
                {
                    typeof(CoinsPanelMediator), () => { _coinsPanelMediator = mediator as CoinsPanelMediator; }
                },
            };

            // Selects the field by mediator type. A TMediator not listed in the dictionary throws
            // KeyNotFoundException here, before Show is called.
            mediatorHandler[typeof(TMediator)]();

            mediator.Show();
        }

        private void UpdateText()
        {
            Target.BackText = _tbLocalizationManager.Localize("GoBack");
        }

        private void UpdateTime()
        {
            // Shows the time left until EventEndTime, measured against the current UTC time. It is
            // recalculated only when the lives timer ticks.
            Target.TimerText = TimeFormatter.ToTimeString(
                DateOptions.ToDateTime(_hillClimbManager.EventEndTime).Subtract(DateTime.UtcNow));
        }

        public override void Show()
        {
            base.Show();
            Target.Show();
        }

        public override void Hide()
        {
            base.Hide();
            Target.Hide();
        }

        private void OpenInfoWindow()
        {
            _soundManager.Play(DorbeRo.Enums.AudioNames.TapButtonSound);
            _windowsManager.Open(WindowId.HILL_CLIMB_RULES);
        }

        private void OnBackButtonClick()
        {
            _soundManager.Play(DorbeRo.Enums.AudioNames.TapButtonSound);
            LoadMainState();
        }

        private void OnEscape()
        {
            // Escape is ignored while the game state is busy. The back button has no such check.
            if (!_gameManager.StateIsBusy)
            {
                LoadMainState();
            }
        }

        private void LoadMainState()
        {
            // The state switch waits for the loading screen task to complete instead of happening
            // directly.
            var task = new ShowLoadingAsyncTask(_injector);
            task.Complete += OnShowLoadingComplete;
            _manageableTaskScheduler.ExecuteImmediately(task);
        }

        private void OnShowLoadingComplete(global::Tasks.ITask loadingTask)
        {
            // Unsubscribes before changing state, so a completed task does not keep a reference to
            // this mediator.
            loadingTask.Complete -= OnShowLoadingComplete;
            _gameStateManager.Current = DorbeRo.Managers.GameState.Main;
        }
    }
}
