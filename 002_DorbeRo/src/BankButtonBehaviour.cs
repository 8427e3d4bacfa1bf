/*
 * Base UI button for one bank offer: pressing it plays a click sound, and clicking it does nothing
 * while the internet check fails. Otherwise, on mobile it starts a store purchase, and on other
 * platforms it calls BuyCurrentPrice(0) at once. On mobile, SucceededPurchase is subscribed to
 * InAppController.PurchaseComplete after the purchase starts. That handler hides the spinner,
 * unsubscribes itself, calls BuyCurrentPrice with the store price only on success, and then calls
 * IsFinishPurchaseOperation. Subclasses pick the product through SetId and override the two
 * virtual hooks, while the pricing helpers build currency and pre-sale strings from _priceInfo
 * when it holds store data.
 */
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class BankButtonBehaviour : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] protected TextMeshProUGUI coins;
    [SerializeField] protected TextMeshProUGUI price;

    /// <summary>
    /// Store product id set by SetId; it is passed to StartPurchase and compared with
    /// _priceInfo.productID before a price is shown.
    /// </summary>
    private string _idPurchase;
    private BankInformation _priceInfo;

    /// <summary>
    /// Clears the price label and then refills it from _priceInfo; the data argument is not read
    /// here.
    /// </summary>
    public virtual void SetData(object data)
    {
        price.text = string.Empty;
        LoadProductInformation();
    }
    public virtual void BuyCurrentPrice(float price)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!ServerManager.Instance.IsActiveInternetConnection())
        {
            return;
        }

        if (Application.isMobilePlatform)
        {
            // Blocks a second purchase while the store is still handling one.
            if (InAppController.Instance.isPurchaseActive)
            {
                CustomDebugLogger.DebugLogger.D("isPurchaseActive ", CustomDebugLogger.LogColor.Grey, CustomDebugLogger.LogTags.InAppPurchasing);
                return;
            }

            LoaderScene.Instance.ShowSpinLoader();

            CustomDebugLogger.DebugLogger.D("~~~ InApp: StartPurchase - " + _idPurchase,
                CustomDebugLogger.LogColor.Grey, CustomDebugLogger.LogTags.InAppPurchasing);
            InAppController.Instance.StartPurchase(_idPurchase);
            // Subscribed after StartPurchase, and SucceededPurchase removes itself, so each
            // started purchase has one handler for its one completion.
            InAppController.Instance.PurchaseComplete += SucceededPurchase;
        }
        else
        {
            // Off mobile the grant runs straight away with price 0, without any store.
            BuyCurrentPrice(0);
        }
    }

    void SucceededPurchase(bool isSucceeded)
    {
        LoaderScene.Instance.HideSpinLoader();
        // Unsubscribing here keeps a later purchase from another button from running this button's
        // grant again.
        InAppController.Instance.PurchaseComplete -= SucceededPurchase;
        if (isSucceeded)
        {
            BuyCurrentPrice((float)_priceInfo.price);
        }

        // Runs for both outcomes so subclasses can react to failure as well as success.
        IsFinishPurchaseOperation(isSucceeded);
    }

    protected virtual void IsFinishPurchaseOperation(bool isSucceeded)
    {

    }

    /// <summary>
    /// Maps a tier key from config to an IDPurchase constant and returns it; an unknown key leaves
    /// _idPurchase at its previous value, which is null before any match.
    /// </summary>
    protected string SetId(string id)
    {
        switch (id)
        {
            case "tier1":
                _idPurchase = IDPurchase.TIRE_1;
                break;
            case "tier5":
                _idPurchase = IDPurchase.TIRE_2;
                break;
            case "tier10":
                _idPurchase = IDPurchase.TIRE_3;
                break;
            case "tier20":
                _idPurchase = IDPurchase.TIRE_4;
                break;
            case "tier50":
                _idPurchase = IDPurchase.TIRE_5;
                break;
            case "tier60":
                _idPurchase = IDPurchase.TIRE_6;
                break;
            case "dealpack1":
                _idPurchase = IDPurchase.DEAL1;
                break;
            case "dealpack2":
                _idPurchase = IDPurchase.DEAL2;
                break;
            case "fo1":
                _idPurchase = IDPurchase.FIRST_DEPOSIT_PROMO_1;
                break;
            case "fo2":
                _idPurchase = IDPurchase.FIRST_DEPOSIT_PROMO_2;
                break;
        }

        return _idPurchase;
    }

    private void LoadProductInformation()
    {
        if(ServerManager.Instance.IsActiveInternetConnection(false))
            if (Application.isMobilePlatform)
            {
                // The store price is shown only when the loaded store info belongs to this
                // button's product; += appends to the empty text that SetData left.
                if (_priceInfo != null && !string.IsNullOrEmpty(_priceInfo.productID) &&
                    _priceInfo.productID == _idPurchase)
                {
                    price.text += _priceInfo.priceString;
                }
                else
                {
                    price.text = string.Empty;
                }
            }
    }
    /// <summary>
    /// Removes the numeric price from the store price string to leave the currency part, e.g.
    /// "$4.99" with a price printing as "4.99" gives "$"; without store data it returns "$".
    /// </summary>
    protected string GetCurrencyName()
    {
        string currentCurrency = "$";
        if (_priceInfo != null && !string.IsNullOrEmpty(_priceInfo.priceString))
        {
            currentCurrency = _priceInfo.priceString.Replace(_priceInfo.price.ToString(), string.Empty);
        }

        return currentCurrency;
    }

    /// <summary>
    /// Rebuilds the price before a discount of percent: it takes the store price if positive, else
    /// priceInEditor, and divides it by (1 - percent/100). For example, 4.99 at 50 percent gives
    /// 9.98.
    /// </summary>
    protected string GetNewPriceWithPercent(float percent, float priceInEditor)
    {
        float afterSaleValue = priceInEditor;
        if (_priceInfo != null && _priceInfo.price > 0)
        {
            afterSaleValue = _priceInfo.price;
        }

        float beforeSaleValueWithCents = afterSaleValue * 100 / (100 - percent);

        // When the fractional part is exactly 0.98f, one cent is added, so 9.98 becomes 9.99.
        if (beforeSaleValueWithCents - (int)beforeSaleValueWithCents == 0.98f)
        {
            beforeSaleValueWithCents += 0.01f;
        }

        // The "N" format with invariant culture gives two decimals and comma group separators,
        // e.g. "9.99" or "1,234.50".
        var beforeSaleString = beforeSaleValueWithCents.ToString("N", CultureInfo.InvariantCulture);
        if (_priceInfo != null && !string.IsNullOrEmpty(_priceInfo.priceString))
        {
            var priceStr = _priceInfo.price.ToString();
            // A comma in the store string is treated as a comma-decimal locale: both numbers
            // switch to commas, and ",00" is removed from _priceInfo.priceString itself, which
            // changes the stored value.
            if (_priceInfo.priceString.Contains(","))
            {
                beforeSaleString = beforeSaleString.Replace('.', ',');
                priceStr = priceStr.Replace('.', ',');
                _priceInfo.priceString = _priceInfo.priceString.Replace(",00", string.Empty);
            }

            // Puts the pre-sale number in place of the current one inside the store string,
            // keeping the store's currency layout.
            beforeSaleString = _priceInfo.priceString.Replace(priceStr, beforeSaleString);
        }
        else if (Application.isMobilePlatform)
        {
            // On mobile without store data, a placeholder is shown instead of an editor price.
            beforeSaleString = "--";
        }
        else
        {
            beforeSaleString += GetCurrencyName();
        }

        return beforeSaleString;
    }

}
