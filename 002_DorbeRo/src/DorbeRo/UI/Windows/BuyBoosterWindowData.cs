/*
 * Parameters for the booster popup: the item, the window to reopen afterwards with its data, and
 * isUse, which selects use mode instead of buy mode. Sequence data is passed to the base.
 */
using Base.Managers;
using Traveling.UI.Windows;
using DorbeRo.Enums;

namespace DorbeRo.UI.Windows
{
  public class BuyBoosterWindowData : SequenceWindowData
  {
    public GeneralItemId item;
    public WindowId windowToOpenOnClose;
    public WindowData onCloseData;
    /// <summary>
    /// The constructor does not set this, so it is false until the caller assigns it after
    /// construction.
    /// </summary>
    public bool isUse;

    public BuyBoosterWindowData(GeneralItemId item, 
      WindowId windowToOpenOnClose,
      WindowData onCloseData = null,
      SequenceData data = null) : base(data)
    {
      this.item = item;
      this.windowToOpenOnClose = windowToOpenOnClose;
      this.onCloseData = onCloseData;
    }
  }
}
