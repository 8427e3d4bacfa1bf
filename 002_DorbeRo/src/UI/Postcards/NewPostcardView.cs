/*
 * Shows a newly received postcard and plays its jump animation. Activate sets the sprite, fires
 * OnShow and returns the card to the start pivot. OnActionClicked then runs one DOTween sequence
 * that moves and scales the card, pauses, and calls the callback from SetDoneCallback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Postcards
{
    public class NewPostcardView : MonoBehaviour
    {
        [Header("Basic")]
        [SerializeField] private Image _image;
        [SerializeField] private GameObject _postcardObject;
        [Header("Pivots")]
        [SerializeField] private GameObject _pcStartPivot;
        [SerializeField] private GameObject _pcArcPivot;
        [SerializeField] private GameObject _pcEndPivot;
        [Header("Animation")]
        [SerializeField] private AnimationCurve _moveCurve;
        [SerializeField] private float _moveDuration;
        [SerializeField] private AnimationCurve _scaleCurve;
        [SerializeField] private float _scaleDuration;
        [SerializeField] private float _landingDuration;

        private Animator _animator;
        private Action _doneCallback;
        private bool _isAnimate;

        private Sequence _sequence;
        
        /// <summary>
        /// The animator is fetched on first use, since the class has no Awake; a null postcard just
        /// hides the view.
        /// </summary>
        public void Activate(Postcard postcard)
        {
            if (_animator == null)
            {
                _animator = GetComponent<Animator>();
            }
            
            _isAnimate = false;
            
            if (postcard != null)
            {
                _image.sprite = postcard.Sprite;
                gameObject.SetActive(true);
                
                _animator.SetTrigger("OnShow");
                // The reset is needed because a previous jump leaves the card at the end pivot's
                // position and scale.
                ResetAnimatedObjectsState();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public void OnActionClicked()
        {
            // Nothing clears this flag when a jump ends, so later clicks are ignored until
            // Activate runs again.
            if (_isAnimate)
            {
                return;
            }
            
            AnimatePostcardJump();
            
            if (PlayerProgressManager.Instance.progress.currentLevel == 4)
            {
                AnalyticService.TutorialState(22);
            }
        }

        private void ResetAnimatedObjectsState()
        {
            _postcardObject.transform.position = _pcStartPivot.transform.position;
            _postcardObject.transform.localScale = _pcStartPivot.transform.localScale;
        }

        private void AnimatePostcardJump()
        {
            _isAnimate = true;
            
            _animator.SetTrigger("OnJump");

            _sequence = DOTween.Sequence();
            
            // CatmullRom bends the route through the arc pivot between start and end; 10 is the
            // path resolution DOTween uses per segment.
            _sequence.Append(_postcardObject
                    .transform
                    .DOPath(new[] {_pcStartPivot.transform.position, _pcArcPivot.transform.position, _pcEndPivot.transform.position}, 
                        _moveDuration, 
                        PathType.CatmullRom, 
                        PathMode.Sidescroller2D,
                        10)
                    .SetEase(_moveCurve).OnComplete(() =>
                    {
                        // OnLanding fires when the move ends, during the pause, and is skipped if
                        // the animator is gone.
                        if (_animator != null)
                        {
                            _animator.SetTrigger("OnLanding");                            
                        }
                    }));

            // Join runs scaling alongside the move, and the pause starts after both: with move 0.5
            // s, scale 0.3 s and landing 0.4 s, the callback runs at 0.9 s.
            _sequence.Join(_postcardObject
                .transform
                .DOScale(_pcEndPivot.transform.localScale, _scaleDuration)
                .SetEase(_scaleCurve));

            _sequence.AppendInterval(_landingDuration);
            
            _sequence.OnComplete(() =>
            {
                if (_doneCallback != null)
                {
                    _doneCallback();
                }
            });
        }

        public void SetDoneCallback(Action callback)
        {
            _doneCallback = callback;
        }

        private void KillSequence()
        {
            if (_sequence != null)
            {
                _sequence.Kill();
            }
        }

        private void OnDestroy()
        {
            KillSequence();
        }

        /// <summary>
        /// Kill does not complete the sequence by default, so a view disabled mid-jump never calls
        /// the done callback.
        /// </summary>
        private void OnDisable()
        {
            KillSequence();
        }
    }
}
