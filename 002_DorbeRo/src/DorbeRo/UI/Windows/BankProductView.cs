/*
 * Base shop card. Init stores the product and shows its localized price, or "--" when there is
 * none. A tap on the buy button raises BuyClickedSignal with that stored product. The click
 * listener is attached in OnEnable and removed in OnDisable, so taps are reported only while the
 * card is active. ShowAnimation only enables the animator if one is assigned.
 */
using System;
using Base.UI;
using TMPro;
using Traveling.Managers.Purchasing.Common;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Traveling.Utils;
using DorbeRo.UI.Windows;

namespace DorbeRo.UI.Windows
{
    public class BankProductView : MonoBehaviour
    {
        [SerializeField]
        protected ButtonBehaviour _button;

        [SerializeField]
        protected TextOverride _titleText;

        [SerializeField]
        protected TextOverride _buttonPriceText;

        [SerializeField]
        protected TextOverride _buttonDbgPriceText;

        [SerializeField]
        protected Animator _animator;

        public TextOverride TitleText
        {
            get => _titleText;
            set => _titleText = value;
        }

        protected BankProductItem _product;

        public event Action<BankProductItem> BuyClickedSignal
        {
            add => _buyClickedSignal.Add(value);
            remove => _buyClickedSignal.Remove(value);
        }

        /// <summary>
        /// The event's add and remove accessors forward to this listener object, which holds the
        /// subscribers and is invoked on a buy tap.
        /// </summary>
        readonly OneListener<BankProductItem> _buyClickedSignal = new OneListener<BankProductItem>();

        public virtual void Init(BankProductItem product)
        {
            _product = product;
            // The price label is optional in the prefab; when it is not assigned, no price is
            // written.
            if (_buttonPriceText != null)
            {
                _buttonPriceText.text = !string.IsNullOrEmpty(product.LocalizePrice) ? product.LocalizePrice : "--";
            }
        }

        public void OnClickButtonBuy()
        {
            // Passes the product stored by Init, so before Init runs the subscribers receive null.
            _buyClickedSignal.Invoke(_product);
        }

        public virtual void ShowAnimation()
        {
            if (_animator != null)
            {
                _animator.enabled = true;
            }
        }

        protected virtual void OnEnable()
        {
            UIUtils.AddClickListener(_button, OnClickButtonBuy);
        }

        protected virtual void OnDisable()
        {
            UIUtils.RemoveClickListener(_button, OnClickButtonBuy);
        }
    }
}
