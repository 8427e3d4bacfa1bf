/*
 * Drives the HUD icon for the current promo pack. While the icon is shown, it rewrites a countdown
 * on every timer tick. Whenever the manager raises a color change, it retints the icon and toggles
 * the timer panel from the pack. Show and Hide attach and detach both handlers, so they have to be
 * called in pairs; a second Show without a Hide would add each handler again. A click opens the
 * starter or promo window when the network is up and purchasing is initialized. Otherwise it hands
 * a retry callback to the no-internet window.
 */
using Base.Managers;
using Injection;
using Managers;
using Traveling.Managers.Purchasing.Common;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Managers.Purchasing;
using DorbeRo.Traveling.Services;
using DorbeRo.UI.WindowsBase;
using DorbeRo.UI.Windows;
using DorbeRo.Utils;
using DorbeRo.Utils.Time;

namespace DorbeRo.Traveling.UI.HUD
{
    public sealed class PromoPackPanelMediator : BaseIconPanelMediator
    {
        [Inject] private IWindowsManager _windowsManager;
        [Inject] private IConfirmationWindowService _confirmationWindowService;
        [Inject] private INetworkManager _networkManager;
        [Inject] private PurchasingManager _purchasingManager;
        [Inject] private IPromoPackManager _promoPackManager;
        [Inject] private ITimer _timer;

        protected override string ResourceId
        {
            get { return "ICONINNER - PROMOPACK"; }
        }

        protected override System.Type InnerViewType
        {
            get { return typeof (PromoPackIconInnerView); }
        }

        public override void Show()
        {
            base.Show();

            _timer.ONE_SECOND_TICK += OnSecondTickCallback;
            _promoPackManager.OnIconColorChangeEvent += OnIconColorChangeEvent;

            var pack = _promoPackManager.Pack;
            // Both handlers are already attached at this point, so a null pack still receives
            // ticks and color events. Only the initial panel and color setup is skipped.
            if (pack == null)
                return;
            // A starter pack shows the countdown panel and any other pack hides it.
            // OnIconColorChangeEvent applies the same rule again.
            Target.TimerPanelEnabled = pack.IsStarterPack;
            Target.GetContentView<PromoPackIconInnerView>().SpriteColor = pack.Color;
        }

        public override void Hide()
        {
            base.Hide();

            _timer.ONE_SECOND_TICK -= OnSecondTickCallback;
            _promoPackManager.OnIconColorChangeEvent -= OnIconColorChangeEvent;
        }

        void OnSecondTickCallback()
        {
            // Remaining time is the expiry timestamp minus the current UTC time converted to the
            // same timestamp form. It is passed to FormatTimer without clamping, so after expiry
            // the value goes below zero.
            Target.TimerText = TimeHelper.FormatTimer(_promoPackManager.ExpireTimeStamp - TimeHelper.UtcNow().ConvertToTimestamp());
        }

        protected override void OnClickReact()
        {
            if (_networkManager.IsInternetAvailable && _purchasingManager.IsInit)
            {
                TryOpenPromoWindow();
            }
            else
            {
                _confirmationWindowService.OpenNoInternetConnectionWindow(TryOpenPromoWindow);
            }
        }

        /// <summary>
        /// This repeats the two checks because it also runs as the no-internet window's retry
        /// callback. If the conditions still fail, nothing opens.
        /// </summary>
        private void TryOpenPromoWindow()
        {
            if (_networkManager.IsInternetAvailable && _purchasingManager.IsInit)
            {
                var promoPack = _promoPackManager.Pack;
                _windowsManager.Open(promoPack.IsStarterPack ? WindowId.STARTER_PACK : WindowId.PROMO_PACK);
            }
        }

        private void OnIconColorChangeEvent()
        {
            var pack = _promoPackManager.Pack;
            var inner = Target.GetContentView<PromoPackIconInnerView>();
            if (inner != null)
            {
                inner.SpriteColor = pack.Color;
            }

            Target.TimerPanelEnabled = pack.IsStarterPack;
        }
    }
}
