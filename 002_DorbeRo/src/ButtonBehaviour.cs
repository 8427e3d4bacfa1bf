/*
 * Turns pointer events on a UI element into Animator parameters, a sound and a click event.
 * OnEnable must run before the handlers, because it caches the Animator they all use. Pressing
 * plays a sound, entering and leaving set hover, and clicking fires the animation trigger before
 * notifying subscribers.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonBehaviour : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
	private const string ANIMATOR_HOVER_KEY = "isHover";
	private const string ANIMATOR_CLICK_KEY = "Click";
	private const string ANIMATOR_IDLE_JELLY = "isJelly";

	public event System.Action OnClickButton;

	[SerializeField]
	private bool _isIdleJelly = true;

	private Animator _localAnimator;

	private void OnEnable()
	{
		// Looks up the Animator only while none is cached, so each later enable reuses it.
		_localAnimator = _localAnimator ?? GetComponent<Animator>();
		_localAnimator.SetBool(ANIMATOR_IDLE_JELLY, _isIdleJelly);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		SoundManager.Instance.PlaySfxSound("action_button_sound_view_v2");
	}

	public void OnPointerClick(PointerEventData data)
	{
		_localAnimator.SetTrigger(ANIMATOR_CLICK_KEY);
		OnClick();
	}

	private void OnClick()
	{
		// The event is null when nothing is subscribed.
		if (OnClickButton != null)
		{
			OnClickButton();
		}
	}

	public void OnPointerEnter(PointerEventData data)
	{
		_localAnimator.SetBool(ANIMATOR_HOVER_KEY, true);
	}

	public void OnPointerExit(PointerEventData data)
	{
		_localAnimator.SetBool(ANIMATOR_HOVER_KEY, false);
	}
}
