using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Traveling.UI
{
    /// <summary>
    /// Debug view for promo packs. It has an optional text label and three public click methods
    /// that raise events.
    /// </summary>
    public class PromoPackDebugView : DebugSubPanelView
    {
        /// <summary>
        /// Public and also marked SerializeField. Text still checks it for null before writing.
        /// </summary>
        [SerializeField]
        public TextMeshProUGUI _text;

        public string Text
        {
            set
            {
                if (_text != null)
                {
                    _text.text = value;
                }
            }
        }

        /// <summary>
        /// Empty default handlers let these events be invoked without subscribers.
        /// </summary>
        public event Action OnBuyPromoClickedEvent = () => { };

        public event Action OnBuyClickedEvent = () => { };

        public event Action OnTimeLeftClickedEvent = () => { };

        public void OnClickBuyPromo()
        {
            OnBuyPromoClickedEvent();
        }

        public void OnClickBuy()
        {
            OnBuyClickedEvent();
        }

        public void OnClickTimeLeft()
        {
            OnTimeLeftClickedEvent();
        }
    }
}
