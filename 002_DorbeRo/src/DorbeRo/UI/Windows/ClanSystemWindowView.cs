/*
 * Clan window view that exposes its popup and uses the shared SHOW and HIDE animation names.
 */
using UnityEngine;
using DorbeRo.Constants;

namespace DorbeRo.UI.Windows
{
  public class ClanSystemWindowView : BaseWindowView
  {
    [SerializeField] private ClanSystemPopup _clanSystemPopup;

    public ClanSystemPopup ClanSystemPopup
    {
      get { return _clanSystemPopup; }
    }
    
    protected override string ShowAnimationName
    {
      get { return AnimationConstants.SHOW; }
    }

    protected override string HideAnimationName
    {
      get { return AnimationConstants.HIDE; }
    }

    protected override void OnEnable()
    {
      base.OnEnable();
    }

    protected override void OnDisable()
    {
      base.OnDisable();
    }

    /// <summary>
    /// Null-guarded wrapper around the popup's Show; it does nothing when no popup is assigned.
    /// </summary>
    public void Show()
    {
      if (_clanSystemPopup != null)
      {
        _clanSystemPopup.Show();
      }
    }
  }
}
