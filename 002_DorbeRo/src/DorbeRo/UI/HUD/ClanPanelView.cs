/*
 * Clan panel view that turns clicks on its serialized button into the ClickedSignal event. A
 * OneListener holds the event's subscribers.
 */
using System;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.HUD
{
    public class ClanPanelView : MonoBehaviour
    {
        [SerializeField] private ButtonLabel _facebookButton;

        private readonly OneListener _clickedSignal = new OneListener();

        public event Action ClickedSignal
        {
            add
            {
                _clickedSignal.Add(value);
            }
            remove
            {
                _clickedSignal.Remove(value);
            }
        }

        void OnEnable()
        {
            UIUtils.AddClickListener(_facebookButton, _clickedSignal);
        }

        /// <summary>
        /// The button is wired again in OnEnable, so clicks reach subscribers only while the
        /// component is enabled.
        /// </summary>
        void OnDisable()
        {
            UIUtils.RemoveAllClickListeners(_facebookButton);
        }
    }
}
