/*
 * Sells in-game bank products through Unity IAP and grants them locally. EarlyInit must run first
 * because it loads the product config that Init turns into BankProductItem objects. Init files
 * each item in the pack or promo list and in an id lookup, then registers the non-hidden ones with
 * the store. A purchase starts in BuyProduct, which stores the caller's location, callback and
 * window data in fields. Unity IAP then calls back into ProcessPurchase or OnPurchaseFailed, which
 * read those same fields, finish the callback, notify the bank manager and clear the in-progress
 * flag.
 */
using System;
using System.Collections.Generic;
using Base.Managers;
using DefaultNamespace;
using Firebase.DynamicLinks;
using Injection;
using Traveling.Managers.Map;
using Traveling.Managers.Purchasing.Common;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using DorbeRo.Constants;
using DorbeRo.Enums;
using DorbeRo.Managers.Purchasing.Common;
using DorbeRo.UI.Windows;
using DorbeRo.VO.Bank;
using Object = System.Object;

namespace DorbeRo.Managers.Purchasing
{
    /// <summary>
    /// Acts as the IStoreListener passed to UnityPurchasing.Initialize, so Unity IAP calls
    /// OnInitialized, OnInitializeFailed, ProcessPurchase and OnPurchaseFailed on this instance.
    /// </summary>
    public class PurchasingManager : IStoreListener, IEarlyInitializeManager, IInitializeManager
    {
        public event System.Action OnAllMetaLoadedEvent = () => { };

        [Inject] private IMatch2AnalyticsManager _match2AnalyticsManager;
        [Inject] private ILocalDataManager _localDataManager;
        [Inject] private IInventoryManager _inventoryManager;
        [Inject] private ICoinsShopManager _coinsShopManager;
        [Inject] private IGameStateManager _gameStateManager;
        [Inject] private IAnalyticManager _analyticManager;
        [Inject] private IWindowsManager _windowsManager;
        [Inject] private ISocialManager _socialManager;
        [Inject] private IPlayerManager _playerManager;
        [Inject] private IBankManager _bankManager;
        [Inject] IInjector _injector;
        
        /// <summary>
        /// Holds one entry per product id and is used for lookups and store registration; if two
        /// config entries share an id, the first one is kept.
        /// </summary>
        private readonly Dictionary<string, BankProductItem> _productDict = new Dictionary<string, BankProductItem>();
        public List<BankProductItem> Packs { get { return _packs; } }
        private readonly List<BankProductItem> _packs = new List<BankProductItem>();

        public event System.Action<BankProductItem> UPDATE_AFTER_PURCHASE
        {
            add { _OnUpdateAfterPurchaseListener.Add(value); }
            remove { _OnUpdateAfterPurchaseListener.Remove(value); }
        }
        /// <summary>
        /// Backs UPDATE_AFTER_PURCHASE; ProcessPurchase invokes it with the bought item before
        /// MakePurchase runs on that item.
        /// </summary>
        private readonly OneListener<BankProductItem> _OnUpdateAfterPurchaseListener = new OneListener<BankProductItem>();

        public delegate void UpdatePurchases();
        public static event UpdatePurchases OnUpdatePurchases;

        public bool IsInit { get; private set; }

        /// <summary>
        /// Returns null for an id that is not in the lookup rather than throwing.
        /// </summary>
        public BankProductItem GetProduct(string id)
        {
            if (_productDict.ContainsKey(id))
            {
                return _productDict[id];
            }

            return null;
        }

        public event System.Action<IEarlyInitializeManager> OnEarlyInitEvent = (a) => { };

