using System;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Constants;

namespace Traveling.UI.Map.Cheats
{
    /// <summary>
    /// View for the in-level cheat panel. Each button click is forwarded to a matching event, and
    /// the panel is animated with HUD show and hide states. OnEnable attaches listeners to the
    /// activity, win, lose, skip and shuffle buttons. OnDisable removes the same five. The
    /// quick-lose button gets no listener here. Events start with empty handlers so they can be
    /// raised without subscribers.
    /// </summary>
    public class FieldCheatsView : MonoBehaviour
    {
        [SerializeField] private Animator _animator;
        [SerializeField] private Button _button;
        [SerializeField] private Button _winButton;
        [SerializeField] private Button _looseButton;
        [SerializeField] private Button _quickLooseButton;
        [SerializeField] private Button _skipButton;
        [SerializeField] private Button _shuffleButton;

        /// <summary>
        /// Raised by OnWin. FieldCheatsMediator handles it by winning the level.
        /// </summary>
        public event Action OnWinClickedEvent = () => { };

        public event Action OnLoseClickedEvent = () => { };
        
        /// <summary>
        /// No button in this class raises this event.
        /// </summary>
        public event Action OnQuickLoseClickedEvent = () => { };

        public event Action OnSkipClickedEvent = () => { };

        public event Action OnShuffleClickedEvent = () => { };

        public event Action OnActivityButtonClicked = () => { };


        private void OnEnable()
        {
            UIUtils.AddClickListener(_button, OnActivity);
            UIUtils.AddClickListener(_winButton, OnWin);
            // The lose button raises OnLoseClickedEvent through OnLoose.
            UIUtils.AddClickListener(_looseButton, OnLoose);
            UIUtils.AddClickListener(_skipButton, OnSkip);
            UIUtils.AddClickListener(_shuffleButton, OnShuffle);
        }
        
        private void OnShuffle()
        {
            OnShuffleClickedEvent();
        }

        private void OnSkip()
        {
            OnSkipClickedEvent();
        }

        private void OnLoose()
        {
            OnLoseClickedEvent();
        }

        private void OnWin()
        {
            OnWinClickedEvent();
        }

        private void OnActivity()
        {
            OnActivityButtonClicked();
        }

        /// <summary>
        /// Each removal mirrors an addition in OnEnable, so disable and enable cycles do not stack
        /// listeners.
        /// </summary>
        private void OnDisable()
        {
            UIUtils.RemoveClickListener(_button, OnActivity);
            UIUtils.RemoveClickListener(_winButton, OnWin);
            UIUtils.RemoveClickListener(_looseButton, OnLoose);
            UIUtils.RemoveClickListener(_skipButton, OnSkip);
            UIUtils.RemoveClickListener(_shuffleButton, OnShuffle);
        }

        /// <summary>
        /// Virtual, so a subclass can change how the panel opens. HideCheatPanel is not virtual.
        /// </summary>
        public virtual void ShowCheatPanel()
        {
            _animator.Play(AnimationConstants.HUD_SHOW);
        }

        public void HideCheatPanel()
        {
            _animator.Play(AnimationConstants.HUD_HIDE);
        }
    }
}
