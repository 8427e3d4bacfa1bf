/*
 * Base product card. Init sets a placeholder title and the store's localized price, sets a raw
 * debug price, and keeps the product and the popup. The buy button first checks the connection and
 * then asks PurchasingManager to buy the product by id, or shows the popup's no-connection message
 * when offline.
 */
using TelreVex.Wonderland;
using TMPro;
using UnityEngine;

public class BankProductView : MonoBehaviour
{
    [SerializeField] protected TextMeshProUGUI _titleText;
    [SerializeField] protected TextMeshProUGUI _buttonPriceText;
    [SerializeField] protected TextMeshProUGUI _buttonDbgPriceText;
    [SerializeField] protected Animator _animator;

    protected BankProductItem _product;
    protected BankPopUp _bankPopUp;

    public virtual void Init(BankProductItem product, BankPopUp bankPopUp)
    {
        _product = product;

        _titleText.text = "Title";

        // "--" stands in when there is no localized price string.
        _buttonPriceText.text = !string.IsNullOrEmpty(product.LocalizePrice) ? product.LocalizePrice : "--";
        // The raw price appears only when Game.Instance.ShowFps is on; otherwise the label is
        // cleared.
        _buttonDbgPriceText.text = Game.Instance.ShowFps ? Helper.RealMoneyToString(product.Price) : string.Empty;

        _bankPopUp = bankPopUp;
    }

    public void OnClickButtonBuy()
    {
        // The check reports through a callback that uses _product and _bankPopUp, so Init must run
        // before the button can work.
        ServerManager.Instance.IsActiveInternetConnection(isActiveConnection =>
        {
            if (isActiveConnection)
            {
                PurchasingManager.Instance.BuyProduct(_product.Id);
            }
            else
            {
                Debug.Log("~~~ Problem with connection ~~~");
                _bankPopUp.ShowMessage(BankPopUp.Message.NoConnection);
            }
        });
    }

    /// <summary>
    /// Enabling the animator starts its animation; cards without one stay as they are.
    /// </summary>
    public virtual void ShowAnimation()
    {
        //here enable animator for show if they exist!
        if (_animator != null)
        {
            _animator.enabled = true;
        }       
    }
}
