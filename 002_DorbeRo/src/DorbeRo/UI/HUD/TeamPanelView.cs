/*
 * Team button view: while enabled it forwards its button's clicks to a listener list exposed as
 * ClickedSignal. OnTeamPanelClick raises the same signal by hand.
 */
namespace DorbeRo.UI.HUD
{
    using Base.UI;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class TeamPanelView : MonoBehaviour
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

        public void OnTeamPanelClick()
        {
            _clickedSignal.Invoke();
        }

        #endregion


        #region Monobehaviour Implementation

        /// <summary>
        /// Hooked on enable and removed on disable, so clicks reach listeners only while the view
        /// is active.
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
