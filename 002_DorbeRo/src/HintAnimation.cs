/*
 * Plays a hint's show and hide animations through the Animator on the same object and passes
 * completion callbacks on to subscribers. Show moves the RectTransform to the requested height,
 * then fires the "Show" trigger. Hide plays a sound effect, then fires "Hide". Both components are
 * looked up in Awake, so Show and Hide must not run before it.
 */
using System;
using UnityEngine;

public class HintAnimation : MonoBehaviour
{
    // Trigger names:
    private const string SHOW_HINT_TRIGGER = "Show";
    private const string HIDE_HINT_TRIGGER = "Hide";

    private Animator _localAnimator;
    private RectTransform _rectTransform;

    public event Action ShowAnimationComplete;
    public event Action HideAnimationComplete;

    private void Awake()
    {
        CacheComponents();
    }

    private void CacheComponents()
    {
        _localAnimator = GetComponent<Animator>();
        _rectTransform = GetComponent<RectTransform>();
    }

    private void OnShowAnimationComplete()
    {
        // Handle animator event:

        if (ShowAnimationComplete != null)
        {
            ShowAnimationComplete();
        }
    }

    private void OnHideAnimationComplete()
    {
        // Handle animator event:

        if (HideAnimationComplete != null)
        {
            HideAnimationComplete();
        }
    }

    public void Show(float yOffset)
    {
        // X is reset to 0 on every show, so only the vertical placement comes from the caller.
        _rectTransform.anchoredPosition = new Vector2(0, yOffset);
        _localAnimator.SetTrigger(SHOW_HINT_TRIGGER);
    }

    public void Hide()
    {
        SoundManager.Instance.PlaySfxSound("hint_sound_b");
        _localAnimator.SetTrigger(HIDE_HINT_TRIGGER);
    }
}
