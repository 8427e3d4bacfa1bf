/*
 * Bank offer button. SetData casts its argument to BankItem and shows the label, coins, icon and
 * unlimited-lives badge. A dollar price is shown only on non-mobile platforms with an internet
 * connection. BuyCurrentPrice grants the coins and any unlimited lives, refreshes the coin panel,
 * reports the rewards to analytics and the server, and hides the spinner.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using DorbeRo.Match2;

public class PriceBankItem : BankButtonBehaviour
{
    private const string BEST_PRICE_LABEL = "BEST PRICE";
    private const string BEST_SELLER_LABEL = "BEST SELLER";

    [SerializeField] public GameObject _topUnlimLives;
    [SerializeField] public TextMeshProUGUI _liveTimeText;

    [SerializeField] private Image _icon;
    [SerializeField] private Image _labelImage;
    private BankItem _price;
    private TextMeshProUGUI _labelText;

    private void Awake()
    {
        // The label text is found once in Awake, before SetData needs it.
        _labelText = _labelImage.GetComponentInChildren<TextMeshProUGUI>();
    }

    public override void SetData(object data)
    {
        _price = (BankItem)data;
        SetId(_price.id);
        // Cleared before base.SetData. On desktop with a connection it is replaced below with "$"
        // plus realPrice.
        price.text = string.Empty;

        // The label is shown only when it is non-empty. Unknown label strings get a null sprite.
        _labelImage.gameObject.SetActive(!string.IsNullOrEmpty(_price.label));
        if (!string.IsNullOrEmpty(_price.label))
        {
            _labelImage.sprite = GetLabelSprite(_price.label);
            _labelText.text = _price.label;
        }

        base.SetData(data);

        if (ServerManager.Instance.IsActiveInternetConnection(false) && !Application.isMobilePlatform)
        {
            price.text = "$" + _price.realPrice;
        }

        // A shopItemPrices entry with the same id must exist, because FirstOrDefault would
        // otherwise return null.
        _icon.sprite = GameManager.Instance.shopItemPrices.items.FirstOrDefault(i => i.id == _price.id).icon;
        _icon.SetNativeSize();
        coins.text = _price.coins.ToString();

        if (_price.unlimLiveTime > 0)
        {
            _topUnlimLives.SetActive(true);
            // Divided by 60 and suffixed "h", so 180 shows as "3h".
            _liveTimeText.text = (_price.unlimLiveTime / 60) + "h";
        }
        else
        {
            _topUnlimLives.SetActive(false);
        }
    }
    
    public override void BuyCurrentPrice(float price)
    {
        SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");
        PurchasesController.Instance.AddCoins(_price.coins);
        BankPopUp.Instance.UpdateCoinsPanel();
        List<RewardItem> items = new List<RewardItem>();

        if (_price.unlimLiveTime > 0)
        {
            // The same duration is granted through WinItem and also recorded as a reward item for
            // reporting.
            PurchasesController.Instance.WinItem(7, _price.unlimLiveTime, false, true);
            RewardItem item = new RewardItem();
            item.id = GeneralItemId.infinityLives;
            item.quantity = _price.unlimLiveTime;
            items.Add(item);
        }

        items.Add(new RewardItem() { id = GeneralItemId.coin, quantity = _price.coins });
        AnalyticService.RewardCollect(items, AnalyticsConstantEvents.Locations.Bank);
        // The server gets both the reward list and the price passed in.
        PlayerProgressManager.Instance.ServerSendRealPurchase(items, price);
        
        LoaderScene.Instance.HideSpinLoader();
    }

    private Sprite GetLabelSprite(string label)
    {
        // Exact, case-sensitive comparison with the label constants.
        if (label.Equals(BEST_PRICE_LABEL))
        {
            return GameManager.Instance.settings.greenPriceLabel;
        }

        if (label.Equals(BEST_SELLER_LABEL))
        {
            return GameManager.Instance.settings.redPriceLabel;
        }
    
        return null;
    }
}
