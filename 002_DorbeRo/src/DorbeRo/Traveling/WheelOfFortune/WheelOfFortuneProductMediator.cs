/*
 * Drives the wheel-of-fortune product tile inside the bank window. On mediation it picks a wheel
 * sprite from the manager's state and fills the texts, button look and cooldown timer. It then
 * listens to the view's spin click and to the manager's change and timer events. A click (unless
 * spins are spent) drops those listeners, closes the bank and opens the wheel window with the
 * product item. A one-shot CLOSE handler restores the listeners and refreshes the tile when the
 * wheel window closes. UnMediate removes every listener, including that pending CLOSE handler.
 */
using Base.Managers;
using Base.UI.MessageSystem;
using Injection;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;
using DorbeRo.Utils.Time;

namespace DorbeRo.Traveling.WheelOfFortune
{
  public class WheelOfFortuneProductMediator : BaseMediatorWithData<WheelOfFortuneProductView, WheelOfFortuneProductData>
  {
    [Inject] private IWheelOfFortuneManager _wheelOfFortuneManager;
    [Inject] private ITBLocalizationManager _tbLocalizationManager;
    [Inject] private IWindowsManager _windowsManager;
    [Inject] private ISpriteManager _spriteManager;
    [Inject] private ISoundManager _soundManager;
    
    #region Unity lifecycle

    public override void Mediate(object value)
    {
      base.Mediate(value);
      // The wheel sprite is chosen once here; neither UpdateView nor Resubscribe calls SetSprites
      // again, so later state changes leave the image as it was at mediation.
      SetSprites();
      UpdateView();
      SubscribeOnEvents();
    }

    public override void UnMediate()
    {
      // This also removes a pending Resubscribe, so a wheel window closing after this point cannot
      // re-attach listeners to an unmediated tile.
      UnsubscribeFromEvents();
      base.UnMediate();
    }

    #endregion

    #region Update data

    private void UpdateView()
    {
      UpdateLocales();
      UpdateButtonState();
      UpdateTimer();
    }

    private void SetSprites()
    {
      // Any state not listed below leaves the image untouched.
      switch (_wheelOfFortuneManager.State)
      {
        case WheelOfFortuneState.FreeSpinIsAvailable:
        case WheelOfFortuneState.SpinsAreSpent:
          Target.WheelImage.AsyncSprite = _spriteManager.GetSprite("ICON_BANK_SET_07");
          break;
        case WheelOfFortuneState.FreeSpinSpent:
        case WheelOfFortuneState.PaidSpinIsAvailable:
          Target.WheelImage.AsyncSprite = _spriteManager.GetSprite("ICON_BANK_SET_08");
          break;
      }
    }

    #endregion

    #region User actions

    private void OnClick()
    {
      _soundManager.Play(AudioNames.TapButtonSound);
      // With spins spent the tap sound still plays but nothing opens; this matches the grey button
      // set by UpdateButtonState.
      if (_wheelOfFortuneManager.State != WheelOfFortuneState.SpinsAreSpent)
      {
        OpenWheelOfFortuneWindow();
      }
    }

    private void OpenWheelOfFortuneWindow()
    {
      // Listeners are dropped first so manager events do not update this tile while the wheel
      // window is open. Because UnsubscribeFromEvents also removes Resubscribe, the += below
      // leaves exactly one handler even after repeated clicks.
      UnsubscribeFromEvents();
      _windowsManager.CLOSE += Resubscribe;
      _windowsManager.Close(WindowId.BANK);
      _windowsManager.Open(WindowId.WHEEL_OF_FORTUNE, new WheelOfFortuneWindowData
      {
        productItem = Data.productItem
      });
    }
    
    #endregion

    #region Updating

    private void UpdateButtonState()
    {
      Target.SpinButtonEnabled = _wheelOfFortuneManager.State != WheelOfFortuneState.SpinsAreSpent;
    }
    
    private void UpdateLocales()
    {
      Target.TitleText.text = _tbLocalizationManager.Localize("DailyBonus", LocalesCategory.Default);
      // The label reads "FreeSpin" only when a free spin is available and a paid one is not; every
      // other combination reads "Spin".
      Target.SpinText = _tbLocalizationManager.Localize(
        _wheelOfFortuneManager.IsFreeSpinAvailable && !_wheelOfFortuneManager.IsPaidSpinAvailable 
        ? "FreeSpin" 
        : "Spin", LocalesCategory.Default);
      
      // The caption beside the timer is empty when a free spin is ready; otherwise it shows
      // "FreeSpinIn", and UpdateTimer supplies the countdown itself.
      if (_wheelOfFortuneManager.IsFreeSpinAvailable)
      {
        Target.TimerText = string.Empty;
        Target.MessageText = _tbLocalizationManager.Localize("WheelOfFortuneSpinMessage", LocalesCategory.GameEvents);
      }
      else
      {
        Target.TimerText = _tbLocalizationManager.Localize("FreeSpinIn", LocalesCategory.Default);
        Target.MessageText = string.Empty;
      }
    }

    #endregion

    #region Events callbacks

    private void Resubscribe(WindowId id)
    { 
      // CLOSE fires for every window, including the bank closed in OpenWheelOfFortuneWindow right
      // after this handler is added, so all ids but the wheel window must be ignored.
      if (id != WindowId.WHEEL_OF_FORTUNE)
      {
        return;
      }
      _windowsManager.CLOSE -= Resubscribe;
      SubscribeOnEvents();
      UpdateView();
    }
    
    private void UpdateTimer()
    {
      // Runs on every OnTimerChange tick; the countdown is blank while a free spin is available.
      Target.Timer = _wheelOfFortuneManager.IsFreeSpinAvailable 
        ? string.Empty 
        : TimeFormatter.ToTimeString(_wheelOfFortuneManager.FreeSpinCooldown);
    }

    private void SubscribeOnEvents()
    {
      Target.SpinClick += OnClick;
      _wheelOfFortuneManager.OnTimerChange += UpdateTimer;
      _wheelOfFortuneManager.OnChange += UpdateView;
    }

    private void UnsubscribeFromEvents()
    {
      _windowsManager.CLOSE -= Resubscribe;
      _wheelOfFortuneManager.OnChange -= UpdateView;
      _wheelOfFortuneManager.OnTimerChange -= UpdateTimer;
      Target.SpinClick -= OnClick;
    }

    #endregion
  }
}
