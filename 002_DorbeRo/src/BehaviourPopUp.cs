/*
 * Base popup behaviour. Show hooks the return key, binds late-binding views and plays an entrance:
 * either the Animator's "In" trigger or a tween from `height` above the origin down to it. Hide
 * reverses this with the "Out" animation or a tween down to -height, and DisabledPopUp then
 * deactivates the object and raises the static OnPopUpDisabled. EnabledPopUp activates the object,
 * swaps in hard or super-hard art from player progress and raises a PopUpShowedEvent. CloseButton
 * only asks the StateManager for state none, guarded against repeat clicks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SpriteAtlasesManagment;
using static SpriteAtlasesManagment.LateBindingView;
using DorbeRo.Match2;
using TelreVex.MagicBakery;
using TelreVex.Map;

public abstract class BehaviourPopUp : MonoBehaviour, IBehaviourPopUp
{
	public delegate void PopUpDisabled();
	public static event PopUpDisabled OnPopUpDisabled;
	public static bool IsPopupOpen = false;

	[SerializeField] protected Animator _appearAnimation;
	[SerializeField] protected GameObject[] _hardModification;
	[SerializeField] protected GameObject[] _superHardModification;
	[SerializeField] protected GameObject[] _disableInHardModification;

	[SerializeField] protected LateBindingView[] _lateBindingViews;

	private bool _isClosing = false;
	/// <summary>
	/// Cached three-way value: 0 means not checked yet, 1 means this object has a Camera, and -1
	/// means it has none.
	/// </summary>
	private int _isHaveOwnCamera = 0;

	private Transform _transform;
	private RectTransform _rectTranform;

	private bool _needPlayOpenSound = true;
	private bool _needPlayCloseSound = true;

	/// <summary>
	/// Distance off-screen where the tween entrance starts and the tween exit ends, mirrored as
	/// +height and -height.
	/// </summary>
	private float _height = 2048f;

	public bool NeedPlayCloseSound { get => _needPlayCloseSound; set => _needPlayCloseSound = value; }
	public bool NeedPlayOpenSound { get => _needPlayOpenSound; set => _needPlayOpenSound = value; }

	protected float height => _height;
	/// <summary>
	/// The first read stores 1 or -1 through the assignment inside the conditional, so
	/// GetComponent&lt;Camera&gt; runs once per instance.
	/// </summary>
	protected int isHaveOwnCamera => _isHaveOwnCamera == 0 ? _isHaveOwnCamera = gameObject.GetComponent<Camera>() != null ? 1 : -1 : _isHaveOwnCamera;
	/// <summary>
	/// Subclasses return true to skip the built-in tweens. Show() then stops after the sound,
	/// Show(float) calls EnabledPopUp, and both Hide overloads disable at once.
	/// </summary>
	protected virtual bool isCustomAnimatied => false;
	public Transform transformPopUp
	{
		get
		{
			if (_transform == null)
			{
				_transform = gameObject.GetComponent<Transform>();
			}
			return _transform;
		}
	}
	public RectTransform rectTransformPopUp
	{
		get
		{
			if (_rectTranform == null)
			{
				// Expects the panel's RectTransform on the first child of the first child; a
				// shallower hierarchy makes GetChild throw.
				_rectTranform = transform.GetChild(0).transform.GetChild(0).transform.GetComponent<RectTransform>();
			}
			return _rectTranform;
		}
	}

	public bool InteractionBlocked { protected get; set; }

	public virtual void Show()
	{
		// Removed again in Hide().
		InputListener.OnReturn += OnReturnClick;
		BindView();
		// Cancels a WaitEndDisable still running from a previous Hide, so a popup reopened
		// mid-close is not deactivated when that animation ends.
		StopAllCoroutines();

		if (NeedPlayOpenSound)
		{
			PlayOpenSound();
		}

		if (_appearAnimation != null)
		{
			_appearAnimation.SetTrigger("In");
		}
		else
		{
			if (isCustomAnimatied) return;

			// Popups with their own Camera move the RectTransform's anchored position; others move
			// the world position. Example: from (0, 2048, 0) to the origin over 0.8 s with an
			// OutBack overshoot.
			if (isHaveOwnCamera == 1)
			{
				rectTransformPopUp.anchoredPosition3D = new Vector3(0, height, 0);
				rectTransformPopUp.DOAnchorPos3D(Vector3.zero, 0.8f).SetEase(Ease.OutBack);
			}
			else
			{
				transformPopUp.position = new Vector3(0f, height, 0f);
				transformPopUp.DOMove(new Vector3(0f, 0f, 0f), 0.8f).SetEase(Ease.OutBack);
			}
		}
	}

	protected virtual void OnDisable()
	{
		InteractionBlocked = false;
	}

	protected virtual void OnReturnClick()
	{
		CloseButton();
	}

	/// <summary>
	/// Unlike Show(), this overload does not hook the return key, bind views or check
	/// NeedPlayOpenSound; the tween length comes from timeShow.
	/// </summary>
	public virtual void Show(float timeShow)
	{
		StopAllCoroutines();
		PlayOpenSound();

		if (_appearAnimation != null)
		{
			_appearAnimation.SetTrigger("In");
		}
		else
		{
			if (isCustomAnimatied)
			{
				EnabledPopUp();
				return;
			};
			if (isHaveOwnCamera == 1)
			{
				rectTransformPopUp.anchoredPosition3D = new Vector3(0, height, 0);
				rectTransformPopUp.DOAnchorPos3D(Vector3.zero, timeShow).SetEase(Ease.OutBack);
			}
			else
			{
				transformPopUp.position = new Vector3(0f, height, 0f);
				transformPopUp.DOMove(new Vector3(0f, 0f, 0f), timeShow).SetEase(Ease.OutBack);
			}
		}
	}

	protected virtual void EnabledPopUp()
	{
		gameObject.SetActive(true);

		// Everything is reset first, so art left over from a previous difficulty does not stay
		// visible. If both checks below pass, both art sets end up active.
		DisableModification();

		if (_hardModification != null && _hardModification.Length > 0 && PlayerProgressManager.Instance.IsHardLevel())
		{
			EnableModification(_hardModification);
		}

		if (_superHardModification != null && _superHardModification.Length > 0 && PlayerProgressManager.Instance.IsSuperHardLevel())
		{
			EnableModification(_superHardModification);
		}

		EventBus.Raise(new Events.PopUpShowedEvent(TelreVex.MagicBakery.StateManager.Instance.stateController.PreviousState, TelreVex.MagicBakery.StateManager.Instance.CurrentState));

	}

	private void DisableModification()
	{
		SetDisableObjectsActivity(true);

		if (_hardModification != null && _hardModification.Length > 0)
		{
			foreach (GameObject hardMod in _hardModification)
			{
				hardMod.SetActive(false);
			}
		}

		if (_superHardModification != null && _superHardModification.Length > 0)
		{
			foreach (GameObject superhardMod in _superHardModification)
			{
				superhardMod.SetActive(false);
			}
		}
	}

	private void SetDisableObjectsActivity(bool enable)
	{
		// A null or empty list means there is nothing to toggle.
		if (_disableInHardModification == null || _disableInHardModification.Length == 0) return;

		for (int i = 0; i < _disableInHardModification.Length; i++)
		{
			_disableInHardModification[i].SetActive(enable);
		}
	}

	private void EnableModification(GameObject[] modificationArt)
	{
		// Objects meant for normal difficulty are hidden before the modified art is shown.
		SetDisableObjectsActivity(false);

		for (int i = 0; i < modificationArt.Length; i++)
		{
			modificationArt[i].SetActive(true);
		}
	}

	public virtual void Hide()
	{
		InputListener.OnReturn -= OnReturnClick;

		if (NeedPlayCloseSound)
		{
			PlayCloseSound();
		}

		if (_appearAnimation != null)
		{
			// StartCoroutine cannot run on an inactive object, so hiding an already-inactive popup
			// skips both the animation and DisabledPopUp.
			if (gameObject.activeSelf)
			{
				StartCoroutine(WaitEndDisable());
			}
		}
		else
		{
			if (isCustomAnimatied)
			{
				DisabledPopUp();
				return;
			};
			if (isHaveOwnCamera == 1)
			{
				rectTransformPopUp.DOAnchorPos3D(new Vector3(0f, -height, 0f), 0.6f).OnComplete(() => { DisabledPopUp(); });
			}
			else
			{
				transformPopUp.DOMove(new Vector3(0f, -height, 0f), 0.6f).OnComplete(() => { DisabledPopUp(); });
			}
		}
	}

	public virtual void Hide(float timeHide)
	{
		if (NeedPlayCloseSound)
		{
			PlayCloseSound();
		}

		if (_appearAnimation != null)
		{
			if (gameObject.activeSelf)
			{
				StartCoroutine(WaitEndDisable());
			}
		}
		else
		{
			if (isCustomAnimatied)
			{
				DisabledPopUp();
				return;
			};
			if (isHaveOwnCamera == 1)
			{
				rectTransformPopUp.DOAnchorPos3D(new Vector3(0f, -height, 0f), timeHide).OnComplete(() => { DisabledPopUp(); });
			}
			else
			{
				transformPopUp.DOMove(new Vector3(0f, -height, 0f), timeHide).OnComplete(() => { DisabledPopUp(); });
			}
		}
	}

	protected virtual void DisabledPopUp()
	{
		gameObject.SetActive(false);
		// Clears the close guard so the close button works again the next time the popup opens.
		_isClosing = false;
		InteractionBlocked = false;

		if (OnPopUpDisabled != null)
		{
			OnPopUpDisabled();
		}
	}

	public virtual void CloseButton()
	{
		// Repeat taps, or return-key presses routed here, are ignored until DisabledPopUp resets
		// the flag.
		if (_isClosing)
		{
			return;
		}

		_isClosing = true;

		SoundManager.Instance.PlaySfxSound("close_button_sound_v2");
		TelreVex.MagicBakery.StateManager.Instance.ChangeState(TelreVex.MagicBakery.StateType.none);
	}

	protected virtual void PlayOpenSound()
	{
		SoundManager.Instance.PlaySfxSound("pop_up_sound_1");
	}

	protected virtual void PlayCloseSound()
	{
		if (_needPlayCloseSound)
		{
			SoundManager.Instance.PlaySfxSound("pop_up_sound_2");
		}
	}

	protected IEnumerator WaitEndDisable()
	{
		// Waits until AnimationControl's coroutine for the "Out" clip finishes, so the object is
		// deactivated only after the exit animation.
		yield return StartCoroutine(AnimationControl.PlayAnimationCoroutine(_appearAnimation, "Out", "Hide"));
		DisabledPopUp();
	}

	protected virtual void OnEnable()
	{
		// Both flags are reset each time the object is activated; OnFullShowed and OnFullHidden
		// set them again.
		IsFullShowed = false;
		IsFullHidden = false;
	}

	protected void BindView()
	{
		// _lateBindingViews must be assigned, because foreach over a null array throws.
		foreach (LateBindingView lateBindingView in _lateBindingViews)
		{
			lateBindingView.Bind();
		}
	}



	public bool IsFullShowed { get; private set; }
	public bool IsFullHidden { get; private set; }

	public void OnFullShowed()
	{
		IsFullShowed = true;
	}

	public void OnFullHidden()
	{
		IsFullHidden = true;
	}
}
