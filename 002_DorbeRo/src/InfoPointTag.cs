/*
 * Drives the map marker for one information point: a sprite and animator triggers chosen by a
 * three-value state, plus a button that opens the point through its controller. SetState stores
 * the state, and Highlight later reads it to pick the matching trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPointTag : MonoBehaviour
{
    [SerializeField] private Image _image;
    [SerializeField] private Sprite _imgOpened;
    [SerializeField] private Sprite _imgLocked;
    [SerializeField] private EState _state;
    [SerializeField] private Button _button;

    /// <summary>
    /// Fetched in Awake; SetState and Highlight both use it, so they need Awake to have run.
    /// </summary>
    public Animator Animator { get; private set; }

    private void Awake()
    {
        Animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Each call adds another click listener; a click calls ShowInfoPoint on the point's
    /// controller.
    /// </summary>
    public void Init(InformationPoint infoPoint)
    {
        _button.onClick.AddListener(() => { infoPoint.Controller.ShowInfoPoint(infoPoint); });
    }

    public enum EState
    {
        Opened,
        Locked,
        Discovered
    }

    public EState State => _state;

    /// <summary>
    /// Pending triggers are reset first, so one left from an earlier call can't fire after the new
    /// one. Opened sets both idle triggers and the opened sprite; Discovered also uses the opened
    /// sprite.
    /// </summary>
    public void SetState(EState state)
    {
        _state = state;

        ResetAnimationTriggers();

        switch (state)
        {
            case EState.Opened:
                Animator.SetTrigger("OnIdle");
                Animator.SetTrigger("OnIdleNotDiscovered");
                _image.sprite = _imgOpened;
                break;

            case EState.Locked:
                Animator.SetTrigger("OnLocked");
                _image.sprite = _imgLocked;
                break;

            case EState.Discovered:
                Animator.SetTrigger("OnDiscovered");
                _image.sprite = _imgOpened;
                break;
        }
    }

    /// <summary>
    /// Leaves the stored state unchanged and only fires the trigger for it; Locked uses its own
    /// highlight trigger.
    /// </summary>
    public void Highlight()
    {
        ResetAnimationTriggers();

        switch (State)
        {
            case EState.Discovered:
                Animator.SetTrigger("OnIdle");
                break;

            case EState.Opened:
                Animator.SetTrigger("OnIdleNotDiscovered");
                break;

            case EState.Locked:
                Animator.SetTrigger("OnLockedHightlight");
                break;
        }
    }

    private void ResetAnimationTriggers()
    {
        Animator.ResetTrigger("OnIdle");
        Animator.ResetTrigger("OnLocked");
        Animator.ResetTrigger("OnDiscovered");
        Animator.ResetTrigger("OnLockedHightlight");
    }
}
