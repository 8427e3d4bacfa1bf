/*
 * Runs the bank window. Mediate subscribes to inventory changes and the more-offers button, shows
 * the coin count and requests three card prefabs. Each load callback stores its prefab and tries
 * to rebuild the list, which succeeds only once all three are present: first from the short pack
 * list, and from the full list after more offers is tapped. Simple packs get a plain card, while
 * every other handled type gets a card with its own child mediator, which is unmediated on rebuild
 * or teardown. Buy taps start a purchase when online; offline they close the window and report
 * failure.
 */
using System;
using System.Collections.Generic;
using Base.Managers;
using Injection;
using MVC.Mediator;
using MVC.Unity;
using Traveling.Managers.Purchasing.Common;
using Traveling.UI.Windows;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Managers.Purchasing;
using DorbeRo.Traveling.Utils;
using DorbeRo.Traveling.WheelOfFortune;
using DorbeRo.UI.Windows;
using DorbeRo.VO;

namespace DorbeRo.UI.Windows
{
    /// <summary>
    /// Parameters for opening the bank. Location is always set, and the long constructor also names
    /// an item to auto-buy and the windows and data to show on success or failure. The mediator
    /// here reads only Location and passes the whole object on to the purchasing manager.
    /// </summary>
    public class BankWindowData : WindowData
    {
        public DorbeRo.Enums.GeneralItemId ItemToAutoBuy;
        public WindowId OnSuccessItemAutoBuy;
        public WindowId OnFailedAutoBuy;
        public Locations Location;
        public WindowData OnSuccessItemData;
        public WindowData OnFailedItemData;

        public BankWindowData(DorbeRo.Enums.GeneralItemId itemToAutoBuy, WindowId onSuccessItemAutoBuy,
            WindowId onFailedAutoBuy, WindowData onSuccessItemData, WindowData onFailedItemData, Locations location)
        {
            ItemToAutoBuy = itemToAutoBuy;
            OnSuccessItemAutoBuy = onSuccessItemAutoBuy;
            OnFailedAutoBuy = onFailedAutoBuy;
            OnSuccessItemData = onSuccessItemData;
            OnFailedItemData = onFailedItemData;
            Location = location;
        }
        /// <summary>
        /// With this constructor the auto-buy and follow-up window fields keep their default
        /// values.
        /// </summary>
        public BankWindowData(Locations location)
        {
            Location = location;
        }
    }
}

namespace DorbeRo.UI.Windows
{
    public class BankWindowMediator : BaseWindowMediator<BankWindowView, BankWindowData>
    {
        [Inject]
        private ITBLocalizationManager _localizationManager;

        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager;

        [Inject]
        private IInventoryManager _inventoryManager;

        [Inject]
        private PurchasingManager _purchasingManager;

        [Inject]
        private INetworkManager _networkManager;

        [Inject]
        private ISoundManager _soundManager;

        [Inject]
        private IBankManager _bankManager;

        [Inject]
        private IInjector _injector;

        /// <summary>
        /// Each prefab is null until its load callback runs and is set back to null on UnMediate.
        /// FillProductsList waits for all three, and Close treats a missing pack or bundle as not
        /// ready.
        /// </summary>
        private PrefabResult _bundle;
        private PrefabResult _pack;
        private PrefabResult _wheelOfFortune;

        /// <summary>
        /// Holds only the mediators created by InstantiateProduct; simple pack cards have no
        /// mediator.
        /// </summary>
        private readonly List<IMediator> _bankProductMediators = new List<IMediator>();

        public override void Mediate(object value)
        {
            base.Mediate(value);

            _inventoryManager.OnChange += OnInventoryChange;

            Target.MoreOffersClickedSignal += OnClickMoreOffers;

            // Called once directly so the coin label is filled before any inventory change event
            // arrives.
            OnInventoryChange();
            Initialize();
        }

