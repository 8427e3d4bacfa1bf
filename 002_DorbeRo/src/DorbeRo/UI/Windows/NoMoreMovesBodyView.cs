/*
 * Unity view for the no-more-moves body. It exposes setters for its texts, a container that takes
 * character objects, and a click event on its button. The click subscribers live in
 * _clickedSignal, and the button is wired to it only while the component is enabled.
 */
using Base.UI;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.Windows
{
    public class NoMoreMovesBodyView : MonoBehaviour
    {
        [SerializeField]
        private ButtonLabel _button = null;
        [SerializeField]
        private TextOverride _bodyText = null;
        [SerializeField]
        private TextOverride _movesCount = null;
        [SerializeField]
        private TextOverride _priceText = null;
        [SerializeField]
        private Transform _characterContainer = null;

        public Transform CharacterContainer
        {
            get { return _characterContainer; }
        }

        private readonly OneListener _clickedSignal = new OneListener();
        /// <summary>
        /// Custom add/remove forwards subscribers to _clickedSignal, the object that receives the
        /// button clicks.
        /// </summary>
        public event Action ClickedSignal
        {
            add { _clickedSignal.Add(value); }
            remove { _clickedSignal.Remove(value); }
        }

        public void SetBodyText(string text)
        {
            _bodyText.text = text;
        }

        public void AddCharacter(GameObject element)
        {
            element.transform.SetParent(_characterContainer, false);
            // Moves the added element to the end of the sibling order, so it renders after, and
            // over, earlier characters.
            element.transform.SetAsLastSibling();
        }

        public void SetMovesText(string text)
        {
            _movesCount.text = text;
        }
        public void SetPriceText(string text)
        {
            _priceText.text = text;
        }

        public void SetButtonText(string text)
        {
            _button.Text = text;
        }

        /// <summary>
        /// Click forwarding follows the enabled state, so a disabled view raises no ClickedSignal.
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
