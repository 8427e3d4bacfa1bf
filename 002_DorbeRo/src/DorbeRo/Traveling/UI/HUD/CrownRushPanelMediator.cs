/*
 * HUD icon for the crown rush activity that shows a countdown to the manager's expiry timestamp.
 * While the icon is shown, a one-second timer tick refreshes the countdown. When the time runs
 * out, it hides the timer panel and asks the manager for activity once. A tap, after the base
 * class's busy check, logs an analytics event and opens the crown rush window.
 */
using Base.Managers;
using Injection;
using MVC.Unity;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Utils;
using DorbeRo.Utils.Time;
using Locations = DorbeRo.Managers.Locations;

namespace DorbeRo.Traveling.UI.HUD
{
    public sealed class CrownRushPanelMediator : BaseIconPanelMediator
    {
        [Inject] private Base.Managers.IWindowsManager _windowsManager;
        [Inject] private ICrownRushManager _crownRushManager;
        [Inject] private IAnalyticManager _analyticManager;
        [Inject] private global::Managers.ITimer _timer;
        /// <summary>
        /// Makes sure RequestActivity fires only once per expiry. It is reset only in Show.
        /// </summary>
        private bool _isActivityRequested;

        protected override string ResourceId => "ICONINNER - CROWNRUSH";

        public override void Show()
        {
            base.Show();
            Target.TimerPanelEnabled = true;
            _timer.ONE_SECOND_TICK += OnTick;
            _isActivityRequested = false;
        }

        public override void Hide()
        {
            base.Hide();
            _timer.ONE_SECOND_TICK -= OnTick;
        }

        protected override void OnClickReact()
        {
            // The remaining time is divided by 60L with integer truncation, so a difference of 150
            // reports 2 and a negative difference gives a negative value.
            _analyticManager.IconTap(
                Locations.CrownRush.ToString(),
                (int) ((_crownRushManager.ExpireTimeStamp - DateOptions.ConvertToTimestamp(TimeHelper.UtcNow())) / 60L)
            );

            _windowsManager.Open(WindowId.CROWN_RUSH);
        }

        private void OnTick()
        {
            var timerData = _crownRushManager.ExpireTimeStamp - DateOptions.ConvertToTimestamp(TimeHelper.UtcNow());

            if (timerData > 0)
            {
                // The panel is enabled before the text, because TimerText ignores writes while the
                // panel is inactive.
                Target.TimerPanelEnabled = true;
                Target.TimerText = TimeHelper.FormatTimer(timerData);
            }
            else
            {
                // Once expired, later ticks return here until Show runs again, even if the
                // manager's timestamp moves forward.
                if (_isActivityRequested)
                {
                    return;
                }

                Target.TimerPanelEnabled = false;
                _isActivityRequested = true;
                _crownRushManager.RequestActivity();
            }
        }
    }
}
