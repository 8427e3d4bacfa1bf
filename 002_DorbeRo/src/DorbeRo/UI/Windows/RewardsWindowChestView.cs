/*
 * Animates the reward chest through Animator triggers and direct state plays, and exposes
 * clip-based durations that the rewards animator waits on. Mode records whether the chest is
 * closed, opened or empty. AnimateOpen and ReadyOpenIdle set it to Opened and AnimateEmpty sets it
 * to Empty, while IdleDuration reads it to pick the matching idle clip. The transform accessors
 * work in local space.
 */
using UnityEngine;
using UnityEngine.UI;
using  DorbeRo.Enums;

namespace DorbeRo.UI.Windows
{
    public class RewardsWindowChestView : MonoBehaviour
    {
        /// <summary>
        /// AnimateIn, AnimateOut and AnimateIdle leave it unchanged. Only the open, ready and empty
        /// methods change it.
        /// </summary>
        public ChestMode Mode { get; set; }

        [SerializeField] private Animator _animator;

        [Header("View properties")]
        [SerializeField] private Image _baseImage;
        [SerializeField] private Image _cupImage;
        [SerializeField] private Image _shadowImage;
        
        [Header("AnimationClips")]
        [SerializeField] private AnimationClip _dispatchClip;
        [SerializeField] private AnimationClip _inClip;
        [SerializeField] private AnimationClip _outClip;
        [SerializeField] private AnimationClip _idleEmptyClip;
        [SerializeField] private AnimationClip _idleOpenedClip;
        [SerializeField] private AnimationClip _idleClosedClip;
        [SerializeField] private AnimationClip _emptyClip;
        [SerializeField] private AnimationClip _openClip;
        
        [Header("Animation properties")]
        [SerializeField] private string _idleAnimTrigger = "OnIdle";
        [SerializeField] private string _emptyAnimTrigger = "OnEmpty";
        [SerializeField] private string _openAnimTrigger = "OnOpen";
        [SerializeField] private string _dispatchAnimTrigger = "OnDispatch";
        [SerializeField] private string _inAnimTrigger = "OnIn";
        [SerializeField] private string _inImmediateAnimTrigger = "OnInImmediate";
        [SerializeField] private string _outAnimTrigger = "OnOut";
        [SerializeField] private string _chestTypeAnimParameter = "ChestType";
        
        [Header("TimeOffsets")]
        [Range(0.01f, 1f)] [SerializeField] private float _dispatchDurationOffset = 0.3f;
        
        public float IdleDuration
        {
            get
            {
                // Any mode without its own case falls back to the closed idle clip.
                switch (Mode)
                {
                    case ChestMode.Closed:
                        return _idleClosedClip.length;
                    case ChestMode.Opened:
                        return _idleOpenedClip.length;
                    case ChestMode.Empty:
                        return _idleEmptyClip.length;
                    default:
                        return _idleClosedClip.length;
                }
            }
        }


        public float OpenDuration => _openClip.averageDuration;
        /// <summary>
        /// Shortens the wait so the next step starts before the dispatch clip ends. For example, a
        /// 1 s clip with offset 0.3 gives 0.3 s. Abs keeps the result non-negative.
        /// </summary>
        public float DispatchDuration => Mathf.Abs(_dispatchClip.length * _dispatchDurationOffset);
        public float InDuration => _inClip.averageDuration;
        public float OutDuration => _outClip.averageDuration;
        public float EmptyDuration => _emptyClip.averageDuration;

        /// <summary>
        /// Local position relative to the parent, not world space.
        /// </summary>
        public Vector3 Position
        {
            get => transform.localPosition;
            set => transform.localPosition = value;
        }

        public Vector3 Scale
        {
            get => transform.localScale;
            set => transform.localScale = value;
        }

        public Transform Parent
        {
            get => transform.parent;
            // SetParent with a single argument keeps the world position.
            set => transform.SetParent(value);
        }

        /// <summary>
        /// Uses the Animator that GetComponent finds on this object, not the _animator field.
        /// </summary>
        public bool AnimationsEnabled
        {
            get => GetComponent<Animator>().enabled;
            set => GetComponent<Animator>().enabled = value;
        }

        public void AnimateIdle()
        {
            // Jumps straight to the InImmediate state, then the idle trigger moves it on to idle.
            _animator.Play("InImmediate");
            _animator.SetTrigger(_idleAnimTrigger);
        }

        public void ResetTrigger()
        {
            _animator.ResetTrigger("OnIdle");
        }
        
        public void AnimateOpen()
        {
            _animator.SetTrigger(_openAnimTrigger);
            Mode = ChestMode.Opened;
        }

        public void ReadyOpenIdle()
        {
            _animator.SetTrigger("OnReady");
            Mode = ChestMode.Opened;
        }
        
        public void AnimateDispatch()
        {
            _animator.SetTrigger(_dispatchAnimTrigger);
        }
        
        /// <summary>
        /// Immediate mode snaps in and goes idle. Otherwise the In state plays from its start, with
        /// Unity null checks guarding against this object or its animator having been destroyed.
        /// </summary>
        public void AnimateIn(bool isImmediate = false)
        {
            if (isImmediate)
            {
                _animator.Play("InImmediate");
                _animator.SetTrigger("OnIdle");
            }
            else if (this && gameObject && _animator)
            {
                _animator.Play("In");
            }
        }
        
        public void AnimateOut()
        {
            _animator.SetTrigger(_outAnimTrigger);
        }
        
        public void AnimateEmpty()
        {
            _animator.SetTrigger(_emptyAnimTrigger);
            Mode = ChestMode.Empty;
        }

        public void SetActive(bool state)
        {
            gameObject.SetActive(state);
        }
        
        public void SetShadowEnabled(bool value)
        {
            _shadowImage.enabled = value;
        }

        /// <summary>
        /// In the editor, takes the Animator from this object when none is assigned.
        /// </summary>
        private void OnValidate()
        {
            if (_animator == null)
            {
                _animator = GetComponent<Animator>();
            }

        }
    }
}
