/*
 * Debug sub-panel for the wheel of fortune. While shown, it handles the view's two buttons and
 * refreshes the view's text once per second; Hide detaches the same handlers that Show attached.
 * "Get spin" adds one Spin item straight to the inventory. "Buy paid spin" takes the first
 * purchasing pack that the wheel manager accepts and runs a real purchase tagged with the debug
 * panel location. The purchase answer is only logged on failure. Each one-second tick writes the
 * wheel manager's ToString into the view's message.
 */
using Base.UI;
using CustomDebugLogger;
using Managers;
using System.Linq;
using Traveling.Managers.Purchasing;
using Traveling.Managers.Purchasing.Common;
using Traveling.UI;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Managers.Purchasing;

namespace DorbeRo.Traveling.WheelOfFortune
{
    public class WheelOfFortuneDebugMediator : DebugSubPanelMediator<WheelOfFortuneDebugView>
    {
        [Injection.Inject]
        private IWheelOfFortuneManager _wheelOfFortuneManager;

        [Injection.Inject]
        private PurchasingManager _purchasingManager;

        [Injection.Inject]
        private IInventoryManager _inventoryManager;

        [Injection.Inject]
        private ITimer _timer;

        public override void Show()
        {
            base.Show();
            Target.OnGetSpinClickedEvent += OnClickGetSpin;
            Target.OnBuyPaidSpinClickedEvent += OnClickBuyPaidSpin;
            _timer.ONE_SECOND_TICK += OnSecondTick;
        }

        public override void Hide()
        {
            base.Hide();
            Target.OnGetSpinClickedEvent -= OnClickGetSpin;
            Target.OnBuyPaidSpinClickedEvent -= OnClickBuyPaidSpin;
            _timer.ONE_SECOND_TICK -= OnSecondTick;
        }

        private void OnClickGetSpin()
        {
            _inventoryManager.Add(GeneralItemId.Spin, 1);
        }

        private void OnClickBuyPaidSpin()
        {
            // The first pack whose store ids the wheel manager reports as available is chosen. If
            // none match, FirstOrDefault yields null, and that null is passed to BuyProduct
            // unchanged.
            var product = _purchasingManager.Packs.FirstOrDefault(pack => 
                _wheelOfFortuneManager.IsProductAvailable(pack.GPlayId, pack.AppStoreId));
            _purchasingManager.BuyProduct(product, Locations.DebugPanel, OnPurchaseAnswer);
        }

        /// <summary>
        /// Static because it uses no instance state. A success answer does nothing here.
        /// </summary>
        private static void OnPurchaseAnswer(bool isSuccess)
        {
            if (isSuccess == false)
            {
                DebugLogger.LogError("Purchasing failed!");
            }
        }

        /// <summary>
        /// The view text refreshes only on the one-second tick, so a change in the manager can take
        /// up to a second to appear.
        /// </summary>
        private void OnSecondTick()
        {
            Target.Message = _wheelOfFortuneManager.ToString();
        }
    }
}
