/*
 * Level targets view. It sets the title, shows either a lives count or an unlimited-lives icon,
 * triggers a lose-life animation, and toggles the close button while exposing its click as an
 * event. It also holds the target element views that the mediator fills.
 */
using System;
using System.Collections.Generic;
using Base.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.Windows
{
    public class LevelTargetsView : MonoBehaviour
    {
        [SerializeField]
        private TextOverride _title;
        
        [SerializeField]
        private ButtonBehaviour _closeButton;
        
        [SerializeField]
        private TextOverride _livesValue;
        
        [SerializeField]
        private Transform _targetsContainer;
        
        [SerializeField]
        private GameObject unlimLivesIcon;
        
        [SerializeField]
        private Animator decreaseLifeAnimator;
        
        [SerializeField]
        private List<TargetElementView> _targetElementViews;
        /// <summary>
        /// Hashed once per instance, so each trigger call passes an int instead of hashing the name
        /// again.
        /// </summary>
        private readonly int _decreaseAnimationHash = Animator.StringToHash("Decrease Life");

        
        public List<TargetElementView> TargetElementViews => _targetElementViews;

        public event Action CloseClickedSignal
        {
            add => _closeClickedSignal.Add(value);
            remove => _closeClickedSignal.Remove(value);
        }

        public void SetTitle(string text)
        {
            _title.text = text;
        }
        
        public void SetLivesText(string text, bool isUnlimitedLives)
        {
            _livesValue.text = text;
            // Exactly one of the number and the icon is visible. SetLivesText("5", false) shows
            // "5", while true shows only the icon, though the text is still written.
            _livesValue.gameObject.SetActive(!isUnlimitedLives);
            unlimLivesIcon.SetActive(isUnlimitedLives);
        }

        public void PlayDecreaseLifeAnimation()
        {
            decreaseLifeAnimator.SetTrigger(_decreaseAnimationHash);
        }

        public void SetCloseButtonActive(bool isActive)
        {
            _closeButton.gameObject.SetActive(isActive);
        }

        public void AddToPanel(GameObject element)
        {
            // Passing false keeps the element's local layout under the targets container, and
            // becoming the last sibling places it after the others.
            element.transform.SetParent(_targetsContainer, false);
            element.transform.SetAsLastSibling();
        }
        
        #region UIUtils

        private void OnEnable()
        {
            UIUtils.AddClickListener(_closeButton, _closeClickedSignal);
        }
        
        private void OnDisable()
        {
            UIUtils.RemoveClickListener(_closeButton, _closeClickedSignal);
        }

        private readonly OneListener _closeClickedSignal = new OneListener();
        #endregion
    }
}
