/*
 * Mediator for the game logo window. The window closes itself as soon as its show animation ends.
 * If the player is allowed to skip, a close-button click can end it earlier. Mediate records the
 * start time and routes the close button to SkipWindow. When skipping is allowed, it also
 * schedules a "DoubleTapSkip" hint at the bottom after 0.7 seconds. SkipWindow ignores clicks in
 * the first 0.75 seconds. After that, it hides the hint, marks the match manager and match
 * analytics as skipped, and closes. A close through ShowEnd sets neither skip flag.
 */
using Base.Managers;
using Base.UI;
using DefaultNamespace;
using Injection;
using Match2.Managers;
using Tasks;
using UnityEngine;
using DorbeRo.Hint;
using DorbeRo.Managers;
using DorbeRo.UI.Tutorial;
using DorbeRo.UI.Windows;
using BaseWindowView = DorbeRo.UI.Windows.BaseWindowView;

namespace DorbeRo.Traveling.Windows
{
    public class GameLogoWindowMediator : BaseWindowMediator<BaseWindowView, WindowData>
    {
        [Inject]
        private Match2Manager _match2Manager;
        [Inject]
        private IHintManager _hintManager;
        [Inject]
        private IPlayerManager _playerManager;
        [Inject]
        private IMatch2AnalyticsManager _match2AnalyticsManager;
        [Inject]
        private IManageableTaskScheduler _manageableTaskScheduler;
        
        private float _startTime;
        /// <summary>
        /// Minimum seconds between Mediate and an accepted skip. A click 0.5 s after Mediate is
        /// ignored; one at 0.8 s goes through.
        /// </summary>
        private float _delay = 0.75f;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            Target.CLOSE_BUTTON_CLICK += SkipWindow;
            // CloseByIconClick is detached so that, if it was attached, a close click runs only
            // SkipWindow.
            Target.CLOSE_BUTTON_CLICK -= CloseByIconClick;

            _startTime = Time.time;
            if (_playerManager.CanSkipFinalization)
            {
                _manageableTaskScheduler.Execute(() =>
                    _hintManager.Notify(new HintData
                    {
                        type = HintType.MessageField,
                        messageKey = "DoubleTapSkip",
                        showTime = 0f,
                        position = PopupPosition.Bottom,
                    }), 0.7f);
            }
        }

        private void SkipWindow()
        {
            if (!_playerManager.CanSkipFinalization || 
                Time.time - _startTime < _delay)
            {
                return;
            }
            _hintManager.HideNotification();

            _match2Manager.NeedToSkip = true;
            _match2AnalyticsManager.IsAnimationSkipped = true;
            // The handler is detached before closing, so further clicks during the close cannot
            // set the flags or call Close again.
            Target.CLOSE_BUTTON_CLICK -= SkipWindow;
            Close(false);
        }

        public override void ShowEnd()
        {
            base.ShowEnd();
            
            Close(false);
        }
    }
}
