/*
 * Root main HUD mediator. It shows the notch element when the device has a notch, and opens the
 * quit window on escape unless the game is busy. Its four side panels are mediated only once the
 * initial flow is complete or on its last level.
 */
using Base.Managers;
using Injection;
using DorbeRo.Managers;

namespace DorbeRo.UI.HUD
{
    public sealed class MainHUDMediator : BaseHUDContainerMediator<MainHUDView>
    {
        [Inject]
        private ExitManager _exitManager;
        [Inject]
        private IGameManager _gameManager;
        [Inject]
        private IWindowsManager _windowsManager;

        [Inject]
        private IInitialFlowManager _initialFlowManager;

        public override void Mediate(object value)
        {
            base.Mediate(value);

            // The notch element follows the game manager's HasNotch flag, which is read once when
            // mediation starts.
            Target.IphoneX.gameObject.SetActive(_gameManager.HasNotch);
            _exitManager.ESCAPE_PRESSED += Escape;
        }

        public override void UnMediate()
        {
            base.UnMediate();

            _exitManager.ESCAPE_PRESSED -= Escape;
        }

        protected override void MediateSubElements()
        {
            // Before the initial flow finishes, and except on its final level, no side panels are
            // bound at all.
            if (!_initialFlowManager.IsCompletedInitialFlowLevels &&
              !_initialFlowManager.IsLastLevelOfInitialFlow) return;

            BindViewToMediator<MainHUDLeftPanelView, MainHUDLeftPanelMediator>();
            BindViewToMediator<MainHUDRightPanelView, MainHUDRightPanelMediator>();
            BindViewToMediator<MainHUDTopPanelView, MainHUDTopPanelMediator>();
            BindViewToMediator<MainHUDBottomPanelView, MainHUDBottomPanelMediator>();
        }

        /// <summary>
        /// Escape is ignored while the game state is busy; otherwise the quit window opens with no
        /// data.
        /// </summary>
        private void Escape()
        {
            if (_gameManager.StateIsBusy)
                return;
            
            _windowsManager.Open(WindowId.QUIT, null);
        }
    }
}
