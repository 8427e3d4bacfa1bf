/*
 * Bank window layout, holding the coin label, the more-offers text and button, a button panel, and
 * the content transform under which product cards are placed. The mediator rebuilds the list
 * through ClearContent and AddToContent. AddToContent also records each card in BankProductList,
 * which ClearContent does not touch, so the mediator clears that list itself. The more-offers
 * button raises MoreOffersClickedSignal only while the view is enabled.
 */
using System;
using System.Collections.Generic;
using Base.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Constants;
using DorbeRo.UI.Windows;

namespace DorbeRo.UI.Windows
{
    public class BankWindowView : BaseLevelWindowView
    {
        [SerializeField]
        private TextOverride _coinsText;

        [SerializeField]
        private TextOverride moreOffersText;

        [SerializeField]
        private GameObject _buttonPanel;

        [SerializeField]
        private Transform _content;

        [SerializeField]
        private ButtonBehaviour _moreOffersButton;

        private readonly List<BankProductView> _bankProductList = new List<BankProductView>();

        public GameObject ButtonPanel => _buttonPanel;

        public List<BankProductView> BankProductList => _bankProductList;


        public event Action MoreOffersClickedSignal
        {
            add => _moreOffersClickedSignal.Add(value);
            remove => _moreOffersClickedSignal.Remove(value);
        }

        readonly OneListener _moreOffersClickedSignal = new OneListener();

        protected override string ShowAnimationName => AnimationConstants.WINDOW_SHOW;
        protected override string HideAnimationName => AnimationConstants.WINDOW_HIDE;

        public void SetCoinsText(string text)
        {
            _coinsText.text = text;
        }

        public string MoreOffersText
        {
            set => moreOffersText.text = value;
        }

        public void ClearContent()
        {
            // Unity's Destroy takes effect at the end of the frame, so the children being iterated
            // stay in place for the rest of the loop.
            foreach (Transform child in _content)
            {
                Destroy(child.gameObject);
            }
        }

        public void AddToContent(BankProductView item)
        {
            _bankProductList.Add(item);
            var rectTransform = item.transform;
            // Passing false keeps the card's local layout values instead of adjusting them for the
            // content's transform. Scale is then reset, and the card is moved to the end, so cards
            // appear in the order they were added.
            rectTransform.SetParent(_content, false);
            rectTransform.localScale = Vector3.one;
            rectTransform.SetAsLastSibling();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UIUtils.AddClickListener(_moreOffersButton, _moreOffersClickedSignal);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            UIUtils.RemoveClickListener(_moreOffersButton, _moreOffersClickedSignal);
        }
    }
}
