/*
 * Debug view for the wheel of fortune. It shows one text message and turns two public click
 * methods into events for its mediator.
 */
using System;
using TMPro;
using UnityEngine;

namespace DorbeRo.Traveling.WheelOfFortune
{
    public class WheelOfFortuneDebugView : global::Traveling.UI.DebugSubPanelView
    {
        [SerializeField]
        private TextMeshProUGUI message;

        public string Message
        {
            set => message.text = value;
        }

        /// <summary>
        /// The events start with empty handlers, so they can be invoked even when no mediator has
        /// subscribed.
        /// </summary>
        public event Action OnGetSpinClickedEvent = () => { };

        public event Action OnBuyPaidSpinClickedEvent = () => { };

        public void OnClickGetSpin()
        {
            OnGetSpinClickedEvent();
        }

        public void OnClickBuyPaidSpin()
        {
            OnBuyPaidSpinClickedEvent();
        }
    }
}
