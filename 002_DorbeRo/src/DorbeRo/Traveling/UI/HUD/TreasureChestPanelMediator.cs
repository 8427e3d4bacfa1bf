/*
 * Drives the treasure chest HUD icon. While the icon is shown, each timer tick syncs the icon's
 * chest type. It then either writes the time left or, after expiry, hides the timer and asks the
 * manager for new activity a single time. A click logs the remaining minutes to analytics and
 * opens the chest window for the active chest id.
 */
using Base.Managers;
using Managers;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Traveling.TreasureChest;
using DorbeRo.UI.Windows;
using DorbeRo.Utils;
using DorbeRo.Utils.Time;

namespace DorbeRo.Traveling.UI.HUD
{
    public sealed class TreasureChestPanelMediator : BaseIconPanelMediator
    {
        [Injection.Inject] private ISpriteManager _spriteManager;
        [Injection.Inject] private ITreasureChestManager _treasureChestManager;
        [Injection.Inject] private IWindowsManager _windowsManager;
        [Injection.Inject] private IAnalyticManager _analyticManager;
        [Injection.Inject] private ITimer _timer;

        private bool _isActivityRequested;

        protected override string ResourceId
        {
            get
            {
                return "ICONINNER - TREASURECHEST";
            }
        }

        protected override System.Type InnerViewType
        {
            get { return typeof(TreasureChestIconInnerView); }
        }

        public override void Show()
        {
            base.Show();

            Target.TimerPanelEnabled = true;
            _timer.ONE_SECOND_TICK += OnTimerUpdate;
            // Only this line clears the latch. Each Show therefore allows one activity request
            // after expiry, and later expiries within the same Show request nothing.
            _isActivityRequested = false;
        }

        public override void Hide()
        {
            base.Hide();

            _timer.ONE_SECOND_TICK -= OnTimerUpdate;
        }

        protected override void OnClickReact()
        {
            // Minutes are the remaining difference divided by 60 and cast to int. For example 600
            // gives 10, 119 gives 1, and an expired -30 gives 0.
            _analyticManager.IconTap(Locations.TreasureChest.ToString(),
                (int)((_treasureChestManager.ExpireTimeStamp - TimeHelper.UtcNow().ConvertToTimestamp()) / 60));
            _windowsManager.Open(WindowId.TREASURE_CHEST,
                new TreasureChestWindowData(_treasureChestManager.ActiveChestId));
        }

        private void OnTimerUpdate()
        {

			Target.GetContentView<TreasureChestIconInnerView>().ChestType = _treasureChestManager.ActiveChestType;
            var tm = _treasureChestManager.ExpireTimeStamp - TimeHelper.UtcNow().ConvertToTimestamp();
            // A remaining time of zero counts as expired.
            if (tm > 0)
            {
                Target.TimerPanelEnabled = true;
                Target.TimerText = TimeHelper.FormatTimer(tm);
            }
            else if (!_isActivityRequested)
            {
                Target.TimerPanelEnabled = false;
                _isActivityRequested = true;
                _treasureChestManager.RequestActivity();
            }
        }
    }
}
