/*
 * View for the booster popup. It has setters for the icon and texts, toggles that show either the
 * buy or the use button, and one BuyClickedSignal that both buttons feed while the view is
 * enabled. The mediator therefore tells the two buttons apart only by its data.
 */
using Base.UI;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Utils.Buttons;

namespace DorbeRo.UI.Windows
{
  public class BuyBoosterWindowView : BaseLevelWindowView
  {
    [SerializeField] private ButtonBehaviour _buyButton;
    [SerializeField] private ButtonLabel _useButton;
    [SerializeField] private ImageOverride _icon;
    [SerializeField] private TextOverride _priceText;
    [SerializeField] private TextOverride _mainText;
    [SerializeField] private TextOverride _titleText;
    [SerializeField] private TextOverride _countText;
    
    /// <summary>
    /// One signal is shared by both buttons; the listener attaches to it, not to a specific button.
    /// </summary>
    private readonly OneListener _buyClickedSignal = new OneListener();

    public event System.Action BuyClickedSignal
    {
      add => _buyClickedSignal.Add(value);
      remove => _buyClickedSignal.Remove(value);
    }

    public void SetIcon(AsyncSprite icon)
    {
      _icon.AsyncSprite = icon;
    }
    
    public void SetPriceText(string text)
    {
      _priceText.text = text;
    }
    
    public void SetMainText(string text)
    {
      _mainText.text = text;
    }
    
    public void SetTitleText(string text)
    {
      _titleText.text = text;
    }

    public void SetCountText(string text)
    {
      _countText.text = text;
    }

    public void SetUseItText(string text)
    {
      _useButton.Text = text;
    }

    public bool BuyButtonEnabled
    {
      // This hides the whole button object rather than just disabling it.
      set => _buyButton.gameObject.SetActive(value);
    }

    public bool UseButtonEnabled
    {
      set => _useButton.gameObject.SetActive(value);
    }

    protected override void OnEnable()
    {
      base.OnEnable();
      // Both buttons raise the same signal.
      _buyButton.AddClickListener(_buyClickedSignal);
      _useButton.AddClickListener(_buyClickedSignal);
    }

    protected override void OnDisable()
    {
      base.OnDisable();
      _buyButton.RemoveClickListener(_buyClickedSignal);
      _useButton.RemoveClickListener(_buyClickedSignal);
    }
  }
}
