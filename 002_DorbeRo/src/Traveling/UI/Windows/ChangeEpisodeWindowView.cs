/*
 * View for the change-episode window. It has write-only setters for the title, message, two
 * labelled buttons and their visibility, an earth root transform, and a slot for the earth
 * instance that the mediator fills and clears. Each button feeds its own click event through a
 * OneListener attached only while the view is enabled.
 */
using System;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.UI.Windows;

namespace Traveling.UI.Windows
{
  public class ChangeEpisodeWindowView : BaseLevelWindowView
  {
    [SerializeField] private TextOverride _titleText;
    [SerializeField] private ButtonLabel _oneButton;
    [SerializeField] private ButtonLabel _twoButton;
    [SerializeField] private TextOverride _messageText;
    [SerializeField] private Transform _earthRoot;

    /// <summary>
    /// Each button has its own signal, so the mediator can map a click to an episode index.
    /// </summary>
    private readonly OneListener _oneButtonClickedEvent = new OneListener();
    private readonly OneListener _twoButtonClickedEvent = new OneListener();

    #region Events

    public event Action OneButtonClickedEvent
    {
      add => _oneButtonClickedEvent.Add(value);
      remove => _oneButtonClickedEvent.Remove(value);
    }

    public event Action TwoButtonClickedEvent
    {
      add => _twoButtonClickedEvent.Add(value);
      remove => _twoButtonClickedEvent.Remove(value);
    }

    #endregion

    #region Properties

    public bool OneButtonEnabled
    {
      // This hides the whole button object.
      set => _oneButton.gameObject.SetActive(value);
    }

    public bool TwoButtonEnabled
    {
      set => _twoButton.gameObject.SetActive(value);
    }

    public string OneButtonText
    {
      set => _oneButton.Text = value;
    }

    public string TwoButtonText
    {
      set => _twoButton.Text = value;
    }

    public string TitleText
    {
      set => _titleText.text = value;
    }

    public string MessageText
    {
      set => _messageText.text = value;
    }

    public Transform EarthRoot
    {
      get { return _earthRoot; }
    }

    /// <summary>
    /// Plain storage; the view never creates or releases this object, the mediator does both.
    /// </summary>
    public GameObject EarthInstance
    {
      get; set;
    }

    #endregion

    #region Unity lifecycle

    protected override void OnEnable()
    {
      base.OnEnable();
      _oneButton.AddClickListener(_oneButtonClickedEvent);
      _twoButton.AddClickListener(_twoButtonClickedEvent);
    }

    protected override void OnDisable()
    {
      base.OnDisable();
      _oneButton.RemoveClickListener(_oneButtonClickedEvent);
      _twoButton.RemoveClickListener(_twoButtonClickedEvent);
    }

    #endregion
  }
}
