/*
 * Shop card for bundle-style products that extends BankProductView with a coin label, a sale tag,
 * a debug price label and several image slots. A mediator fills these through the public
 * accessors. Reward item views are reparented under the stuff root, and the debug price label is
 * hidden as soon as the component starts.
 */
using Base.Managers;
using Base.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.UI.Windows;

public class BankProductBundleView : BankProductView
{
    [SerializeField] protected Transform _stuffRoot;
    [SerializeField] protected TextOverride _textCoins;
    [SerializeField] protected TextOverride _textSale;
    [SerializeField] protected TextOverride _textDebugPrice;
    [SerializeField] protected ImageOverride _imgBack;
    [SerializeField] protected ImageOverride _imgCaptionBackLeft;
    [SerializeField] protected ImageOverride _imgCaptionBackRight;
    [SerializeField] protected ImageOverride _imgBundle;
    [SerializeField] protected GameObject _saleTagGo;

    private ISpriteManager _spriteManager;

    public TextOverride TextCoins => _textCoins;

    public ImageOverride ImgBundle => _imgBundle;

    public ImageOverride ImgBack => _imgBack;

    public ImageOverride ImgCaptionBackLeft => _imgCaptionBackLeft;

    public ImageOverride ImgCaptionBackRight => _imgCaptionBackRight;

    private void Start()
    {
        // Because the label is deactivated on Start, text written through DebugPrice stays hidden
        // unless something activates that object again.
        _textDebugPrice.gameObject.SetActive(false);
    }

    public void SetSpriteManager(ISpriteManager spriteManager)
    {
        _spriteManager = spriteManager;
    }

    public void AddStuffItem(DorbeRo.UI.Windows.BankProductStuffView item)
    {
        item.transform.SetParent(_stuffRoot);
        // SetParent without a second argument keeps world position and rescales to match the new
        // parent, so local scale is reset afterwards to keep the item at unit size.
        item.transform.localScale = Vector3.one;
    }

    public void ShowDiscount(string text)
    {
        // A null or empty discount string hides the sale tag, but the text is still assigned in
        // either case.
        _saleTagGo.SetActive(!string.IsNullOrEmpty(text));
        _textSale.text = text;
    }

    public string DebugPrice
    {
        set => _textDebugPrice.text = value;
    }
}
