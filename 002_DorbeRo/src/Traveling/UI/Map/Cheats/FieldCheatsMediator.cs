using Base.Managers;
using Base.UI;
using DefaultNamespace;
using Injection;
using Match2;
using Match2.Managers;
using Tasks;
using Traveling.HillClimb;
using UI.Windows.TransferData.LastLevelResultTransferData;
using UnityEngine;
using DorbeRo.Managers;

namespace Traveling.UI.Map.Cheats
{
    /// <summary>
    /// HUD mediator for in-level cheats. Mediate attaches handlers to the view's activity, win,
    /// lose and skip events, and UnMediate detaches them. The activity button toggles _isActive,
    /// which blocks match input while the panel is open and plays the show or hide animation. Win
    /// calls WinLevel(true). Lose fails the level with LevelEndResult.Fail. Skip changes the move
    /// count through Match2Events. Show and Hide are empty overrides, so the panel is shown and
    /// hidden only through its animator.
    /// </summary>
    public class FieldCheatsMediator : BaseHudMediator<FieldCheatsView>
    {
        [Inject]
        private IManageableTaskScheduler _manageableTaskScheduler;

        [Inject]
        private ILastLevelResultManager _lastLevelResultManager;

        [Inject]
        private IWindowsManager _windowsManager;

        [Inject]
        private IMatch2Bridge _match2Bridge;

        [Inject]
        private IPlayerManager _playerManager;

        [Inject]
        private IHillClimbManager _hillClimbManager;

        [Inject]
        private IAnalyticManager _analyticManager;

        [Inject]
        private ILivesManager _livesManager;

        [Inject]
        private IInjector _injector;

        [Inject]
        private Match2Manager _match2Manager;
        /// <summary>
        /// Starts false, so the first activity click opens the panel and blocks input.
        /// </summary>
        private bool _isActive;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            Target.OnActivityButtonClicked += OnChangeActivity;
            Target.OnWinClickedEvent += OnWinCallback;
            Target.OnLoseClickedEvent += OnLoseCallback;
            Target.OnSkipClickedEvent += OnSkipCallback;
        }

        /// <summary>
        /// Left empty so the base HUD show does not run for this panel.
        /// </summary>
        public override void Show()
        {
        }

        public override void Hide()
        {
        }

        private static void OnSkipCallback()
        {
            // The call passes -CountMove + 1. With CountMove at 12 it passes -11, the amount that
            // takes 12 down to 1.
            Match2Events.AddMove(-Match2Events.CountMove + 1);
        }

        private void OnWinCallback()
        {
            _match2Manager.WinLevel(true);
        }

        private void OnLoseCallback()
        {
            // Fails the level as a cheat, without the no-possible-moves message.
            _match2Manager.LoseLevel(LevelEndResult.Fail, isNoPossibleMoves: false, true);
        }

        public override void UnMediate()
        {
            base.UnMediate();
            Target.OnActivityButtonClicked -= OnChangeActivity;
            Target.OnWinClickedEvent -= OnWinCallback;
            Target.OnLoseClickedEvent -= OnLoseCallback;
            Target.OnSkipClickedEvent -= OnSkipCallback;
        }

        private void OnChangeActivity()
        {
            _isActive = !_isActive;
            // Input to the match is blocked exactly while the cheat panel is open, and released
            // when it closes.
            _match2Bridge.IsInputBlock = _isActive;
            if (_isActive)
            {
                Target.ShowCheatPanel();
            }
            else
            {
                Target.HideCheatPanel();
            }
        }
    }
}
