/*
 * Drives the HUD play button: it shows the player's current level number and, on click, selects
 * that level and opens the level-start window. The level comes from map progress, preferring the
 * highest opened point and falling back to the highest passed one. The label is refreshed on
 * Mediate and on every level-up event, and both subscriptions are removed in UnMediate.
 */
namespace DorbeRo.UI.HUD
{
    using Base.UI;
    using Base.Managers;
    using Managers;
    using Enums;
    using global::Traveling.Managers.Map;

    public class PlayPanelMediator : BaseHudMediator<PlayPanelView>
    {
        #region Injections

        [Injection.Inject]
        private IWindowsManager _windowsManager;

        [Injection.Inject]
        private IMatch2Bridge _match2Bridge;

        [Injection.Inject]
        private IGameManager _gameManager;

        [Injection.Inject]
        private IMapAnimationManager _mapAnimationManager;

        [Injection.Inject]
        private IPlayerManager _playerManager;

        [Injection.Inject]
        private ISoundManager _soundManager;

        [Injection.Inject]
        private IMainStateFlowManager _mainStateFlowManager;

        [Injection.Inject]
        private IMapProgressManager _mapProgressManager;

        #endregion


        #region Public Implementation

        public override void Mediate(object value)
        {
            base.Mediate(value);

            Target.ClickedSignal += OnPlayPanelClick;

            _playerManager.OnLevelUpEvent += UpdateView;

            UpdateView();
        }

        public override void UnMediate()
        {
            base.UnMediate();

            Target.ClickedSignal -= OnPlayPanelClick;

            _playerManager.OnLevelUpEvent -= UpdateView;
        }

        #endregion


        #region Private Implementation

        /// <summary>
        /// Example: with no opened or passed point the index is 0 and the label reads "1"; an index
        /// of 4 shows 4 plus CURRENT_LEVEL_TO_VISIBLE_LEVEL.
        /// </summary>
        private void UpdateView()
        {
            var maxOpenedPoint = _mapProgressManager.MaxOpenedPoint;
            if (maxOpenedPoint == null)
            {
                maxOpenedPoint = _mapProgressManager.MaxPassedPoint;
            }

            // A missing point counts as index 0.
            var levelIndex = maxOpenedPoint?.LevelIndex ?? 0;
            Target.SetLevelText(levelIndex > 0 ? (levelIndex + Constants.CommonConstants.CURRENT_LEVEL_TO_VISIBLE_LEVEL).ToString() : "1");
        }

        /// <summary>
        /// The busy check comes first, so a click during a busy state neither plays the tap sound
        /// nor opens a window.
        /// </summary>
        private void OnPlayPanelClick()
        {
            if (_gameManager.StateIsBusy)
                return;

            _soundManager.Play(AudioNames.TapButtonSound);

            var maxOpenedPoint = _mapProgressManager.MaxOpenedPoint;
            if (maxOpenedPoint == null)
            {
                maxOpenedPoint = _mapProgressManager.MaxPassedPoint;
            }

            var levelIndex = maxOpenedPoint?.LevelIndex ?? 0;
            // The bridge receives the raw index, not the offset number shown on the label.
            _match2Bridge.Match2SelectedIndex = levelIndex;
            _windowsManager.Open(WindowId.LEVEL_START);
        }

        #endregion
    }
}
