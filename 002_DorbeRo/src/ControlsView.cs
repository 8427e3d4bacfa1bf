/*
 * Plays show, hide and highlight animations by firing Animator triggers and exposes each clip's
 * length so callers can time the transitions. Init caches the Animator from the same object and
 * must run before Show, Hide or Highlight; DeInit clears it, after which those calls have no
 * animator to use until Init runs again.
 */
using UnityEngine;

public class ControlsView : MonoBehaviour, IControlsView {
    #region AnimationClips

    [SerializeField]
    private AnimationClip _showClip;
    [SerializeField]
    private AnimationClip _hideClip;
    [SerializeField]
    private AnimationClip _highlightClip;
    #endregion
    #region AnimatorTriggers
    [SerializeField]
    private string _showAnimTrigger = "In";
    [SerializeField]
    private string _hideAnimTrigger = "Out";
    [SerializeField]
    private string _highlightAnimTrigger = "Highlight";
    #endregion
    private Animator _animator;
    public float ShowDuration => _showClip.length;
    public float HideDuration => _hideClip.length;
    public float HighlightDuration => _highlightClip.length;

    public void Init() {
        _animator = GetComponent<Animator>();
    }
    public void DeInit() {
        _animator = null;
    }

    public void Show() {
        _animator.SetTrigger(_showAnimTrigger);
    }

    public void Hide() {
        _animator.SetTrigger(_hideAnimTrigger);
    }

    public void Highlight() {
        _animator.SetTrigger(_highlightAnimTrigger);
    }
}
