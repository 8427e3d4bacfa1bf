using System.Linq;
using Base.Managers;
using Base.UI;
using DorbeRo.Managers;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Tests.Flow
{
    /// <summary>The bank of a returning player's game, its products the BankProductConfig's (two coin packs, 1 000 and 5 000 coins).</summary>
    public class BankTests
    {
        private BaseStartBehaviour _start;
        private IInventoryManager Inventory => _start.Context.Get<IInventoryManager>();
        private IWindowsManager Windows => _start.Context.Get<IWindowsManager>();

        /// <summary>The bank as a player opens it: a click on the coins panel of the map's HUD.</summary>
        [SetUp]
        public void OpenTheBank()
        {
            _start = Tests.Windows.HudTests.OnTheMap();
            Tests.Windows.WindowsTests.Click(Tests.Windows.WindowsTests.Find(_start.GetComponentInChildren<DorbeRo.UI.HUD.CoinsPanelView>().gameObject, "button"));
            FrameLoop.Run(120);
        }

        [TearDown]
        public void Stop()
        {
            GameStarts.Stop(_start);
            // The saves its quit left, which a later start would load, go with the test.
            System.IO.Directory.Delete(DorbeRo.Constants.CommonConstants.ModelsStoreFolder, true);
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// Packs come in the config's order: index 0 is the 1 000 coins pack, index 1 the 5 000
        /// one.
        /// </summary>
        private GameObject[] Packs => _start.GetComponentsInChildren<DorbeRo.UI.Windows.BankProductPackView>().Select(p => p.gameObject).ToArray();

        /// <summary>Clicks the 5 000 coins pack's buy button (within the frame: the store answers the frame after).</summary>
        private void BuyThePack() => UnityEngine.EventSystems.ExecuteEvents.ExecuteHierarchy(Packs[1].transform.Find("button").gameObject,
            new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);

        [Test]
        public void TheBankListsItsProducts()
        {
            Assert.AreEqual(WindowId.BANK, Windows.CurrentPopupId);
            // The titles group thousands with a thin space (U+2009).
            CollectionAssert.AreEqual(new[] { "1\u2009000", "5\u2009000" }, Packs.Select(p => p.transform.Find("titleText").GetComponent<TMPro.TMP_Text>().text));
        }

        [Test]
        public void APurchaseIsAnsweredUnpaidAndGrantsNothing()
        {
            var coins = Inventory.Coins;

            // The pending purchase is left unsettled: the coins stay, the sequence number stays 0
            // and a confirmation popup is shown.
            BuyThePack();
            FrameLoop.Run(120);

            Assert.AreEqual(coins, Inventory.Coins);
            Assert.AreEqual(0, _start.Context.Get<IBankManager>().PurchaseSequenceNumber);
            Assert.AreEqual(WindowId.CONFIRMATION, Windows.CurrentPopupId);
        }

        [Test]
        public void APurchaseTheStoreSettlesGrantsTheCoinsItSells()
        {
            var coins = Inventory.Coins;

            BuyThePack();
            // Settled in the same frame as the click, before the store's own answer the frame
            // after.
            Assert.IsTrue(TestStore.CompletePendingPurchase());
            FrameLoop.Run(120);

            Assert.AreEqual(coins + 5000, Inventory.Coins);
            Assert.AreEqual(1, _start.Context.Get<IBankManager>().PurchaseSequenceNumber);
        }

        [Test]
        public void AReceiptTheStoreDidNotIssueIsRefused()
        {
            var coins = Inventory.Coins;

            BuyThePack();
            // A receipt whose transaction the store never issued: nothing is granted and the
            // sequence number stays 0.
            Assert.IsTrue(TestStore.CompletePendingPurchase("{\"Store\":\"TestStore\",\"TransactionID\":\"forged\",\"Payload\":\"pack\"}"));
            FrameLoop.Run(120);

            Assert.AreEqual(coins, Inventory.Coins);
            Assert.AreEqual(0, _start.Context.Get<IBankManager>().PurchaseSequenceNumber);
            Assert.AreEqual(WindowId.CONFIRMATION, Windows.CurrentPopupId);
        }
    }
}
