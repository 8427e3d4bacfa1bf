using Base.Managers;
using Context;
using DorbeRo.Hint;
using DorbeRo.Managers;
using DorbeRo.Managers.Purchasing;
using DorbeRo.Traveling.Services;
using DorbeRo.UI.WindowsBase;
using MVC.Managers;
using MVC.Unity;
using NUnit.Framework;
using Traveling.Managers.Purchasing.Common;
using UnityEngine;

namespace Tests.Managers
{
    public class BankTests
    {
        /// <summary>Counts the failed-purchase windows the bank asks for.</summary>
        private class ConfirmationWindows : IConfirmationWindowService
        {
            public int Failed;
            public void OpenNoInternetConnectionWindow(ConfirmationWindowCallback callback) { }
            public void OpenSuccessWindow(ConfirmationWindowCallback callback) { }
            public void OpenFailedWindow(ConfirmationWindowCallback callback) => Failed++;
            public void OpenForceUpdateWindow(ConfirmationWindowCallback callback) { }
            public void OpenForceUpdateRewardWindow(ConfirmationWindowCallback callback) { }
        }

        [Test]
        public void AnUnpaidPurchaseGrantsNothing()
        {
            var root = new GameObject("Start");
            var start = root.AddComponent<UnityStartBehaviour>();
            FrameLoop.Run(10);
            var windows = new ConfirmationWindows();
            // As the game's manager extension installs them.
            start.Context.Install(new Link<Base.Managers.GameStateManager, IGameStateManager>(), new Link<AudioManager, IAudioManager>(), new Link<SoundManager, ISoundManager>(),
                new Link<LoadPrefabHelpManager, ILoadPrefabHelpManager>(), new Link<HintManager, IHintManager>(),
                new Link(windows, typeof(IConfirmationWindowService)), new Link<InventoryManager, IInventoryManager>(),
                new PurchasingManager(), new Link<BankManager, IBankManager>());
            var pack = new BankProductItem(BankProductItemDTO.GetSimplePack(1, 500, 0.99f), start.Context.Injector);

            bool? paid = null;
            start.Context.Get<PurchasingManager>().BuyProduct(pack, Locations.None, ok => paid = ok);
            FrameLoop.Run(5);

            Assert.AreEqual(false, paid);
            Assert.AreEqual(1, windows.Failed);
            Assert.AreEqual(0, start.Context.Get<IInventoryManager>().Coins);
            Assert.AreEqual(0, start.Context.Get<IBankManager>().PurchaseSequenceNumber);

            Object.Destroy(root);
            start.Context.Dispose();
        }

        [Test]
        public void ThePacksShownFollowTheBanksOrderRules()
        {
            var injector = new Injection.Injector();
            BankProductItem Item(BankProductItemDTO dto) => new BankProductItem(dto, injector);
            var simple1 = Item(BankProductItemDTO.GetSimplePack(1, 100, 1f));
            var simple2 = Item(BankProductItemDTO.GetSimplePack(2, 200, 2f));
            var simple3 = Item(BankProductItemDTO.GetSimplePack(3, 300, 3f));
            var cheapBundle = Item(BankProductItemDTO.GetBundle(1, 0.5f, 50, 1, 0, "cheap"));
            var dearBundle = Item(BankProductItemDTO.GetBundle(2, 5f, 500, 1, 0, "dear"));
            var promo = Item(BankProductItemDTO.GetPromoPack(2f, 200, 1, 0, 0f, 24, "promo", "promo", "", Color.white, Color.white));
            var packs = new System.Collections.Generic.List<BankProductItem> { simple1, simple2, simple3, cheapBundle, dearBundle };

            var poor = new BankManager.ProductItems(packs, promo, null, false);
            // Short list: the promo, bundles not cheaper than it (two slots in all), then two simple packs.
            CollectionAssert.AreEqual(new[] { promo, dearBundle, simple1, simple2 }, poor.PacksShortList);
            CollectionAssert.AreEqual(new[] { cheapBundle, promo, dearBundle, simple1, simple2, simple3 }, poor.PacksFullList);

            var solvent = new BankManager.ProductItems(packs, promo, null, true);
            CollectionAssert.AreEqual(new[] { dearBundle, promo, cheapBundle, simple1, simple2, simple3 }, solvent.PacksFullList);
        }
    }
}
