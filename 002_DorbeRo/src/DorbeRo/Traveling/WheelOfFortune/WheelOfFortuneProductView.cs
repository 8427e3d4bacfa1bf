/*
 * Bank product view for the wheel-of-fortune tile. It exposes the wheel image, write-only setters
 * for the labels and the spin button's look, and a SpinClick event. The event is backed by a
 * OneListener that is attached to the spin button only while the component is enabled.
 */
using System;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.UI.Components.Buttons.Abstractions;
using DorbeRo.UI.Windows;

namespace DorbeRo.Traveling.WheelOfFortune
{
  using BankProductView = global::DorbeRo.UI.Windows.BankProductView;
  public sealed class WheelOfFortuneProductView : BankProductView
  {
    [SerializeField] private ImageOverride spinButtonView;
    [SerializeField] private ImageOverride wheelImage;
    [SerializeField] private TextOverride messageLabel;
    [SerializeField] private TextOverride timerTextLabel;
    [SerializeField] private TextOverride timerLabel;
    [SerializeField] private ButtonLabel spinButton;
    [SerializeField] private Sprite greenButtonSprite;
    [SerializeField] private Sprite grayButtonSprite;
    
    /// <summary>
    /// Handlers register on this object rather than on the button, so mediator subscriptions are
    /// kept while the button's listener is detached in OnDisable.
    /// </summary>
    private readonly OneListener _signalSpinClick = new OneListener();

    public event Action SpinClick
    {
      add => _signalSpinClick.Add(value);
      remove => _signalSpinClick.Remove(value);
    }

    public ImageOverride WheelImage => wheelImage;

    public bool SpinButtonEnabled
    {
      // Only the sprite changes, green or grey; the button stays clickable, and the mediator
      // decides by state whether a click does anything.
      set => spinButtonView.sprite = value ? greenButtonSprite : grayButtonSprite;
    }

    public string SpinText
    {
      set => spinButton.Text = value;
    }

    public string MessageText
    {
      set => messageLabel.text = value;
    }

    public string TimerText
    {
      set => timerTextLabel.text = value;
    }

    public string Timer
    {
      set => timerLabel.text = value;
    }

    protected override void OnEnable()
    {
      base.OnEnable();
      spinButton.AddClickListener(_signalSpinClick);
    }

    protected override void OnDisable()
    {
      base.OnDisable();
      spinButton.RemoveClickListener(_signalSpinClick);
    }
  }
}
