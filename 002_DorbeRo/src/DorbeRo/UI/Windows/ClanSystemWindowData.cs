/*
 * Data for the clans window. The constructor binds it to WindowId.CLANS and records whether the
 * no-more-lives view should be shown.
 */
using Base.Managers;
using Traveling.UI.Windows;

namespace DorbeRo.UI.Windows
{
  public class ClanSystemWindowData : SequenceWindowData
  {
    public bool ShowNoMoreLives { get; private set; }

    public ClanSystemWindowData(bool showNoMoreLives = false)
    {
      SetWindow(WindowId.CLANS);
      ShowNoMoreLives = showNoMoreLives;
    }
  }
}
