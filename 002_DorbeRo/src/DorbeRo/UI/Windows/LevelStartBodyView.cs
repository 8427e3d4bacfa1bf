/*
 * Level-start body view. It shows a given number of stars, exposes the play button click and a
 * show-end signal as events, and gives access to its booster views and character container.
 */
using System;
using System.Collections.Generic;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;


namespace DorbeRo.UI.Windows
{
    public class LevelStartBodyView : MonoBehaviour
    {
        [SerializeField] 
        private List<GameObject> _stars;

        [SerializeField]
        private ButtonBehaviour _playButton;

        [SerializeField] 
        private Transform _characterContainer;
        
        [SerializeField]
        private List<BoosterItemView> _boosterItemViews;

        private readonly OneListener _clickedSignal = new OneListener();
        private readonly OneListener _showEnd = new OneListener();

        public event Action ClickedSignal
        {
            add { _clickedSignal.Add(value); }
            remove { _clickedSignal.Remove(value); }
        }
        
        public event Action ShowEnd
        {
            add { _showEnd.Add(value); }
            remove { _showEnd.Remove(value); }
        }

        public List<BoosterItemView> BoosterItemViews => _boosterItemViews;
        public Transform CharacterContainer => _characterContainer;

        public void EnableStarts(int starsCount)
        {
            // Hides all stars first, then shows the first starsCount, so a count of 3 shows
            // indices 0 to 2. A count above the list size throws, and a count of 0 leaves all
            // stars hidden.
            DisableStars();

            for (var i = 0; i < starsCount; i++)
            {
                _stars[i].SetActive(true);
            }
        }

        private void DisableStars()
        {
            foreach (var star in _stars)
            {
                star.SetActive(false);
            }
        }

        #region UIUtils
        /// <summary>
        /// The play click only reaches ClickedSignal handlers while the view is enabled.
        /// </summary>
        private void OnEnable()
        {
            UIUtils.AddClickListener(_playButton, _clickedSignal);
        }
        
        private void OnDisable()
        {
            UIUtils.RemoveClickListener(_playButton, _clickedSignal);
        }
        #endregion
        public void OnShowEnd()
        {
            // Raises ShowEnd, which LevelStartBodyMediator uses to decide whether to start a
            // tutorial.
            _showEnd.Invoke();
        }
    }
}
