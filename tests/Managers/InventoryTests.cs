using Context;
using DorbeRo.Enums;
using DorbeRo.Managers;
using MVC.Unity;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Managers
{
    public class InventoryTests
    {
        [Test]
        public void CoinsAreSpentOnlyWhileThePlayerHasThem()
        {
            var root = new GameObject("Start");
            var start = root.AddComponent<UnityStartBehaviour>();
            FrameLoop.Run(10);
            start.Context.Install(new Link<InventoryManager, IInventoryManager>());
            var inventory = start.Context.Get<IInventoryManager>();

            inventory.Add(GeneralItemId.Coin, 100);
            Assert.IsFalse(inventory.TrySpendCoins(150));
            Assert.AreEqual(100, inventory.Coins);
            Assert.IsTrue(inventory.TrySpendCoins(40));
            Assert.AreEqual(60, inventory.Coins);

            Object.Destroy(root);
            start.Context.Dispose();
        }

        [Test]
        public void ABoosterBoughtWithCoinsCostsItsShopPriceAndIsAdded()
        {
            var root = Player.Program.MakeStartScene();
            var start = root.GetComponent<Base.UI.BaseStartBehaviour>();
            FrameLoop.Run(60);
            var inventory = start.Context.Get<IInventoryManager>();
            var shop = start.Context.Get<ICoinsShopManager>();
            var price = shop.GetShopItem(GeneralItemId.LineBooster).cost;
            inventory.Add(GeneralItemId.Coin, price + 10);
            var boosters = inventory.Count(GeneralItemId.LineBooster);

            Assert.IsTrue(shop.TryBuyItem(GeneralItemId.LineBooster));
            Assert.AreEqual(10, inventory.Coins);
            Assert.AreEqual(boosters + 1, inventory.Count(GeneralItemId.LineBooster));
            Assert.IsFalse(shop.TryBuyItem(GeneralItemId.LineBooster));

            start.Context.Dispose();
            Object.Destroy(root);
            FrameLoop.Run(1);
        }
    }
}
