/*
 * Shows the clan popup on mediation. When the data asks for it, the clan manager is first told to
 * show its no-more-lives view, and that request is reset on unmediation.
 */
using Injection;
using DorbeRo.Managers;
using Traveling.UI.Windows;
using DorbeRo.Enums;

namespace DorbeRo.UI.Windows
{
  public class ClanSystemWindowMediator : BaseWindowMediatorLight<ClanSystemWindowView, ClanSystemWindowData>
  {
    [Inject] private IClanManager _clanManager;

    #region Unity lifecycle

    public override void OnMediate()
    {
      // The window can open without data; null is treated as not requesting the no-more-lives
      // view.
      if (Data != null && Data.ShowNoMoreLives)
      {
        _clanManager.ShowWindowNoMoreLives();
      }
      
      Target.ClanSystemPopup.Show();
    }

    public override void OnUnMediate()
    {
      _clanManager.ResetWindowNoMoreLives();
    }

    protected override void Close(bool byIconClick = false)
    {
      base.Close(byIconClick);
    }

    #endregion
  }
}
