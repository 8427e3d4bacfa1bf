/*
 * Game-level base window view that adds an optional notch transform and turns the show and hide
 * animations on exactly when an animator is assigned.
 */
using Base.UI;
using Base.UI.MessageSystem;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.Windows
{
  public class BaseWindowView : Base.UI.BaseWindowView
  {
    [SerializeField] private Transform _notch;

    public override void Initialize()
    {
      base.Initialize();
      
      // Set after base.Initialize, so these values replace whatever the base set; without
      // _showHideAnimator both animations are off.
      _hasShowAnimation = _showHideAnimator != null;
      _hasHideAnimation = _showHideAnimator != null;
    }

    public Transform Notch
    {
      get { return _notch; }
    }

    protected override void OnEnable()
    {
      base.OnEnable();
    }
    
    protected override void OnDisable()
    {
      base.OnDisable();
    }
  }
}
