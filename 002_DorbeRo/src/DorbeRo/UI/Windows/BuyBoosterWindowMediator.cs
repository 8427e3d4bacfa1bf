/*
 * Runs the booster buy-or-use popup. Mediate looks up the shop item for Data.item, sets the icon
 * and shows the buy or the use button according to isUse. Both buttons raise one signal, handled
 * by OnBuyClick. That handler closes the window, then either selects the item or tries a coin
 * purchase. If the coin purchase fails, it opens the bank when purchasing is initialised, and a
 * no-connection dialog otherwise. Closing by the icon reopens the previous window.
 */
using Base.Managers;
using Injection;
using Traveling.UI.Windows;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Managers.Purchasing;
using DorbeRo.Traveling.Services;
using DorbeRo.UI.WindowsBase;
using DorbeRo.VO;

namespace DorbeRo.UI.Windows
{
  public class BuyBoosterWindowMediator : BaseWindowMediator<BuyBoosterWindowView, BuyBoosterWindowData>
  {
    [Inject] private ISpriteManager _spriteManager;
    [Inject] private IInventoryManager _inventoryManager;
    [Inject] private ICoinsShopManager _coinsShopManager;
    [Inject] private ISoundManager _soundManager;
    [Inject] private IConfirmationWindowService _confirmationWindowService;
    [Inject] private INetworkManager _networkManager;
    [Inject] private PurchasingManager _purchasingManager;

    private ShopItemVO _shopItemVo;
    
    public override void Mediate(object value)
    {
      Target.BuyClickedSignal += OnBuyClick;
      // This must run before base.Mediate, because the base calls UpdateLocales at once and
      // UpdateLocales reads _shopItemVo.
      _shopItemVo = _coinsShopManager.GetShopItem(Data.item);
      UpdateIcon();
      
      Target.BuyButtonEnabled = !Data.isUse;
      Target.UseButtonEnabled = Data.isUse;
      
      base.Mediate(value);
    }
    
    #region User actions

    private void OnBuyClick()
    {
      _soundManager.Play(AudioNames.TapButtonSound);
      // The data is kept in a local before Close, so the branches below work from this reference
      // whatever closing changes on the mediator.
      BuyBoosterWindowData motherData = Data;
      
      // Called without byIconClick, so the Close override does not reopen the previous window
      // here; each branch below decides what opens next.
      Close();
      
      if (motherData.isUse)
      {
        ProcessUse(motherData);
      }
      else
      {
        ProcessBuy(motherData);
      }
    }

    private void ProcessUse(BuyBoosterWindowData windowData)
    {
      _inventoryManager.TrySelectItem(windowData.item, 1);
      OpenPreviousWindow(windowData);
    }
    
    private void ProcessBuy(BuyBoosterWindowData windowData)
    {
      // On success one unit of the booster is selected. The follow-up window opens directly with
      // the caller's onCloseData, unlike OpenPreviousWindow, which would build fresh data.
      if (_coinsShopManager.TryBuyBooster(windowData.item))
      {
        _inventoryManager.TrySelectItem(windowData.item, 1);

        if (windowData.windowToOpenOnClose != WindowId.UNDEFINED)
        {
          windows.Open(windowData.windowToOpenOnClose, windowData.onCloseData);
        }
      }
      else
      {
        if (_purchasingManager.IsInit)
        {
          // The bank receives this popup's id and data along with the return target and its data.
          windows.Open(WindowId.BANK,
            new BankWindowData(windowData.item, windowData.windowToOpenOnClose, WindowId.BUY_BOOSTER, windowData.onCloseData, windowData,
              Locations.BuyBooster));
        }
        else
        {
          // The dialog's callback reopens the previous window with the same data.
          _confirmationWindowService.OpenNoInternetConnectionWindow(
            () => { OpenPreviousWindow(windowData); }
          );
        }
      }
    }

    #endregion

    #region Unity lifecycle

    protected override void Close(bool byIconClick = false)
    {
      // Only icon closes reopen the previous window; the plain Close() in OnBuyClick skips this.
      if (byIconClick)
      {
        OpenPreviousWindow(Data);
      }

      base.Close(byIconClick);
    }

    public override void Back(bool byEscapeClick = false)
    {
      if (byEscapeClick)
      {
        OpenPreviousWindow(null);
      }

      base.Back(byEscapeClick);
    }
    
    private void OpenPreviousWindow(BuyBoosterWindowData windowData)
    {
      // With null data or an UNDEFINED target, nothing opens.
      if (windowData != null && windowData.windowToOpenOnClose != WindowId.UNDEFINED)
      {
        WindowData previousWindowData = null;
        // Only LEVEL_START gets data, rebuilt to carry this popup's sequence; every other target
        // opens with null data, not onCloseData.
        if (windowData.windowToOpenOnClose == WindowId.LEVEL_START)
        {
          previousWindowData = new LevelStartWindowData {Sequence = windowData.Sequence};
        }
        
        windows.Open(windowData.windowToOpenOnClose, previousWindowData);
      }
    }

    #endregion

    #region Update data

    protected override void UpdateLocales()
    {
      base.UpdateLocales();
      
      Target.SetTitleText(localizationManager.Localize(_shopItemVo.visibleName, LocalesCategory.BuyBooster));
      Target.SetMainText(localizationManager.Localize(_shopItemVo.description, LocalesCategory.BuyBooster));
      Target.SetUseItText(localizationManager.Localize("UseIt", LocalesCategory.Default));
      // For example, quantity 3 gives "x3".
      Target.SetCountText("x" + _shopItemVo.quantity);
      Target.SetPriceText(_shopItemVo.cost.ToString());
    }

    private void UpdateIcon()
    {
      // Items not listed leave the icon as it was.
      switch (Data.item)
      {
        case GeneralItemId.BombBooster:
          Target.SetIcon(_spriteManager.GetSprite("ICON_BOMB_FRAME"));
          break;
        case GeneralItemId.LineBooster:
          Target.SetIcon(_spriteManager.GetSprite("ICON_LINE_FRAME"));
          break;
        case GeneralItemId.ColorBombBooster:
          Target.SetIcon(_spriteManager.GetSprite("ICON_COMPAS_FRAME"));
          break;
        case GeneralItemId.Eraser:
          Target.SetIcon(_spriteManager.GetSprite("SHOP_HAMMER"));
          break;
        case GeneralItemId.ColorMagnet:
          Target.SetIcon(_spriteManager.GetSprite("SHOP_MAGNET"));
          break;
        case GeneralItemId.RollingPin:
          Target.SetIcon(_spriteManager.GetSprite("SHOP_ROLLING"));
          break;
        case GeneralItemId.BoxOfSoda:
          Target.SetIcon(_spriteManager.GetSprite("SHOP_BOX"));
          break;
      }
    }

    #endregion
  }
}
