using Managers;
using DorbeRo.Managers;

namespace Traveling.UI
{
    /// <summary>
    /// Debug sub-panel for the promo pack manager. While shown, it routes three view buttons to
    /// manager calls and refreshes the manager's ToString text every second. Hide detaches the same
    /// handlers.
    /// </summary>
    public class PromoPackDebugMediator : DebugSubPanelMediator<PromoPackDebugView>
    {
        [Injection.Inject]
        private IPromoPackManager _promoPackManager;

        [Injection.Inject]
        private ITimer _timer;

        public override void Show()
        {
            base.Show();
            Target.OnBuyPromoClickedEvent += OnClickBuyPromo;
            Target.OnBuyClickedEvent += OnClickBuy;
            Target.OnTimeLeftClickedEvent += OnClickTimeLeft;

            _timer.ONE_SECOND_TICK += OnSecondTick;
        }

        public override void Hide()
        {
            base.Hide();
            Target.OnBuyPromoClickedEvent -= OnClickBuyPromo;
            Target.OnBuyClickedEvent -= OnClickBuy;
            Target.OnTimeLeftClickedEvent -= OnClickTimeLeft;

            _timer.ONE_SECOND_TICK -= OnSecondTick;
        }

        public void OnClickBuyPromo()
        {
            // Buys the manager's current Pack, with no completion callback.
            _promoPackManager.BuyPromo(_promoPackManager.Pack, null);
        }

        public void OnClickBuy()
        {
            _promoPackManager.BuySimplePackOrBundle();
        }

        /// <summary>
        /// Hands off to the manager's TestTimeLeft.
        /// </summary>
        public void OnClickTimeLeft()
        {
            _promoPackManager.TestTimeLeft();
        }

        private void OnSecondTick()
        {
            Target.Text = _promoPackManager.ToString();
        }
    }
}
