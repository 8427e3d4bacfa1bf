/*
 * Drives a chest's visuals through an Animator: each action method fires a named trigger, and the
 * matching duration property reports how long that clip runs so callers can wait before the next
 * step. Open, Empty and Bind also record a mode, which only IdleDuration reads to pick an idle
 * clip. Position, scale and parent map onto the local transform, and trigger names are serialized
 * so they can be matched to the Animator controller in the Inspector.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChestView : MonoBehaviour, IChestView {
    /// <summary>
    /// Decides which idle clip applies; set by Bind, Open and Empty.
    /// </summary>
    private enum ChestModes {
        Closed,
        Opened,
        Empty
    }
    
    [SerializeField]
    private Animator animator;
    [Header("View properties")]
    [SerializeField]
    private Image _baseImage;
    [SerializeField]
    private Image _cupImage;
    [SerializeField]
    private Image _shadowImage;
    #region AnimationClips
    [Header("AnimationClips")]
    [SerializeField]
    private AnimationClip _dispatchClip;
    [SerializeField]
    private AnimationClip _inClip;
    [SerializeField]
    private AnimationClip _outClip;
    [SerializeField]
    private AnimationClip _idleEmptyClip;
    [SerializeField]
    private AnimationClip _idleOpenedClip;
    [SerializeField]
    private AnimationClip _idleClosedClip;
    [SerializeField]
    private AnimationClip _emptyClip;
    [SerializeField]
    private AnimationClip _openClip;
    #endregion
    private Action _openCallback;
    private Action _dispatchCallback;
    #region AnimatorTriggers

    [Header("Animation properties")]
    [SerializeField]
    private string _idleAnimTrigger = "OnIdle";
    [SerializeField]
    private string _emptyAnimTrigger = "OnEmpty";
    [SerializeField]
    private string _openAnimTrigger = "OnOpen";
    [SerializeField]
    private string _dispatchAnimTrigger = "OnDispatch";
    [SerializeField]
    private string _inAnimTrigger = "OnIn";
    [SerializeField]
    private string _inImmediateAnimTrigger = "OnInImmediate";
    [SerializeField]
    private string _outAnimTrigger = "OnOut";
    [SerializeField]
    private string _chestTypeAnimParameter = "ChestType";
    #endregion
    #region TimeOffsets

    /// <summary>
    /// Fraction of the dispatch clip's length that DispatchDuration reports, limited to 0.01–1 in
    /// the Inspector.
    /// </summary>
    [Header("TimeOffsets")]
    [Range(0.01f, 1f)]
    [SerializeField]
    private float _dispatchDurationOffset = 0.3f;
    #endregion
    private ChestModes _mode;
    /// <summary>
    /// Returns the idle clip length for the current mode, e.g. after Open() the opened idle clip's
    /// length; any other mode value falls back to the closed idle clip.
    /// </summary>
    public float IdleDuration {
        get {
            switch (_mode) {
                case ChestModes.Closed: {
                    return _idleClosedClip.length;
                }

                case ChestModes.Opened: {
                    return _idleOpenedClip.length;
                }

                case ChestModes.Empty: {
                    return _idleEmptyClip.length;
                }
            }

            return _idleClosedClip.length;
        }
    }
    public float OpenDuration => _openClip.averageDuration;
    /// <summary>
    /// Only part of the dispatch clip counts: a 2-second clip with the default offset 0.3 gives 0.6
    /// seconds.
    /// </summary>
    public float DispatchDuration => Mathf.Abs(_dispatchClip.length * _dispatchDurationOffset);
    public float InDuration => _inClip.averageDuration;
    public float OutDuration => _outClip.averageDuration;
    public float EmptyDuration => _emptyClip.averageDuration;
    public Vector3 Position {
        get => transform.localPosition;
        set => transform.localPosition = value;
    }
    public Vector3 Scale {
        get => transform.localScale;
        set => transform.localScale = value;
    }
    public Transform Parent {
        get => transform.parent;
        set => transform.SetParent(value);
    }
    /// <summary>
    /// Toggles the Animator found on this object, so disabling it stops every trigger-driven
    /// animation.
    /// </summary>
    public bool AnimationsEnabled {
        get => GetComponent<Animator>().enabled;
        set => GetComponent<Animator>().enabled = value;
    }
    public void Init() {
    }
    public void DeInit() {
    }
    /// <summary>
    /// Resets the mode so IdleDuration reports the closed idle clip until Open or Empty runs.
    /// </summary>
    public void Bind() {
        _mode = ChestModes.Closed;
    }
    public void Idle() {
        animator.SetTrigger(_idleAnimTrigger);
    }
    public void Open() {
        animator.SetTrigger(_openAnimTrigger);
        _mode = ChestModes.Opened;
    }
    public void Dispatch() {
        animator.SetTrigger(_dispatchAnimTrigger);
    }
    /// <summary>
    /// Checks that this component, its object and the animator still exist before firing the
    /// immediate or animated entry trigger, and swallows any exception, so a call on a destroyed
    /// chest does nothing.
    /// </summary>
    public void In(bool isImmediate = false) {
        try {
            if (this && gameObject && animator) {
                animator.SetTrigger(isImmediate ? _inImmediateAnimTrigger : _inAnimTrigger);
            }    
        } catch (Exception) {
            //ignore it
        }
    }
    public void Out() {
        animator.SetTrigger(_outAnimTrigger);
    }
    public void Empty() {
        animator.SetTrigger(_emptyAnimTrigger);
        _mode = ChestModes.Empty;
    }
    public void Destroy() {
        Destroy(gameObject);
    }

    public void SetActive(bool state) {
        gameObject.SetActive(state);
    }

    public void SetShadowEnabled(bool state) {
        _shadowImage.enabled = state;
    }

    /// <summary>
    /// In the editor, fills in the animator from this object when no reference was assigned.
    /// </summary>
    private void OnValidate() {
        if (animator == null) {
            animator = GetComponent<Animator>();
        }
    }
}
