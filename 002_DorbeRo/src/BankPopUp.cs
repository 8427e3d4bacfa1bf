/*
 * Shop popup that lists purchasable products. Show rebuilds the list from
 * PurchasingManager.ProductItemList, creating a pack or bundle view per item and hiding items not
 * marked visible until "more offers" reveals them. If purchasing is not initialized, it either
 * reinitializes in a coroutine and rebuilds, or shows the no-connection message when offline.
 * Closing the popup, or completing a pending booster purchase, pops entries from
 * ShopManager.previosStates, a stack of states to return to. It also supplies the content and
 * background sprites that the product views ask for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TelreVex.MagicBakery;
using TelreVex.Wonderland;
using ExtensionMethods;
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2;

[Serializable]
public class PriceBank
{
    /// <summary>
    /// Coin amount and price paired with the text labels that show them.
    /// </summary>
    public int quantityCoin;
    public float many;
    public Text cointText;
    public Text manyText;
}

public class BankPopUp : BehaviourPopUp
{
    /// <summary>
    /// Each member's numeric value is an index into _messages (Success 0 through Idle 4), so that
    /// list must keep the same order.
    /// </summary>
    public enum Message
    {
        Success,
        Failed,
        NoConnection,
        Waiting,
        Idle
    }

    [SerializeField] private TextMeshProUGUI _txtCoins;
    [SerializeField] private TextMeshProUGUI _bankTitle;
    [SerializeField] private Transform _content;
    [SerializeField] private GameObject _buttonPanel;
    [SerializeField] private TextMeshProUGUI _moreOffersButtonText;
    [SerializeField] private GameObject _messageHandle;
    [SerializeField] private List<GameObject> _messages;
    [SerializeField] private GameObject _templatePack;
    [SerializeField] private GameObject _templateBundle;
    [SerializeField] private GameObject _templateStuff;

    [Space]
    [Header("Bank product stuff images")]
    [SerializeField] private Sprite _imgCoins;
    [SerializeField] private Sprite _imgRoket;
    [SerializeField] private Sprite _imgBomb;
    [SerializeField] private Sprite _imgCompass;
    [SerializeField] private Sprite _imgHammer;
    [SerializeField] private Sprite _imgColorMagnet;
    [SerializeField] private Sprite _imgCrossFireworks;
    [SerializeField] private Sprite _imgRocketMaker;
    [SerializeField] private Sprite _imgEndlessLife;

    [Space]
    [Header("Bank product back images")]
    [SerializeField] private List<Sprite> _imgBundleBackList;

    [Space]
    [SerializeField] private Sprite _imgBeginnerBundleBackSprite;
    [SerializeField] private Sprite _imgBeginnerBundleCaptionSprite;

    public Sprite ImgBeginnerBundleBackSprite
    {
        get { return _imgBeginnerBundleBackSprite; }
    }

    public Sprite ImgBeginnerBundleCaptionSprite
    {
        get { return _imgBeginnerBundleCaptionSprite; }
    }

    /// <summary>
    /// Maps "bundle0" to "bundle5" onto positions 0 to 5 of _imgBundleBackList, and any other id
    /// gives null. The list needs at least six entries for those ids.
    /// </summary>
    public Sprite GetBundleBack(string bundleId)
    {
        switch (bundleId)
        {
            case "bundle0":
                return _imgBundleBackList[0];

            case "bundle1":
                return _imgBundleBackList[1];
                
            case "bundle2":
                return _imgBundleBackList[2];

            case "bundle3":
                return _imgBundleBackList[3];

            case "bundle4":
                return _imgBundleBackList[4];

            case "bundle5":
                return _imgBundleBackList[5];

            default:
                return null;
        }
    }

    private static BankPopUp _instance;

    /// <summary>
    /// Returns the cached instance while the Unity object is alive; otherwise it searches the scene
    /// and caches the result, which may be null.
    /// </summary>
    public static BankPopUp Instance
    {
        get
        {
            var instance = _instance ? _instance : FindObjectOfType<BankPopUp>();
            _instance = instance;
            return instance;
        }
    }

    private bool _enabelClick = true;
    private BankData _bankData;

    private RectTransform _contentRT;

    /// <summary>
    /// Set by "more offers" so that a rebuild in UpdateContenet shows the hidden offers again; Init
    /// clears it.
    /// </summary>
    private bool _isAdvancedMode;

    private readonly List<BankProductView> _bankProductList = new List<BankProductView>();

    public override void Show()
    {
        // The content is built before base.Show. OnReturnClick is added here and removed in Hide,
        // so each Show needs a matching Hide to avoid a doubled handler.
        Init();

        InputListener.OnReturn += OnReturnClick;
        UpdateCoinsPanel();
        
        UpdateLocales();
        EnabledPopUp();
        
        base.Show();

        // When purchasing is not ready, ReInitPopUp builds the list again once initialization
        // finishes; without a connection, the no-connection message is shown instead.
        if (!PurchasingManager.Instance.IsInit)
        {
            if (ServerManager.Instance.IsActiveInternetConnection(false))
            {
                StartCoroutine(ReInitPopUp());
            }
            else
            {
                ShowMessage(Message.NoConnection);
            }
        }

        AnalyticService.WindowOpen(AnalyticsConstantEvents.Locations.Shop.ToString());
    }

    private IEnumerator ReInitPopUp()
    {
        yield return StartCoroutine(PurchasingManager.Instance.InitializePurchasing());

        // After the init coroutine returns, this polls once per frame until IsInit is set; if it
        // never is, the coroutine keeps waiting.
        while (!PurchasingManager.Instance.IsInit)
        {
            yield return null;
        }

        Init();
    }

    private IEnumerator _waitLoadPurchaseInfo;

    /// <summary>
    /// On mobile, this rechecks at each end of frame until every purchase index has non-empty price
    /// info. Off mobile it leaves the loop at once. It then hides the spinner and clears the stored
    /// handle before calling InitPopUp.
    /// </summary>
    private IEnumerator WaitInitPurchaseInfo()
    {
        bool isEmptyInfo;

        do
        {
            isEmptyInfo = false;

            if (!Application.isMobilePlatform)
            {
                break;
            }

            for (var i = 0; i < InAppController.Instance.purchasesCount; i++)
            {
                var info = InAppController.Instance.GetBankInformation(i);
                if (info != null && !string.IsNullOrEmpty(info.priceString))
                {
                    continue;
                }

                isEmptyInfo = true;
                break;
            }

            yield return new WaitForEndOfFrame();
        } while (isEmptyInfo);

        LoaderScene.Instance.HideSpinLoader();
        _waitLoadPurchaseInfo = null;
        InitPopUp();
    }

    private void InitPopUp()
    {
    }

    public override void Hide()
    {
        InputListener.OnReturn -= OnReturnClick;

        base.Hide();
    }

    private void OnEnable()
    {
        LocaleManager.Instance.OnLocaleChangedEvent += UpdateLocales;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        LocaleManager.Instance.OnLocaleChangedEvent -= UpdateLocales;
        // The popup's position is reset to the origin each time it is disabled.
        transform.position = Vector3.zero;
    }

    private void EnablePopUp()
    {
        UpdateCoinsPanel();

        if (_bankData == null)
        {
            var bankData = LocalDataManager.LoadData("BankData");
            _bankData = DataConvert.Deserialize<BankData>(bankData);
        }
    }

    /// <summary>
    /// If return states are stacked, the popup goes back to the most recent one and removes it
    /// instead of closing. Only with an empty stack does it clear the pending booster and close
    /// normally.
    /// </summary>
    public override void CloseButton()
    {
        var shopManager = ShopManager.Instance;
        if (shopManager.previosStates != null && shopManager.previosStates.Count > 0)
        {
            var state = shopManager.previosStates[shopManager.previosStates.Count - 1];
            StateManager.Instance.ChangeState(state);
            shopManager.previosStates.Remove(state);
        }
        else
        {
            shopManager.idCurrentBooster = GeneralItemId.None;
            base.CloseButton();
        }
    }

    /// <summary>
    /// If a booster is pending and can now be bought, it is bought with game currency, and buying
    /// steps5 also records the extra moves. The pending id is then cleared, and the return stack is
    /// popped. First, the top entry is dropped if it is one of the four listed popups, and then one
    /// more entry is dropped. Example: [Map, LevelPrelose] loses LevelPrelose and then Map, leaving
    /// it empty. The coin label is refreshed in every case.
    /// </summary>
    public void UpdatePopUp()
    {
        var shopManager = ShopManager.Instance;
        if (shopManager.idCurrentBooster != GeneralItemId.None && PurchasesController.Instance.IsCanBuyItem((int) shopManager.idCurrentBooster))
        {
            PurchasesController.Instance.BuyItem((int) shopManager.idCurrentBooster, false);
            if (shopManager.idCurrentBooster == GeneralItemId.steps5)
            {
                var stepsPrice = PurchasesController.Instance.ItemPrice((int) GeneralItemId.steps5);
                AnalyticService.ExtraMoves(stepsPrice);
                MatchManager.Instance.LevelAttemptInfoMediator.AddSteps++;
            }

            shopManager.idCurrentBooster = GeneralItemId.None;

            if (shopManager.previosStates.Count > 0)
            {
                if (shopManager.previosStates[shopManager.previosStates.Count - 1] == StateType.BuyBooster ||
                    shopManager.previosStates[shopManager.previosStates.Count - 1] == StateType.LevelPrelose ||
                    shopManager.previosStates[shopManager.previosStates.Count - 1] == StateType.NoMoreLives ||
                    shopManager.previosStates[shopManager.previosStates.Count - 1] == StateType.QuickTip)
                {
                    shopManager.previosStates.RemoveAt(shopManager.previosStates.Count - 1);
                }
            }

            if (shopManager.previosStates.Count > 0)
            {
                var tmp = shopManager.previosStates[shopManager.previosStates.Count - 1];
                shopManager.previosStates.Remove(tmp);
            }
        }

        UpdateCoinsPanel();
    }

    public void UpdateCoinsPanel()
    {
        var playerProgressManager = PlayerProgressManager.Instance;

        var coins = playerProgressManager.progress.coins;

        _txtCoins.text = Helper.GameMoneyToString(coins);
    }

    private void UpdateLocales()
    {
        _bankTitle.text = "BankTitle".Localize(LocalesCategory.Bank);
        _moreOffersButtonText.text = "MoreOffersButtonText".Localize(LocalesCategory.Bank);
    }

    /// <summary>
    /// Every message is hidden first, and then only the one at the enum's index is shown. Idle does
    /// not turn on the message handle, but its object at index 4 is still activated if the list has
    /// one.
    /// </summary>
    public void ShowMessage(Message messageType)
    {
        _enabelClick = true;

        foreach (var message in _messages)
        {
            message.SetActive(false);
        }

        if (messageType != Message.Idle)
        {
            _messageHandle.SetActive(true);
        }

        var index = (int) messageType;
        if (index < _messages.Count)
        {
            _messages[index].SetActive(true);
        }
    }

    public void OnClickHideMessage()
    {
        _messageHandle.SetActive(false);
        // Closing a message rebuilds the product list, keeping more-offers mode if it was on.
        UpdateContenet();
    }

    public void OnClickMoreOffers()
    {
        _isAdvancedMode = true;
        _buttonPanel.SetActive(false);
        // Only the first reveal after pressing the button plays the views' show animation.
        ShowMoreOffers(true);
    }

    private void Init()
    {
        _buttonPanel.SetActive(true);
        _isAdvancedMode = false;
        Fill(_content);
    }

    private void UpdateContenet()
    {
        Fill(_content);
        if (_isAdvancedMode)
        {
            ShowMoreOffers();
        }
    }

    private void ShowMoreOffers(bool enableAnimation = false)
    {
        foreach (var productView in _bankProductList)
        {
            // Views that are already active are left alone, so the animation plays only for offers
            // that were hidden.
            if (!productView.gameObject.activeSelf)
            {
                productView.gameObject.SetActive(true);
                if (enableAnimation)
                {
                    productView.ShowAnimation();
                }
            }
        }
    }

    /// <summary>
    /// Clears the old views and children, then builds one view per product in list order. The pack
    /// and bundle branches differ only in the template and component type.
    /// </summary>
    private void Fill(Transform root)
    {
        _bankProductList.Clear();

        Helper.ClearChildren(_content);

        var productList = PurchasingManager.Instance.ProductItemList;
        foreach (var productItem in productList)
        {
            switch (productItem.Type)
            {
                case BankProductItem.EType.Pack:
                    BankProductView view = Instantiate(_templatePack).GetComponent<BankProductPackView>();
                    view.Init(productItem, this);
                    _bankProductList.Add(view);
                    // SetParent keeps the world transform by default, so the scale is reset to one
                    // afterwards to undo any change caused by the parent's scale.
                    view.transform.SetParent(root);
                    view.transform.localScale = Vector3.one;
                    view.gameObject.SetActive(productItem.IsVisible);
                    break;

                case BankProductItem.EType.Bundle:
                    view = Instantiate(_templateBundle).GetComponent<BankProductBundleView>();
                    view.Init(productItem, this);
                    _bankProductList.Add(view);
                    view.transform.SetParent(root);
                    view.transform.localScale = Vector3.one;
                    view.gameObject.SetActive(productItem.IsVisible);
                    break;

                // Promo items get no view in this list.
                case BankProductItem.EType.Promo:
                    break;
            }
        }
    }

    public GameObject GetTemplateBundlePrefab()
    {
        return _templateStuff;
    }

    /// <summary>
    /// Gives the icon for each listed content type and null for any other.
    /// </summary>
    public Sprite GetStuffImage(BankProductItem.EStuffType type)
    {
        switch (type)
        {
            case BankProductItem.EStuffType.Coins: return _imgCoins;
            case BankProductItem.EStuffType.Roket: return _imgRoket;
            case BankProductItem.EStuffType.Bomb: return _imgBomb;
            case BankProductItem.EStuffType.Compass: return _imgCompass;
            case BankProductItem.EStuffType.Hammer: return _imgHammer;
            case BankProductItem.EStuffType.ColorMagnet: return _imgColorMagnet;
            case BankProductItem.EStuffType.CrossFireworks: return _imgCrossFireworks;
            case BankProductItem.EStuffType.RocketMaker: return _imgRocketMaker;
            case BankProductItem.EStuffType.EndlessLife: return _imgEndlessLife;
        }

        return null;
    }
}
