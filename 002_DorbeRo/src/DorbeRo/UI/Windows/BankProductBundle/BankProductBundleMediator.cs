/*
 * Drives one bundle-style shop card. The bank window creates this mediator, injects its managers,
 * sets a BankProductBundleData and then calls Mediate with the card view. Mediate localizes the
 * title, requests the reward item prefab, picks the large set icon from the product id, and
 * applies background and ribbon sprites according to the product type. When the prefab is
 * delivered, OnItemLoadComplete walks the product's stuff list, writing coins into the card's coin
 * label and creating one item view for each other reward.
 */
using Base.Managers;
using Injection;
using MVC.Unity;
using Traveling.Managers.Purchasing.Common;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Traveling.Utils;
using DorbeRo.UI.Windows;
using DorbeRo.VO;

namespace DorbeRo.UI.Windows.BankProductBundle
{
    /// <summary>
    /// Must keep a single BankProductItem constructor parameter, because the window mediator
    /// creates this type through Activator with the product as its only argument.
    /// </summary>
    public class BankProductBundleData : BaseDataVO
    {
        public BankProductItem ProductItem;

        public BankProductBundleData(BankProductItem productItem)
        {
            ProductItem = productItem;
        }
    }

    public class BankProductBundleMediator : BaseMediatorWithData<BankProductBundleView, BankProductBundleData>
    {
        [Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        [Inject]
        private ISpriteDataBaseManager _spriteDataBaseManager;

        [Inject]
        private ILoadPrefabHelpManager _prefabHelpManager;

        [Inject]
        private ISpriteManager _spriteManager;

        public override void Mediate(object value)
        {
            base.Mediate(value);

            Target.SetSpriteManager(_spriteManager);

            // Starter packs always use the SpecialOffer key; other titles use their own key, and
            // the key is localized on the next line.
            var title = Data.ProductItem.IsStarterPack
                ? "SpecialOffer"
                : Data.ProductItem.Title;
            Target.TitleText.text = _tbLocalizationManager.Localize(title, LocalesCategory.Bank);

            // The reward rows are not built here; OnItemLoadComplete adds them once the prefab
            // result is handed back.
            _prefabHelpManager.LoadPrefab("BANKITEM - BOOST",
                OnItemLoadComplete, PrefabPriority.Normal);

            // Ids with no case in GetBundleBack give null, so such products get no set icon
            // assigned.
            Target.ImgBundle.AsyncSprite = GetBundleBack(Data.ProductItem.Id);

            var product = Data.ProductItem;
            // Types without a case here, such as HiddenPack, which the bank window also routes to
            // this mediator, get no discount call and keep the prefab's own background and
            // ribbons.
            switch (product.Type)
            {
                case BankProductItem.EType.SimplePack:
                    Target.ShowDiscount(product.DiscountToString);
                    Target.ImgBack.AsyncSprite = _spriteManager.GetSprite("PLACEHOLDER_BACK", null);
                    Target.ImgCaptionBackLeft.AsyncSprite = _spriteManager.GetSprite("SHOP_RIBBON_BLUE", null);
                    Target.ImgCaptionBackRight.AsyncSprite = _spriteManager.GetSprite("SHOP_RIBBON_BLUE", null);
                    break;

                case BankProductItem.EType.Bundle:
                    Target.ShowDiscount(product.DiscountToString);
                    Target.ImgBack.AsyncSprite = _spriteManager.GetSprite("PLACEHOLDER_BACK", null);
                    Target.ImgCaptionBackLeft.AsyncSprite = _spriteManager.GetSprite("SHOP_RIBBON_BLUE", null);
                    Target.ImgCaptionBackRight.AsyncSprite = _spriteManager.GetSprite("SHOP_RIBBON_BLUE", null);
                    break;

                case BankProductItem.EType.StarterPack:
                    Target.ShowDiscount(product.DiscountToString);
                    Target.ImgBack.AsyncSprite = _spriteManager.GetSprite("SHOP_PLACEHOLDER_YELLOW", null);
                    Target.ImgCaptionBackLeft.AsyncSprite = _spriteManager.GetSprite("SHOP_RIBBON_YELLOW", null);
                    Target.ImgCaptionBackRight.AsyncSprite = _spriteManager.GetSprite("SHOP_RIBBON_YELLOW", null);
                    break;

                case BankProductItem.EType.PromoPack:
                    Target.ShowDiscount(product.DiscountToString);
                    Target.ImgBack.AsyncSprite = _spriteManager.GetSprite("SHOP_PLACEHOLDER_GRAY", null);
                    Target.ImgCaptionBackLeft.AsyncSprite = _spriteManager.GetSprite("SHOP_RIBBON_GRAY", null);
                    Target.ImgCaptionBackRight.AsyncSprite = _spriteManager.GetSprite("SHOP_RIBBON_GRAY", null);
                    // Only promo packs are also tinted: the bank colour goes on the background and
                    // the main colour on both ribbons.
                    Target.ImgBack.color = product.ColorBank;
                    Target.ImgCaptionBackLeft.color = product.Color;
                    Target.ImgCaptionBackRight.color = product.Color;
                    break;
            }
        }

        /// <summary>
        /// Maps known bundle, starter pack and named pack ids to one of six set icons. For example,
        /// "starterpack_3" and "Advanced Pack" both resolve to ICON_BANK_SET_03. Matching is exact
        /// and case-sensitive.
        /// </summary>
        private AsyncSprite GetBundleBack(string productItemId)
        {
            switch (productItemId)
            {
                case "bundle0":
                case "starterpack_1":
                    return _spriteManager.GetSprite("ICON_BANK_SET_01", null);

                case "bundle1":
                case "starterpack_2":
                case "Professional Pack":
                    return _spriteManager.GetSprite("ICON_BANK_SET_02", null);

                case "bundle2":
                case "starterpack_3":
                case "Advanced Pack":
                    return _spriteManager.GetSprite("ICON_BANK_SET_03", null);

                case "bundle3":
                case "starterpack_4":
                case "Superior Pack":
                    return _spriteManager.GetSprite("ICON_BANK_SET_04", null);

                case "bundle4":
                case "starterpack_5":
                case "Diamond Pack":
                    return _spriteManager.GetSprite("ICON_BANK_SET_05", null);

                case "bundle5":
                case "Luxury Pack":
                    return _spriteManager.GetSprite("ICON_BANK_SET_06", null);
            }

            return null;
        }

        /// <summary>
        /// Each non-coin entry gets its own prefab instance. Coin entries only overwrite the card's
        /// coin label, so if there are several coin entries the last one is what remains shown.
        /// </summary>
        private void OnItemLoadComplete(PrefabResult result)
        {
            foreach (var stuff in Data.ProductItem.StuffList)
            {
                if (stuff.Type == BankProductItem.EStuffType.Coins)
                {
                    Target.TextCoins.text = Helper.GameMoneyToString(stuff.Quantity);

                    continue;
                }
                
                var item = result.Instantiate().GetComponent<BankProductStuffView>();
                // The icon is looked up in the sprite database by stuff type, and the label uses
                // the entry's own quantity string instead of the money formatting used for coins.
                item.Init(_spriteDataBaseManager.GetStuffImage(stuff.Type), stuff.QuantityToString);
                Target.AddStuffItem(item);
            }
        }
    }
}
