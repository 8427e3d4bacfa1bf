/*
 * Two generic base mediators for game windows. BaseWindowMediator plays sounds on show, hide and
 * icon close, and toggles the notch according to the device. It also subscribes UpdateLocales to
 * language changes and calls it once right after base.Mediate, so derived classes fill their texts
 * there and refresh on a language change. BaseWindowMediatorLight adds OnMediate and OnUnMediate
 * hooks that run after the base mediate and unmediate.
 */
using Base;
using Base.Managers;
using Base.UI;
using Base.UI.MessageSystem;
using Injection;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;

namespace Traveling.UI.Windows
{
  public class BaseWindowMediator<T, Z> : Base.UI.BaseWindowMediator<T, Z> where T : DorbeRo.UI.Windows.BaseWindowView where Z : WindowData
  {
    [Inject] private ISoundManager _soundManager;
    [Inject] protected ITBLocalizationManager localizationManager;
    protected ITBLocalizationManager LocalizationManager => localizationManager;
    [Inject] protected IGameManager gameManager;
    
    public override void Mediate(object value)
    {
      base.Mediate(value);

      // This uses Unity's object truthiness; windows without a notch skip the toggle.
      if (Target.Notch)
      {
        Target.Notch.gameObject.SetActive(gameManager.HasNotch);
      }
      
      localizationManager.OnChange += UpdateLocales;
      // Called immediately so texts are filled when the window opens. Any state UpdateLocales
      // reads must therefore be ready before a subclass calls base.Mediate.
      UpdateLocales();
    }
    
    public override void UnMediate()
    {
      base.UnMediate();
      localizationManager.OnChange -= UpdateLocales;
    }
    
    protected virtual void UpdateLocales()
    {
    }
    
    public override void ShowStart()
    {
      _soundManager.Play(AudioNames.PopUpOpenSound);
      base.ShowStart();
    }

    public override void HideStart()
    {
      _soundManager.Play(AudioNames.PopUpCloseSound);
      base.HideStart();
    }
    
    protected override void Close(bool byIconClick = false)
    {
      if (byIconClick)
      {
        // The tap sound plays only for icon closes; the close sound itself comes from HideStart.
        _soundManager.Play(AudioNames.TapButtonSound);
      }
      base.Close(byIconClick);
    }
  }
  
  public class BaseWindowMediatorLight<T, Z> : BaseWindowMediator<T, Z> where T : DorbeRo.UI.Windows.BaseWindowView where Z : WindowData
  {
    public virtual void OnMediate()
    {
    }

    public virtual void OnUnMediate()
    {
    }

    private class SubscribePair
    {
      private System.Action _actionList;
      private readonly System.Action _action;

      public SubscribePair(System.Action actionList, System.Action action)
      {
        _actionList = actionList;
        _action = action;
      }

      public void Subscribe()
      {
        if(_actionList == null || _action == null){ return; }

        _actionList += _action;
      }

      public void UnSubscribe()
      {
        if(_actionList == null || _action == null){ return; }

        _actionList -= _action;
      }
    }

    #region Base
    
    public override void Mediate(object value)
    {
      base.Mediate(value);
      // OnMediate runs after full base mediation, so the notch and the initial locales are already
      // applied.
      OnMediate();
    }
    
    public override void UnMediate()
    {
      base.UnMediate();
      OnUnMediate();
    }
    
    #endregion
  }
}
