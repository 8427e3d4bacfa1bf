/*
 * Drives the HUD team button. Between Mediate and UnMediate it listens to the view's click signal
 * and, when the game state is not busy, plays the tap sound and opens the CLANS window.
 */
namespace DorbeRo.UI.HUD
{
    using Base.UI;
    using Base.Managers;
    using Tasks;
    using global::Managers;
    using Enums;
    using MVC.Unity;
    using Utils;
    using Managers;
    using DorbeRo.Analytic;

    public class TeamPanelMediator : BaseHudMediator<TeamPanelView>
    {
        #region Injections

        [Injection.Inject]
        private IWindowsManager _windowsManager;

        [Injection.Inject]
        private ITaskScheduler _taskScheduler;

        [Injection.Inject]
        private ICamerasManager _camerasManager;

        [Injection.Inject]
        private IPrefabManager _prefabManager;

        [Injection.Inject]
        private ISpriteManager _spriteManager;

        [Injection.Inject]
        private IAnimationSettingsManager _animationSettingsManager;

        [Injection.Inject]
        private ISoundManager _soundManager;

        [Injection.Inject]
        private ITimer _timer;

        [Injection.Inject]
        private IGameManager _gameManager;
        #endregion
        #region Fields

        private bool _trigger = false;

        #endregion


        #region Public Implementation

        public override void Mediate(object value)
        {
            base.Mediate(value);

            // Removed again in UnMediate, so an unmediated mediator no longer reacts to clicks.
            Target.ClickedSignal += OnTeamPanelClick;
        }

        public override void UnMediate()
        {
            base.UnMediate();

            Target.ClickedSignal -= OnTeamPanelClick;
        }

        #endregion


        #region Private Implementation

        private void OnTeamPanelClick()
        {
            // The busy check comes before the sound, so a click during a busy state has no effect
            // at all.
            if (_gameManager.StateIsBusy)
                return;

            _soundManager.Play(AudioNames.TapButtonSound);

            _windowsManager.Open(WindowId.CLANS);
        }

        #endregion
    }
}
