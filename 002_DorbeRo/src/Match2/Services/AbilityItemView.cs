/*
 * Wraps an ability item's Animator and transform. Both animation setters play a named state from
 * time zero, force an immediate evaluation, and keep IsAnimationPlay true for the current state's
 * length through a DOTween delayed call. Animation rebinds the Animator first;
 * AnimationWithoutRebind keeps its current bindings. A null name or an inactive object clears the
 * flag and stops playback.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Match2.Services
{
    public class AbilityItemView: MonoBehaviour
    {
        [SerializeField]
	    protected Animator _animator;
        public bool IsAnimationPlay{ get; private set; }

        public AbilityId Id;

        /// <summary>
        /// Returns the last name given to either setter, including null, whereas the Animation
        /// getters read the clip actually playing on layer 0.
        /// </summary>
        public string CurrentAnimation => _animaton; 
        private string _animaton;
        private Tween _playTween;

        public Vector3 Position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Vector3 LocalPosition
        {
            get => transform.localPosition;
            set => transform.localPosition = value;
        }

        public Vector3 Scale
        {
            get => transform.localScale;
            set => transform.localScale = value;
        }

        public Quaternion Rotation
        {
            get => transform.localRotation;
            set => transform.localRotation = value;
        }
        
        /// <summary>
        /// Write-only; scales playback of the whole Animator, all layers included.
        /// </summary>
        public float SetSpeed {
            set { _animator.speed = value; }
        }

        public virtual string AnimationWithoutRebind
        {
            // First throws InvalidOperationException when layer 0 has no clip playing.
            get { return _animator.GetCurrentAnimatorClipInfo(0).First().clip.name; }
            set
            {
                _animaton = value;
                if (value != null && gameObject.activeSelf)
                {
                    IsAnimationPlay = true;
                    _animator.Play(value, -1, 0f);
                    // Applies the state change now, so AnimationLength, read below, reports the
                    // new state rather than the previous one.
                    _animator.Update(0f);
                    // IsAnimationPlay clears after one clip length. A clip started again within
                    // that time replaces the earlier call.
                    _playTween?.Kill();
                    _playTween = DOVirtual.DelayedCall(AnimationLength, () => IsAnimationPlay = false);
                }
                else
                {
                    IsAnimationPlay = false;
                    _animator.StopPlayback();
                }
            }
        }
        public virtual string Animation
        {
            get { return _animator.GetCurrentAnimatorClipInfo(0).First().clip.name; }
            set
            {
                _animaton = value;
                if (value != null && gameObject.activeSelf)
                {
                    IsAnimationPlay = true;
                    // Resets the Animator to its default bindings before playing, so values left
                    // by the previous clip do not carry over; AnimationWithoutRebind skips this
                    // step.
                    _animator.Rebind();
                    _animator.Play(value, -1, 0f);
                    _animator.Update(0f);
                    _playTween?.Kill();
                    _playTween = DOVirtual.DelayedCall(AnimationLength, () => IsAnimationPlay = false);
                }
                else
                {
                    IsAnimationPlay = false;
                    _animator.StopPlayback();
                }
            }
        }

        public void ResetAnimation()
        {
            _animator.StopPlayback();
        }

        public float AnimationSpeed
        {
            get => _animator.GetCurrentAnimatorStateInfo(0).speed;
			set => _animator.GetCurrentAnimatorClipInfo(0)[0].clip.frameRate = value;
        }

        /// <summary>
        /// Length in seconds of the current state on layer 0, used as the delay before
        /// IsAnimationPlay clears.
        /// </summary>
        public float AnimationLength => _animator.GetCurrentAnimatorStateInfo(0).length;
    }
}
