/*
 * Drives the HUD settings button. Between Mediate and UnMediate it listens to the view's click
 * signal and, unless the game state is busy, plays the tap sound and opens the settings window.
 */
namespace DorbeRo.UI.HUD
{
    using Base.UI;
    using Base.Managers;
    using Injection;
    using Managers;
    using Enums;

    public class SettingsPanelMediator : BaseHudMediator<SettingsPanelView>
    {
        #region Injections

        [Inject]
        protected IWindowsManager _windowsManager;

        [Inject]
        private ISoundManager _soundManager;

        [Inject]
        private IMainStateFlowManager _mainStateFlowManager;

        [Inject]
        private IGameManager _gameManager;

        #endregion


        #region Public Implementation

        public override void Mediate(object value)
        {
            base.Mediate(value);

            Target.ClickedSignal += OnSettingsPanelClick;
        }

        public override void UnMediate()
        {
            base.UnMediate();

            Target.ClickedSignal -= OnSettingsPanelClick;
        }

        /// <summary>
        /// Empty overrides, so showing or hiding this mediator runs none of the base logic.
        /// </summary>
        public override void Show()
        {

        }

        public override void Hide()
        {
        }

        #endregion


        #region Private Implementation

        private void OnSettingsPanelClick()
        {
            // Checked before the sound, so a click while busy makes no sound at all.
            if (_gameManager.StateIsBusy)
                return;

            _soundManager.Play(AudioNames.TapButtonSound);
            _windowsManager.Open(WindowId.SETTINGS);
        }

        #endregion
    }
}
