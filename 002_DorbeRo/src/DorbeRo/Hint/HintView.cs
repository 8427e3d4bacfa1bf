/*
 * Popup view for a hint, showing and hiding through one Animator and reporting its events through
 * OneListener fields. StartShow activates the object and plays the show state, while StartHide
 * plays the hide state. Without an animator, each start method calls its completion method at
 * once, so listeners still get the end events. The close button forwards clicks to the closeClick
 * listeners only while the component is enabled.
 */
using System;
using Base.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.Hint
{
    public sealed class HintView : MonoBehaviour
    {
        private const string ShowAnimationName = "Show";

        /// <summary>
        /// Despite its name, this holds the state that StartHide plays.
        /// </summary>
        private const string ShowAnimationNameRTL = "Hide";

        [SerializeField]
        private TextOverride _title;

        [SerializeField]
        private Animator _showHideAnimator;

        [SerializeField]
        private ButtonBehaviour _closeButton;

        [SerializeField]
        private RectTransform _container;
        
        /// <summary>
        /// Each event below forwards add and remove to one of these listeners instead of storing a
        /// delegate field.
        /// </summary>
        private readonly OneListener _showAnimationEnd = new OneListener();
        private readonly OneListener _hideAnimationEnd = new OneListener();
        private readonly OneListener _closeClick = new OneListener();
        
        public event Action SHOW_ANIMATION_END
        {
            add => _showAnimationEnd.Add(value);
            remove => _showAnimationEnd.Remove(value);
        }

        public event Action HIDE_ANIMATION_END
        {
            add => _hideAnimationEnd.Add(value);
            remove => _hideAnimationEnd.Remove(value);
        }

        /// <summary>
        /// May be unset. The mediator checks it for null before positioning.
        /// </summary>
        public RectTransform Container => _container;

        public event Action closeClick
        {
            add => _closeClick.Add(value);
            remove => _closeClick.Remove(value);
        }

        public string TitleLabel
        {
            set => _title.text = value;
        }

        #region Unity callbacks

        /// <summary>
        /// The click listener is bound only while the view is enabled and is dropped in OnDisable,
        /// so a disabled popup gets no clicks.
        /// </summary>
        private void OnEnable()
        {
            if (_closeButton)
            {
                UIUtils.AddClickListener(_closeButton, _closeClick);
            }              
        }

        private void OnDisable()
        {
            if (_closeButton)
            {
                UIUtils.RemoveClickListener(_closeButton, _closeClick);
            }
        }
        #endregion

        public void StartShow()
        {
            // Activates the object first, because an Animator on an inactive object cannot play.
            gameObject.SetActive(true);
            if (_showHideAnimator != null)
            {
                // Plays layer 0 from normalized time 0, so a show that is already running restarts
                // from the beginning.
                _showHideAnimator.Play(ShowAnimationName, 0, 0f);
            }
            else
            {
                OnShowAnimationComplete();
            }
        }

        /// <summary>
        /// Does not deactivate the object. Anything after the hide animation depends on the
        /// HIDE_ANIMATION_END listeners.
        /// </summary>
        public void StartHide()
        {            
            if (_showHideAnimator != null)
            {
                _showHideAnimator.Play(ShowAnimationNameRTL, 0, 0f);
            }
            else
            {
                OnHideAnimationComplete();
            }
        }
        
        private void OnShowAnimationComplete()
        {
            _showAnimationEnd.Invoke();
        }

        /// <summary>
        /// Public, unlike the show counterpart. Without an animator it is also reached directly
        /// from StartHide.
        /// </summary>
        public void OnHideAnimationComplete()
        {
            _hideAnimationEnd.Invoke();
        }
    }
}
