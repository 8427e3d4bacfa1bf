/*
 * View for the crown rush window. It exposes description, timer, continue button and progress
 * level through properties that do nothing when a serialized reference is missing. SetData applies
 * a whole CrownRushEntity at once. Continue clicks go through a OneListener attached to the button
 * while the view is enabled, and the base view is given "In" and "Out" as its show and hide
 * animation names.
 */
namespace DorbeRo.UI.Windows
{
	using System;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;
	
    public class CrownRushWindowView : BaseWindowView
    {
	    [SerializeField] private TextOverride _description;
	    [SerializeField] private TextOverride _timerText;
	    [SerializeField] private GameObject _timerContainer;
	    [SerializeField] private Animator _animator;
	    [SerializeField] private ButtonLabel _continueButton;
	    [SerializeField] private CrownRushProgressView _progressView;
	    [SerializeField] private Transform _characterContainer;
	    
	    private const string ShowAnimation = "In";
        private const string HideAnimation = "Out";
        
	    private readonly OneListener _continueListener = new OneListener();
	    
	    /// <summary>
	    /// Handlers live in _continueListener and reach the button only between OnEnable and
	    /// OnDisable.
	    /// </summary>
	    public event Action CONTINUE
	    {
		    add => _continueListener.Add(value);
		    remove => _continueListener.Remove(value);
	    }
	    
	    protected override string ShowAnimationName => ShowAnimation;
	    protected override string HideAnimationName => HideAnimation;

	    protected override void OnEnable()
	    {
		    base.OnEnable();
		    Base.UI.UIUtils.AddClickListener(_continueButton, _continueListener);
	    }
	    
	    protected override void OnDisable()
	    {
		    base.OnDisable();
		    // Unlike the add, this removes every click listener on the continue button, not only
		    // _continueListener.
		    Base.UI.UIUtils.RemoveAllClickListeners(_continueButton);
	    }
	    
	    public void SetData(CrownRushEntity data)
	    {
		    TitleLabel = data.TitleLabel;
		    DescriptionText = data.DescriptionText;
		    // Shows or hides the timer container. TimerText is still written when the container is
		    // hidden.
		    TimerEnabled = data.TimerEnabled;
		    TimerText = data.TimerText;
		    ContinueButtonText = data.ContinueButtonText;
	    }

	    /// <summary>
	    /// Does nothing when no progress view is assigned.
	    /// </summary>
	    public void AnimateProgress(int from, int to)
	    {
		    if (_progressView != null)
		    {
			    _progressView.Animate(from, to);
		    }
	    }

	    /// <summary>
	    /// Returns an empty string and ignores writes when _description is unassigned. The timer
	    /// text and button text properties below follow the same rule.
	    /// </summary>
	    public string DescriptionText
	    {
		    get => _description != null ? _description.text : string.Empty;
		    set
		    {
			    if (_description != null)
			    {
				    _description.text = value;
			    }
		    }
	    }

	    public bool TimerEnabled
	    {
		    get => _timerContainer != null && _timerContainer.activeSelf;
		    set
		    {
			    if (_timerContainer != null)
			    {
				    _timerContainer.SetActive(value);
			    }
		    }
	    }
	    
	    public string TimerText
	    {
		    get => _timerText != null ? _timerText.text : string.Empty;
		    set
		    {
			    if (_timerText != null)
			    {
				    _timerText.text = value;
			    }
		    }
	    }

	    public string ContinueButtonText
	    {
		    get => _continueButton != null ? _continueButton.Text : string.Empty;
		    set
		    {
			    if (_continueButton != null)
			    {
				    _continueButton.Text = value;
			    }
		    }
	    }
	    
	    /// <summary>
	    /// Reports false and ignores writes when no button is assigned.
	    /// </summary>
	    public bool ContinueButtonInteractable
	    {
		    get => _continueButton != null && _continueButton.interactable;
		    set
		    {
			    if (_continueButton != null)
			    {
				    _continueButton.interactable = value;
			    }
		    }
	    }

	    public int ProgressLevel
	    {
		    // Returns -1 without a progress view, which no real level uses.
		    get => _progressView != null ? _progressView.Level : -1;
		    set
		    {
			    if (_progressView != null)
			    {
				    _progressView.Level = value;
			    }
		    }
	    }

	    /// <summary>
	    /// The mediator spawns the character under this transform.
	    /// </summary>
	    public Transform CharacterContainer
	    {
		    get => _characterContainer;
	    }
	    
	    public Animator ViewAnimator => _animator;
    }
}
