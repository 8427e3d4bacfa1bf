/*
 * Settings button view: while enabled it routes its button's clicks into a listener list exposed
 * as ClickedSignal. OnSettingsPanelClick raises the same signal directly.
 */
namespace DorbeRo.UI.HUD
{
    using Base.UI;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class SettingsPanelView : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private ButtonBehaviour _button;

        private readonly OneListener _clickedSignal = new OneListener();
        #endregion


        #region Public Properties

        public event Action ClickedSignal
        {
            add { _clickedSignal.Add(value); }
            remove { _clickedSignal.Remove(value); }
        }

        #endregion


        #region Public Implementation

        public void OnSettingsPanelClick()
        {
            _clickedSignal.Invoke();
        }

        #endregion


        #region Monobehaviour Implementation

        /// <summary>
        /// Hooked here and removed in OnDisable, so clicks are forwarded only while the view is
        /// enabled.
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
    }
}
