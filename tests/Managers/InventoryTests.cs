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
    }
}