        /// <summary>
        /// Needs _config from EarlyInit; if EarlyInit has not run, the loop over BankProductList
        /// fails on a null config. A second call does nothing once the store or the IsInit flag is
        /// set.
        /// </summary>
        public void Init()
        {
            if (IsInitialized || IsInit)
            {
                return;
            }

            PromoPacks = new List<BankProductItem>();

            foreach (var dto in _config.BankProductList)
            {
                var item = new BankProductItem(dto, _injector);
                // Types without a case here are left out of both lists but still go into
                // _productDict below.
                switch (item.Type)
                {
                    case BankProductItem.EType.SimplePack:
                    case BankProductItem.EType.Bundle:
                    case BankProductItem.EType.WheelOfFortune:
                        _packs.Add(item);
                        break;
                    case BankProductItem.EType.StarterPack:
                    case BankProductItem.EType.PromoPack:
                    case BankProductItem.EType.HiddenPack:
                        PromoPacks.Add(item);
                        break;
                }

                if (!_productDict.ContainsKey(item.Id))
                {
                    _productDict.Add(item.Id, item);
                }
            }
            
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (var pack in _productDict)
            {
                var item = pack.Value;

                // Hidden packs stay in the lookup so they can be found by id, but they are never
                // registered with the store.
                if (item.IsHiddenPack)
                {
                    continue;
                }

                // Every product is registered as a consumable, with separate ids for the Apple and
                // Google stores.
                builder.AddProduct(item.Id, ProductType.Consumable, new IDs
                {
                    {item.AppStoreId, AppleAppStore.Name},
                    {item.GPlayId, GooglePlay.Name}
                });
            }

            UnityPurchasing.Initialize(this, builder);
        }

        public List<BankProductItem> PromoPacks { get; private set; }

        /// <summary>
        /// Parses a bonus list and runs each entry that matches this player by device id, player id
        /// or Facebook id. Any exception during parsing or execution is caught and only logged.
        /// </summary>
        private void OnUserConfigDoneCallback(ExtendedResponseData responseData)
        {
            try
            {
                var bonusArray = _localDataManager.Deserialize<UserBonusConfig>(responseData.Json);

                string facebookId = "ErrorFaceBookId";

                if (_socialManager.IsSocialConnected(CommonConstants.FacebookServerName))
                {
                    facebookId = _socialManager.GetSocialId(CommonConstants.FacebookServerName);
                }

                foreach (var user in bonusArray.BonusItemList)
                {
                    if (user.deviceId == _playerManager.DeviceId ||
                        user.fbId == _playerManager.PlayerId ||
                        user.faceBookId == facebookId)
                    {
                        user.Execute(_inventoryManager, _analyticManager);
                    }
                }
            }
            catch (Exception e)
            {
                CustomDebugLogger.DebugLogger.D($"Can't load UserBonusConfig, {e.Message}");
            }
        }

        /// <summary>
        /// Static, so the store connection is shared by every instance of this class.
        /// </summary>
        static IStoreController m_StoreController = null;

        private static IExtensionProvider m_StoreExtensionProvider = null;

        private bool IsInitialized
        {
            get { return m_StoreController != null && m_StoreExtensionProvider != null; }
        }

        public static bool VerificationIsOn = false;

        private bool _isPurchasing; 
        private bool _callSuccessWindow;
        private Locations _purchaseLocation;
        private BankWindowData _bankWindowData;
        private Action<bool> _purchaseCallback;
        private BankProductConfig _config;
        
