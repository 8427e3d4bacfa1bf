/*
 * Unity view for the starter-pack window: serialized labels, a sale tag and a timer object are
 * exposed as write-only properties. Buy-button clicks reach BuyButtonClickSignal subscribers
 * through one OneListener, which is attached in OnEnable and removed in OnDisable, so clicks are
 * forwarded only while the object is enabled.
 */
using System;
using Base.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Constants;

// ReSharper disable once CheckNamespace
namespace DorbeRo.UI.Windows
{
    public class StarterPackWindowView : BaseWindowView
    {
        [SerializeField] [Header("---")] private ButtonBehaviour _buttonBuy;
        [SerializeField] private Transform _characterContainerTr;
        [SerializeField] private TextMeshProUGUI _buttonPrice;
        [SerializeField] private TextMeshProUGUI _textDiscount;
        [SerializeField] private TextMeshProUGUI _textLifeTime;
        [SerializeField] private TextMeshProUGUI _textCoins;
        [SerializeField] private TextMeshProUGUI _textTimer;
        
        [SerializeField][Header("STUFF")] private TextMeshProUGUI _textRoket;
        [SerializeField] private TextMeshProUGUI _textCompass;
        [SerializeField] private TextMeshProUGUI _textHammer;
        [SerializeField] private GameObject _saleTagGO;
        [SerializeField] private GameObject _timerGO;

        private readonly OneListener _buyButtonClickSignal = new OneListener();
        public event Action BuyButtonClickSignal
        {
            add { _buyButtonClickSignal.Add(value); }
            remove { _buyButtonClickSignal.Remove(value); }
        }
        /// <summary>
        /// Each setter writes straight to its serialized reference with no null check, so every
        /// reference must be assigned before the mediator sets its value.
        /// </summary>
        public string ButtonPrice
        {
            set { _buttonPrice.text = value; }
        }

        public string Title
        {
            set { _title.text = value; }
        }

        public string Coins
        {
            set { _textCoins.text = value; }
        }

        public string LifeTime
        {
            set { _textLifeTime.text = value; }
        }

        public string Discount
        {
            set
            {
                _textDiscount.text = value;
            }
        }

        public bool ShowDiscount
        {
            set { _saleTagGO.SetActive(value); }
        }

        public string TimerText
        {
            set { _textTimer.text = value; }
        }

        public Transform CharacterContainer { get { return _characterContainerTr; } }

        /// <summary>
        /// Show and hide animation names come from shared constants.
        /// </summary>
        protected override string ShowAnimationName { get { return AnimationConstants.SHOW; } }

        protected override string HideAnimationName { get { return AnimationConstants.HIDE; } }
        
        /// <summary>
        /// One value fills the rocket, compass and hammer labels alike.
        /// </summary>
        public string StaffCount
        {
            set
            {
                _textRoket.text = value;
                _textCompass.text = value;
                _textHammer.text = value;
            }
        }

        /// <summary>
        /// Checking activeSelf first skips SetActive when nothing changes, since the mediator sets
        /// this every second.
        /// </summary>
        public bool ShowTimer
        {
            set
            {
                if (_timerGO.activeSelf != value)
                {
                    _timerGO.SetActive(value);
                }
            }
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();

            _buttonBuy.AddClickListener(_buyButtonClickSignal);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            
            // Removes only this view's listener, not every listener on the button.
            _buttonBuy.RemoveClickListener(_buyButtonClickSignal);
        }
    }
}
