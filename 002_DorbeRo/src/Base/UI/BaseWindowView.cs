using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI
{
	/// <summary>
	/// Window view base: close, back and background buttons, Show and Hide, and the show and hide animations of
	/// _showHideAnimator, whose end is raised once the played state has run its length.
	/// </summary>
	public class BaseWindowView : MonoBehaviour
	{
		[SerializeField]
		protected TextOverride _title;

		[SerializeField]
		protected ButtonBehaviour _closeButton;

		[SerializeField]
		protected ButtonBehaviour _backButton;

		[SerializeField]
		protected ButtonBehaviour _backgroundButton;

		[SerializeField]
		protected Animator _showHideAnimator;

		/// <summary>
		/// Both flags start false, so StartShow and StartHide play nothing and raise no end event
		/// until HasShowAnimation or HasHideAnimation is set.
		/// </summary>
		protected bool _hasShowAnimation;
		protected bool _hasHideAnimation;

		private readonly OneListener _closeButtonClick = new OneListener();
		private readonly OneListener _backButtonClick = new OneListener();
		private readonly OneListener _backgroundClick = new OneListener();
		private readonly OneListener _showAnimationEnd = new OneListener();
		private readonly OneListener _hideAnimationEnd = new OneListener();

		public event Action CLOSE_BUTTON_CLICK
		{
			add { _closeButtonClick.Add(value); }
			remove { _closeButtonClick.Remove(value); }
		}

		public event Action BACK_BUTTON_CLICK
		{
			add { _backButtonClick.Add(value); }
			remove { _backButtonClick.Remove(value); }
		}

		public event Action BACKGROUND_CLICK
		{
			add { _backgroundClick.Add(value); }
			remove { _backgroundClick.Remove(value); }
		}

		public event Action SHOW_ANIMATION_END
		{
			add { _showAnimationEnd.Add(value); }
			remove { _showAnimationEnd.Remove(value); }
		}

		public event Action HIDE_ANIMATION_END
		{
			add { _hideAnimationEnd.Add(value); }
			remove { _hideAnimationEnd.Remove(value); }
		}

		protected virtual string ShowAnimationName
		{
			get { return "Show"; }
		}

		protected virtual string HideAnimationName
		{
			get { return "Hide"; }
		}

		public bool HasShowAnimation
		{
			get { return _hasShowAnimation; }
			set { _hasShowAnimation = value; }
		}

		public bool HasHideAnimation
		{
			get { return _hasHideAnimation; }
			set { _hasHideAnimation = value; }
		}

		public ButtonBehaviour CloseButton
		{
			get { return _closeButton; }
		}

		public string TitleLabel
		{
			set { _title.text = value; }
		}

		public bool BackButtonEnabled
		{
			set
			{
				if (_backButton != null)
				{
					_backButton.gameObject.SetActive(value);
				}
			}
		}

		public virtual void Initialize()
		{
		}

		/// <summary>
		/// Click forwarding is added here and removed in OnDisable, so the events fire only while
		/// the window is active.
		/// </summary>
		protected virtual void OnEnable()
		{
			UIUtils.AddClickListener(_closeButton, _closeButtonClick);
			UIUtils.AddClickListener(_backButton, _backButtonClick);
			UIUtils.AddClickListener(_backgroundButton, _backgroundClick);
		}

		protected virtual void OnDisable()
		{
			UIUtils.RemoveClickListener(_closeButton, _closeButtonClick);
			UIUtils.RemoveClickListener(_backButton, _backButtonClick);
			UIUtils.RemoveClickListener(_backgroundButton, _backgroundClick);
		}

		public virtual void Show()
		{
			gameObject.SetActive(true);
		}

		public virtual void Hide()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// With no show animation nothing is played and SHOW_ANIMATION_END is never raised, so a
		/// caller waiting for it has to check HasShowAnimation first.
		/// </summary>
		public virtual void StartShow()
		{
			if (_hasShowAnimation)
			{
				StartCoroutine(PlayAnimation(ShowAnimationName, _showAnimationEnd));
			}
		}

		public virtual void StartHide()
		{
			if (_hasHideAnimation)
			{
				StartCoroutine(PlayAnimation(HideAnimationName, _hideAnimationEnd));
			}
		}

		/// <summary>
		/// Runs as a coroutine on this object, so the window must be active to start it. Hide
		/// deactivates the object, which stops the coroutine, and then the end event is not raised.
		/// </summary>
		private IEnumerator PlayAnimation(string stateName, OneListener end)
		{
			_showHideAnimator.Play(stateName, 0, 0f);
			// Play only takes effect on the animator's next update, so the state info is read one
			// frame later. Read at once, it would still report the previous state and the loop
			// would end immediately.
			yield return null;
			// Ends after one full length (normalizedTime 1) or as soon as another state has taken
			// over; either way the end listener is invoked once.
			while (_showHideAnimator.GetCurrentAnimatorStateInfo(0).IsName(stateName) &&
			       _showHideAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
			{
				yield return null;
			}
			end.Invoke();
		}
	}
}