        private void Initialize()
        {
            Target.ButtonPanel.SetActive(true);

            // The three loads can finish in any order. Each callback writes its own field through
            // the out parameter and then retries the fill. For example, after two completions
            // nothing is built, and the third completion builds the list.
            _loadPrefabHelpManager.LoadPrefab("PLACEHOLDER - BANKBIG", prefabResult => OnLoadComplete(prefabResult, out _bundle), PrefabPriority.Normal);
            _loadPrefabHelpManager.LoadPrefab("PLACEHOLDER - BANKSMALL", prefabResult => OnLoadComplete(prefabResult, out _pack), PrefabPriority.Normal);
            _loadPrefabHelpManager.LoadPrefab("PLACEHOLDER - WHEELOFFORTUNE", prefabResult => OnLoadComplete(prefabResult, out _wheelOfFortune), PrefabPriority.Normal);
        }

        private void OnLoadComplete(PrefabResult prefabResult, out PrefabResult outResult)
        {
            outResult = prefabResult;
            FillProductsList(_bankManager.PackItems.PacksShortList);
            // Runs on every prefab completion, so the title and more-offers texts are set up to
            // three times.
            UpdateLocales();
        }

        protected override void UpdateLocales()
        {
            Target.TitleLabel = _localizationManager.Localize("BankTitle", LocalesCategory.Bank);
            Target.MoreOffersText = _localizationManager.Localize("MoreOffersButtonText", LocalesCategory.Bank);
        }

        private void FillProductsList(IEnumerable<BankProductItem> productItems)
        {
            if (_pack == null || _bundle == null || _wheelOfFortune == null) return;

            // Clears the tracked list, destroys the existing card objects and unmediates the old
            // child mediators before building. This way a rebuild from the full list replaces the
            // short list instead of adding to it.
            Target.BankProductList.Clear();
            Target.ClearContent();

            ClearMediators();

            foreach (BankProductItem productItem in productItems)
            {
                // Every item is forced visible here, so the SetActive calls that follow always
                // show the card.
                productItem.IsVisible = true;
                BankProductView itemView = null;

                switch (productItem.Type)
                {
                    case BankProductItem.EType.SimplePack:
                        // Simple packs use the small prefab and get no mediator; the wiring, Init
                        // and placement otherwise match InstantiateProduct.
                        itemView = _pack.Instantiate().GetComponent<BankProductPackView>();

                        itemView.BuyClickedSignal += OnBuyClick;
                        itemView.Init(productItem);
                        Target.AddToContent(itemView);
                        itemView.gameObject.SetActive(productItem.IsVisible);
                        break;
                    case BankProductItem.EType.Bundle:
                        // Bundle, starter, promo and hidden packs all share the big prefab and the
                        // bundle mediator, which styles them by type.
                        InstantiateProduct<BankProductBundle.BankProductBundleMediator, BankProductBundleView,
                            BankProductBundle.BankProductBundleData>(_bundle, productItem, out itemView);
                        break;
                    case BankProductItem.EType.StarterPack:
                        InstantiateProduct<BankProductBundle.BankProductBundleMediator, BankProductBundleView,
                            BankProductBundle.BankProductBundleData>(_bundle, productItem, out itemView);
                        break;
                    case BankProductItem.EType.PromoPack:
                        InstantiateProduct<BankProductBundle.BankProductBundleMediator, BankProductBundleView,
                            BankProductBundle.BankProductBundleData>(_bundle, productItem, out itemView);
                        break;
                    case BankProductItem.EType.HiddenPack:
                        InstantiateProduct<BankProductBundle.BankProductBundleMediator, BankProductBundleView,
                            BankProductBundle.BankProductBundleData>(_bundle, productItem, out itemView);
                        break;
                    case BankProductItem.EType.WheelOfFortune:
                        InstantiateProduct<WheelOfFortuneProductMediator, WheelOfFortuneProductView,
                            WheelOfFortuneProductData >(_wheelOfFortune, productItem, out itemView);
                        break;
                }

                // Types with no case leave itemView null, so no card is added and no animation is
                // started for them.
                if (itemView != null)
                {
                    itemView.ShowAnimation();
                }
            }
        }

