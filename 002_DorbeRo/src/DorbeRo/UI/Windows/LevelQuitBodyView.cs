/*
 * Quit-confirmation body view. It sets the play and quit button labels and the body text, parents
 * a character into its container, and exposes play and quit clicks as events.
 */
using System;
using System.Collections.Generic;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DorbeRo.UI.Windows
{
    public class LevelQuitBodyView : MonoBehaviour
    {

        [SerializeField]
        private ButtonLabel _playButton;
        
        [SerializeField]
        private ButtonLabel _quitButton;

        [SerializeField]
        private TextOverride _text;

        [SerializeField]
        private Transform _characterContainer;

        public Transform CharacterContainer => _characterContainer;

        #region events
        /// <summary>
        /// Add and remove forward to a private OneListener, and the button only feeds that listener
        /// while the component is enabled.
        /// </summary>
        public event Action PlayClickedSignal
        {
            add { _playClickedSignal.Add(value); }
            remove { _playClickedSignal.Remove(value); }
        }
        
        
        public event Action QuitClickedSignal
        {
            add { _quitClickedSignal.Add(value); }
            remove { _quitClickedSignal.Remove(value); }
        }
        #endregion

        public void SetPlayText(string text)
        {
            _playButton.Text = text;
        }
        
        public void SetQuitText(string text)
        {
            _quitButton.Text = text;
        }

        public void SetBodyText(string text)
        {
            _text.SetText(text);
        }
        
        public void AddCharacter(GameObject element)
        {
            // Passing false keeps the character's local position and scale relative to the
            // container, and becoming the last sibling places it after existing children.
            element.transform.SetParent(_characterContainer, false);
            element.transform.SetAsLastSibling();
        }

        public void OnShowEnd()
        {
           
        }
        
        #region UIUtils

        /// <summary>
        /// Adding here and removing in OnDisable keeps the pairing balanced, so each enable adds
        /// the listeners that the matching disable removes.
        /// </summary>
        private void OnEnable()
        {
            UIUtils.AddClickListener(_playButton, _playClickedSignal);
            UIUtils.AddClickListener(_quitButton, _quitClickedSignal);
        }

        private void OnDisable()
        {
            UIUtils.RemoveClickListener(_playButton, _playClickedSignal);
            UIUtils.RemoveClickListener(_quitButton, _quitClickedSignal);
        }

        private readonly OneListener _playClickedSignal = new OneListener();
        private readonly OneListener _quitClickedSignal = new OneListener();
        #endregion
    }
}
