/*
 * Play button view: it turns button clicks into its ClickedSignal, shows the level label set by
 * its mediator and plays a short scale punch through AchieveReward.
 */
namespace DorbeRo.UI.HUD
{
    using UnityEngine;
    using UnityEngine.UI;
    using Base.UI;
    using System;
    using TMPro;
    using DG.Tweening;

    public class PlayPanelView : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private TextOverride _levelNumeber;

        [SerializeField]
        private ButtonLabel _button;

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private Vector3 _buttonPunchDirections = new Vector3(0.2f, 0.2f, 0.2f);

        [SerializeField]
        private float _buttonPunchDuration = 0.1f;


        /// <summary>
        /// Click listeners are collected here. The public event only adds to or removes from this
        /// list, and OnEnable connects it to the button.
        /// </summary>
        private readonly OneListener _clickedSignal = new OneListener();

        #endregion


        public event Action ClickedSignal
        {
            add { _clickedSignal.Add(value); }
            remove { _clickedSignal.Remove(value); }
        }

        public Vector3 RewardPosition => transform.position;

        public Vector3 RewardScale => Vector3.one;


        public void SetLevelText(string text)
        {
            _levelNumeber.text = text;
        }
        
        /// <summary>
        /// Raises the signal directly, just as a button click does.
        /// </summary>
        public void OnPlayPanelClick()
        {
            _clickedSignal.Invoke();
        }

        #region Monobehaviour Implementation

        /// <summary>
        /// Hooked on enable and unhooked on disable, so the button forwards clicks only while the
        /// panel is enabled.
        /// </summary>
        private void OnEnable()
        {
            UIUtils.AddClickListener(_button, _clickedSignal);
        }

        private void OnDisable()
        {
            UIUtils.RemoveClickListener(_button, _clickedSignal);
        }

        #endregion


        public void AchieveReward()
        {
            // A punch still running is completed first, so its scale is not captured below.
            transform.DOKill(true);
            // The animator is paused during the punch so it does not drive the scale at the same
            // time. The callback restores the scale captured before the punch and re-enables the
            // animator. The 10 is the punch vibrato.
            _animator.enabled = false;
            var defaultScale = transform.localScale;
            transform.DOPunchScale(_buttonPunchDirections, _buttonPunchDuration, 10).OnComplete(() =>
            {
                transform.localScale = defaultScale;
                _animator.enabled = true;
            });
        }
    }
}