        /// <summary>
        /// The stored fields are read later by ProcessPurchase, OnPurchaseFailed and
        /// BankPurchaseCallback. While _isPurchasing is set, the method returns before it starts a
        /// new purchase.
        /// </summary>
        public void BuyProduct(BankProductItem bankProductItem, Locations purchaseLocation, Action<bool> callBackResult = null, BankWindowData bankWindowData = null, bool openSuccessWindow = true)
        {
            _bankWindowData = bankWindowData;
            _purchaseLocation = purchaseLocation;
            _purchaseCallback = callBackResult;
            _callSuccessWindow = openSuccessWindow;

            if (_isPurchasing)
            {
                return;
            }
            _isPurchasing = true;
            _bankManager.OnProcessingBuy();

            // In this mode the item is granted at once through MakePurchase, and the store,
            // receipt validation and analytics are all skipped. If the id is not in the lookup,
            // nothing is granted and no callback fires.
            if (_bankManager.BankDisableConfirmPurchase)
            {
                var pack = GetProduct(bankProductItem.Id);

                if (pack != null)
                {
                    pack.MakePurchase();
                    
                    if (_purchaseCallback != null)
                    {
                        _purchaseCallback(true);
                        _purchaseCallback = null;
                    }

                    _bankManager.OnSuccessBuy(() => BankPurchaseCallback(true), true);
                }

                return;
            }

            Product product = null;
            try
            {
                if (IsInitialized)
                {
                    product = m_StoreController.products.WithID(bankProductItem.Id);

                    if (product != null && product.availableToPurchase)
                    {
                        CustomDebugLogger.DebugLogger.D(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                        // The result arrives later through ProcessPurchase or OnPurchaseFailed, so
                        // the method returns without reporting anything.
                        m_StoreController.InitiatePurchase(product);
                        return;
                    }
                    else
                    {
                        CustomDebugLogger.DebugLogger.D(
                            "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    }
                }
                else
                {
                    CustomDebugLogger.DebugLogger.D("BuyProductID FAIL. Not initialized.");
                }
            }
            catch (Exception e)
            {
                CustomDebugLogger.DebugLogger.D("BuyProductID: FAIL. Exception during purchase. " + e);
            }

            // Reached when the store is not ready, the product is missing or unavailable, or an
            // exception is thrown. It reports failure at once with Unknown as the reason.
            OnPurchaseFailed(product, PurchaseFailureReason.Unknown);
        }

        public void RestorePurchases()
        {
            if (!IsInitialized)
            {
                CustomDebugLogger.DebugLogger.D("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // Restoring is only tried on iOS and macOS players, through the Apple extension; other
            // platforms just log.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                CustomDebugLogger.DebugLogger.D("RestorePurchases started ...");

                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

                apple.RestoreTransactions((result) =>
                {
                    CustomDebugLogger.DebugLogger.D("RestorePurchases continuing: " + result +
                                                    ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                CustomDebugLogger.DebugLogger.D("RestorePurchases FAIL. Not supported on this platform. Current = " +
                                                Application.platform);
            }
        }

        /// <summary>
        /// Copies each store product's localized price string onto the matching item, then sets
        /// IsInit. A product the store did not return keeps its previous LocalizePrice.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            CustomDebugLogger.DebugLogger.D("OnInitialized: Completed!");

            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;

            List<Product>  products = new List<Product>(m_StoreController.products.all);

            foreach (KeyValuePair<string, BankProductItem> pair in _productDict)
            {
                Product product = products.Find(x => x.definition.id == pair.Value.Id);

                if (product != null)
                {
                    pair.Value.LocalizePrice = product.metadata.localizedPriceString;
                }
            }

            IsInit = true;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            CustomDebugLogger.DebugLogger.D("OnInitializeFailed InitializationFailureReason:" + error);
        }

        /// <summary>
        /// Checks the receipt with CrossPlatformValidator, and only an IAPSecurityException marks
        /// it invalid. Any path that gets past validation returns Complete, so Unity IAP treats the
        /// transaction as finished, and clears _isPurchasing.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            var validPurchase = true;
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
            
            try
            {
                var result = validator.Validate(args.purchasedProduct.receipt);
            }
            catch (IAPSecurityException)
            {
                validPurchase = false;
            }

            if (validPurchase)
            {
                var id = args.purchasedProduct.definition.id;
                var item = GetProduct(id);

                if (item == null)
                {
                    CustomDebugLogger.DebugLogger.E("Can't find product with id: " + args.purchasedProduct.definition.id, CustomDebugLogger.LogColor.red);
                }
                else
                {
                    _OnUpdateAfterPurchaseListener.Invoke(item);

                    item.MakePurchase();

                    if (OnUpdatePurchases != null)
                    {
                        OnUpdatePurchases();
                    }

                    // The new-depositor flag is set only for the first purchase (sequence number
                    // 0) made while in the Game state. The counter is incremented after the check,
                    // so later purchases never set it again.
                    if (_gameStateManager.Current == GameState.Game && _bankManager.PurchaseSequenceNumber == 0)
                    {
                        _match2AnalyticsManager.LevelAttemptInfoMediator.NewDepositor = true;
                    }

                    _bankManager.PurchaseSequenceNumber++;

                    // Sends both the store's localized price and currency and the item's
                    // configured Price.
                    TrackAnalyticsRealPayment(args, item.Price);

                    if (_purchaseCallback != null)
                    {
                        _purchaseCallback(true);
                        _purchaseCallback = null;
                    }

                    // _callSuccessWindow comes from the last BuyProduct call and is passed so the
                    // bank manager can decide whether to show its success UI.
                    _bankManager.OnSuccessBuy(() => BankPurchaseCallback(true), _callSuccessWindow);
                }
            }
            else
            {
                OnPurchaseFailed(null, PurchaseFailureReason.Unknown);
            }

            _isPurchasing = false;
            return PurchaseProcessingResult.Complete;
        }

        void ValidateCallBack(DevToDev.ReceiptVerificationStatus status)
        {
            CustomDebugLogger.DebugLogger.D(status.ToString());
        }

        private void OnVerificationComplete(DevToDev.ReceiptVerificationStatus status)
        {
        }

        private void TrackAnalyticsRealPayment(PurchaseEventArgs args, double absolutePriceInDollar)
        {
            string transactionID = args.purchasedProduct.transactionID;
            string productID = args.purchasedProduct.definition.id;
            decimal price = args.purchasedProduct.metadata.localizedPrice;
            string currencyIsoCode = args.purchasedProduct.metadata.isoCurrencyCode;
            _analyticManager.RealPayment(transactionID, price, absolutePriceInDollar, productID, currencyIsoCode, _purchaseLocation, args);
        }

        /// <summary>
        /// Called by Unity IAP and also directly from BuyProduct and ProcessPurchase. It fires the
        /// pending callback with false and clears it, then notifies the bank manager and clears
        /// _isPurchasing.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            if (product != null)
            {
            }
            else
            {
                CustomDebugLogger.DebugLogger.D(
                    $"OnPurchaseFailed: FAIL. PurchaseFailureReason: {failureReason}");
            }

            if (_purchaseCallback != null)
            {
                _purchaseCallback(false);  
                _purchaseCallback = null;
            }

            _bankManager.OnFailedBuy(() => BankPurchaseCallback(false));
            _isPurchasing = false;
        }

        /// <summary>
        /// Explicit bankData takes priority over the data stored by BuyProduct. On success it tries
        /// to buy ItemToAutoBuy with coins, selects it, and opens the success window if one is set.
        /// On failure it opens the failure window if one is set.
        /// </summary>
        public void BankPurchaseCallback(bool result, BankWindowData bankData = null)
        {
            var bankWindowData = bankData ?? _bankWindowData;

            if (bankWindowData != null)
            {
                if (result)
                {
                    if (_coinsShopManager.TryBuyItem(bankWindowData.ItemToAutoBuy))
                    {
                        _inventoryManager.TrySelectItem(bankWindowData.ItemToAutoBuy);
                        if (bankWindowData.OnSuccessItemAutoBuy != WindowId.UNDEFINED)
                        {
                            _windowsManager.Open(bankWindowData.OnSuccessItemAutoBuy, bankWindowData.OnSuccessItemData);
                        }
                    }
                }
                else
                {
                    if (bankWindowData.OnFailedAutoBuy != WindowId.UNDEFINED)
                    {
                        _windowsManager.Open(bankWindowData.OnFailedAutoBuy, bankWindowData.OnFailedItemData);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first entry of _packs and throws ArgumentOutOfRangeException if no
        /// SimplePack, Bundle or WheelOfFortune item was configured.
        /// </summary>
        public BankProductItem GetSimplePack
        {
            get { return _packs[0]; }
        }

        public bool IsBackgroundEarlyInit => true;
        
        /// <summary>
        /// Loads and deserializes the stored BankProductConfig, which Init needs, then raises
        /// OnEarlyInitEvent to signal completion.
        /// </summary>
        public void EarlyInit()
        {
            var compressedData = _localDataManager.LoadBinaryData("BankProductConfig");
            _config = _localDataManager.Deserialize<BankProductConfig>(compressedData);
            OnEarlyInitEvent(this);
        }
    }
}