        /// <summary>
        /// Builds a card together with its own mediator. The mediator is created through its
        /// parameterless constructor and its injected fields are filled. Its data object comes from
        /// TData's constructor taking the product. Mediate runs before the view's Init, so whatever
        /// Init writes, such as the price label, is applied after the mediator's setup.
        /// </summary>
        private void InstantiateProduct<TMediator, TView, TData>(PrefabResult prefab, BankProductItem productItem,
            out BankProductView itemView)
            where TMediator : BaseMediatorWithData<TView, TData>
            where TView : BankProductView
            where TData : BaseDataVO
        {
            var mediator = Activator.CreateInstance<TMediator>();
            itemView = prefab.Instantiate().GetComponent<TView>();
            itemView.BuyClickedSignal += OnBuyClick;
            _injector.Inject(mediator);
            mediator.SetData(Activator.CreateInstance(typeof(TData), productItem));
            mediator.Mediate(itemView);

            // Tracked so that ClearMediators can unmediate it on the next rebuild or when the
            // window is unmediated.
            _bankProductMediators.Add(mediator);

            itemView.Init(productItem);
            Target.AddToContent(itemView);
            itemView.gameObject.SetActive(productItem.IsVisible);
        }

        private void OnClickMoreOffers()
        {
            _soundManager.Play(AudioNames.TapButtonSound, 1f, false);
            // The button panel is hidden before the list is rebuilt from the full pack list;
            // Initialize shows it again when the window is next mediated.
            Target.ButtonPanel.SetActive(false);

            ShowMoreOffers();
        }

        private void ShowMoreOffers()
        {
            FillProductsList(_bankManager.PackItems.PacksFullList);
        }

        /// <summary>
        /// Online, the purchase is started, and the window closes when the purchasing manager calls
        /// back, whatever the result. Offline, Data is kept in a local before closing, and the
        /// failed-purchase callback is sent with it only after the connection error handling calls
        /// back.
        /// </summary>
        private void OnBuyClick(BankProductItem product)
        {
            if (_networkManager.IsInternetAvailable)
            {
                _purchasingManager.BuyProduct(product, Data.Location, (result) =>
                {
                    Close();
                }, Data, true);
            }
            else
            {
                var tempData = Data;
                Close();
                _bankManager.OnInternetConnectionError(() =>
                {
                    _purchasingManager.BankPurchaseCallback(false, tempData);
                });
            }
        }

        private void OnInventoryChange()
        {
            // Rewrites the coin label from the inventory's visible coin count on every inventory
            // change.
            Target.SetCoinsText(_inventoryManager.VisibleCoins.ToString());
        }

        private void ClearMediators()
        {
            foreach (var mediator in _bankProductMediators)
            {
                mediator.UnMediate();
            }

            _bankProductMediators.Clear();
        }

        /// <summary>
        /// Close is ignored until the pack and bundle prefabs have loaded. Data is captured before
        /// the base close, so a close by icon tap can still report a failed purchase with it
        /// afterwards.
        /// </summary>
        protected override void Close(bool byIconClick = false)
        {
            if (_pack == null || _bundle == null)
            {
                return;
            }

            var tempData = Data;

            base.Close(byIconClick);

            if (byIconClick)
            {
                _purchasingManager.BankPurchaseCallback(false, tempData);
            }
        }

        /// <summary>
        /// The prefab references are cleared, so a later Close returns early. Child card mediators
        /// are unmediated, and both subscriptions made in Mediate are removed.
        /// </summary>
        public override void UnMediate()
        {
            base.UnMediate();
            
            _pack = null;
            _bundle = null;
            _wheelOfFortune = null;

            ClearMediators();

            Target.MoreOffersClickedSignal -= OnClickMoreOffers;

            _inventoryManager.OnChange -= OnInventoryChange;
        }
    }
}
