/*
 * Keeps the lives HUD in sync with the lives manager. It refreshes on lives or locale changes and
 * on timer ticks while a countdown runs. A click opens the clans window unless the game state is
 * busy. Mediate subscribes and draws once; UnMediate removes the same four subscriptions.
 */
using Base.Managers;
using Base.UI;
using Injection;
using Managers;
using DorbeRo.Constants;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;
using DorbeRo.Utils.Time;

namespace DorbeRo.UI.HUD
{
    public class LifePanelMediator : BaseHudMediator<LifePanelView>
    {
        [Inject]
        private ITimer _timer;
        [Inject]
        private ILivesManager _livesManager;
        [Inject]
        private ITBLocalizationManager _localizationManager;
        [Inject]
        private IWindowsManager _windowsManager;
        [Inject]
        private ISoundManager _soundManager;
        [Inject]
        private IMainStateFlowManager _mainStateFlowManager;
        [Inject]
        private IGameManager _gameManager;

        public override void Mediate(object value)
        {
            base.Mediate(value);

            Target.ClickedSignal += OnLifePanelClick;

            _localizationManager.OnChange += UpdateView;

            _livesManager.OnChange += UpdateView;
            _timer.ONE_SECOND_TICK += OnSecondTick;

            // Draws the panel straight away instead of waiting for the first change event or tick.
            UpdateView();
        }

        public override void UnMediate()
        {
            base.UnMediate();

            Target.ClickedSignal -= OnLifePanelClick;

            _localizationManager.OnChange -= UpdateView;

            _livesManager.OnChange -= UpdateView;
            _timer.ONE_SECOND_TICK -= OnSecondTick;
        }

        /// <summary>
        /// Ticks redraw only while a countdown is visible: either unlimited lives are running out,
        /// or a life is regenerating. With limited lives and a full count, the text is fixed and
        /// changes arrive through OnChange.
        /// </summary>
        private void OnSecondTick()
        {
            if (_livesManager.IsUnlimitedLives)
            {
                UpdateView();
            }
            else
            {
                if (!_livesManager.IsFullLives)
                {
                    UpdateView();
                }
            }
        }

        private void OnLifePanelClick()
        {
            // Clicks are dropped without sound or window while the game manager reports a busy
            // state.
            if (_gameManager.StateIsBusy)
                return;

            _soundManager.Play(AudioNames.TapButtonSound, 1f, false);

            // The clans window is opened with window data built from true.
            ClanSystemWindowData windowData = new ClanSystemWindowData(true);

            _windowsManager.Open(WindowId.CLANS, windowData);
        }

        /// <summary>
        /// Unlimited mode shows the unlimited icon and its remaining time, and leaves the lives
        /// count text unchanged. Otherwise it shows the normal icon and the count. The timer shows
        /// a localized full-lives text when full, or the time until the next life.
        /// </summary>
        private void UpdateView()
        {
            if (_livesManager.IsUnlimitedLives)
            {
                Target.SetUnlimIconActive(true);
                Target.SetTimerText(TimeFormatter.ToTimeString(_livesManager.GetUnlimLivesTimeLeft()));
            }
            else
            {
                string timer = _livesManager.IsFullLives ?
                _localizationManager.Localize("NoMoreLivesPopUpFullText", DorbeRo.Managers.LocalesCategory.Default)
                    : TimeFormatter.ToTimeString(_livesManager.GetReceiveNewLifeTimeLeft());


                Target.SetUnlimIconActive(false);

                Target.SetTimerText(timer);
                Target.SetLifesCountText(_livesManager.LivesCount.ToString());
            }
        }
    }
}
