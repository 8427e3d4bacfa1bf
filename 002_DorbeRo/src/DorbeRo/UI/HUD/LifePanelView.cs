/*
 * Lives HUD widget. It switches between unlimited and normal life icons, shows the count and timer
 * texts, and reports clicks to ClickedSignal subscribers.
 */
using Base.UI;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.HUD
{
    public class LifePanelView : MonoBehaviour
    {
        [SerializeField] private ImageOverride _unlimImage;
        [SerializeField] private ImageOverride _livesImage;
        [SerializeField] private TextOverride _lifesCountText;
        [SerializeField] private TextOverride _timerText;
        [SerializeField]
        private ButtonBehaviour _button;


        #region Signals

        /// <summary>
        /// Subscribers live here, so they stay registered while the button hookup is added on
        /// enable and removed on disable.
        /// </summary>
        private readonly OneListener _clickedSignal = new OneListener();

        public event Action ClickedSignal
        {
            add => _clickedSignal.Add(value);
            remove => _clickedSignal.Remove(value);
        }

        #endregion


        public void SetLifesCountActive(bool isActive)
        {
            _lifesCountText.gameObject.SetActive(isActive);
        }

        public void SetLifesCountText(string lifesCountText)
        {
            _lifesCountText.text = lifesCountText;
        }

        /// <summary>
        /// The two icons are always set to opposite states, so exactly one of them is active after
        /// the call.
        /// </summary>
        public void SetUnlimIconActive(bool isActive)
        {
            _unlimImage.gameObject.SetActive(isActive);
            _livesImage.gameObject.SetActive(!isActive);
        }

        public void SetTimerText(string text)
        {
            _timerText.text = text;
        }

        /// <summary>
        /// Raises the click signal directly, without going through the button, so the same
        /// subscribers run.
        /// </summary>
        public void OnLifePanelClick()
        {
            _clickedSignal.Invoke();
        }

        /// <summary>
        /// Hooks the button to the signal only while the widget is active. OnDisable removes that
        /// hookup.
        /// </summary>
        private void OnEnable()
        {
            UIUtils.AddClickListener(_button, _clickedSignal);
        }

        private void OnDisable()
        {
            UIUtils.RemoveClickListener(_button, _clickedSignal);
        }
    }
}
