/*
 * Level-complete body view. It sets the score, body and button texts, parents the character, shows
 * a given number of stars with a popup animation, and raises a click event from its button while
 * enabled.
 */
using System;
using System.Collections.Generic;
using Base.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Constants;


namespace DorbeRo.UI.Windows
{
    public class LevelCompleteBodyView : MonoBehaviour
    {
        #region Serialzie Fields

        /// <summary>
        /// Matched by index with _stasGO: entry i here animates the star whose object is
        /// _stasGO[i].
        /// </summary>
        [SerializeField] 
        private List<Animator> _stars;

        [SerializeField] 
        private List<GameObject> _stasGO;
        
        [SerializeField] 
        private TextOverride _yourScoresText;
        
        [SerializeField] 
        private TextOverride _scoresText;

        [SerializeField] 
        private Transform _characterContainer;
        
        [SerializeField]
        private ButtonLabel _button;

        #endregion
        
        #region public properties

        public Transform CharacterContainer => _characterContainer;

        #endregion

        #region events
        public event Action ClickedSignal
        {
            add { _clickedSignal.Add(value); }
            remove { _clickedSignal.Remove(value); }
        }
        #endregion
        
        public void AddCharacter(GameObject element)
        {
            // Passing false keeps the character's local layout under the container, and as the
            // last sibling it comes after any existing children.
            element.transform.SetParent(_characterContainer, false);
            element.transform.SetAsLastSibling();
        }

        public void SetBodyText(string text)
        {
            _yourScoresText.text = text;
        }

        public void SetScoreText(string text)
        {
            _scoresText.text = text;
        }
        
        public void SetNextText(string text)
        {
            _button.Text = text;
        }

        public void EnableStart(int starsCount)
        {
            // Resets every star first, so a smaller count than a previous call leaves no extra
            // stars visible.
            DisableStars();

            // Shows stars 0 to starsCount-1; with starsCount 2, the first two objects are
            // activated and animated. The count must not exceed either list's size, or indexing
            // throws, and a count of 0 leaves all stars hidden.
            for (var i = 0; i < starsCount; i++)
            {
                _stasGO[i].SetActive(true);
                _stars[i].Play(AnimationConstants.STAR_POPUP_SHOW);
            }
        }

        public void DisableStars()
        {
            // The loop is bounded by _stars.Count but indexes _stasGO, so both lists need the same
            // length.
            for (var i = 0; i < _stars.Count; i++)
            {
                _stasGO[i].SetActive(false);
            }
        }

        public void OnShowEnd()
        {
        }
        
        private void OnEnable()
        {
            UIUtils.AddClickListener(_button, _clickedSignal);
        }
        
        private void OnDisable()
        {
            UIUtils.RemoveClickListener(_button, _clickedSignal);
        }
        
        private readonly OneListener _clickedSignal = new OneListener();
        
    }
}
