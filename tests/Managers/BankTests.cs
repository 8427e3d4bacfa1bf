using DorbeRo.Managers;
using NUnit.Framework;
using Traveling.Managers.Purchasing.Common;
using UnityEngine;

namespace Tests.Managers
{
    public class BankTests
    {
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

            // Prices: cheap bundle 0.5, promo 2, dear bundle 5, simple packs 1, 2 and 3.
            var poor = new BankManager.ProductItems(packs, promo, null, false);
            // Short list: the promo, bundles not cheaper than it (two slots in all), then two simple packs.
            CollectionAssert.AreEqual(new[] { promo, dearBundle, simple1, simple2 }, poor.PacksShortList);
            // The full list keeps every pack: with the last argument false the cheaper bundle
            // comes before the promo and the dearer after it.
            CollectionAssert.AreEqual(new[] { cheapBundle, promo, dearBundle, simple1, simple2, simple3 }, poor.PacksFullList);

            var solvent = new BankManager.ProductItems(packs, promo, null, true);
            // With the last argument true the dearer bundle (5) leads, and the cheaper (0.5)
            // follows the promo.
            CollectionAssert.AreEqual(new[] { dearBundle, promo, cheapBundle, simple1, simple2, simple3 }, solvent.PacksFullList);
        }
    }
}
