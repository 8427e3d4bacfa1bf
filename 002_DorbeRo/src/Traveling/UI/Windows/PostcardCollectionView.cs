/*
 * Unity view for one postcard collection. SetData takes a PostcardCollectionEntity, fills the
 * title, progress bar, open button, chest animation and ribbon sprites, and builds one pooled
 * PostcardView per postcard. Clicks on the open button are raised as OPEN with the collection Id,
 * and clicks from child postcards are relayed as POSTCARD_OPEN with the postcard's own Id. Clear
 * detaches from every child, clears it and returns all pooled instances. Clear must run before
 * SetData is reused, because SetData appends to the tracked list without emptying it.
 */
using System;
using System.Collections.Generic;
using Base.UI;
using Base.UI.Pool;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.UI.Windows;

namespace Traveling.UI.Windows
{
    public class PostcardCollectionView : MonoBehaviour
    {
        [SerializeField]
        private TextOverride _titleText;

        [SerializeField]
        private GameObject _bottomPanelObject;
        
        [SerializeField]
        private GameObject _openButtonObject;
        [SerializeField]
        private ButtonLabel _openButton;

        [SerializeField]
        private GameObject _progressBarObject;
        [SerializeField]
        private SliderOverride _progressBarSlider;
        [SerializeField]
        private TextOverride _progressBarText;
        [SerializeField]
        private Animator _chestAnimator;

        [SerializeField]
        private ComponentPoolFactory _componentPoolFactory;
        
        [SerializeField]
        private ImageOverride[] ribbons;
        [SerializeField]
        private Sprite activeRibbonSprite;
        [SerializeField]
        private Sprite inactiveRibbonSprite;

        private readonly OneListener<string> _openListener = new OneListener<string>();
        private readonly OneListener<string> _postcardOpenListener = new OneListener<string>();
        /// <summary>
        /// Postcard views taken from the pool by SetData; Clear walks this list to unsubscribe from
        /// each one before releasing the pool.
        /// </summary>
        private readonly List<PostcardView> _postcardsViewList = new List<PostcardView>();

        public event Action<string> OPEN
        {
            add { _openListener.Add(value); }
            remove { _openListener.Remove(value); }
        }
        
        public event Action<string> POSTCARD_OPEN
        {
            add { _postcardOpenListener.Add(value); }
            remove { _postcardOpenListener.Remove(value); }
        }

        private string Id { get; set; }

        private string TitleText 
        { 
            set
            {
                if (_titleText != null)
                {
                    _titleText.text = value;
                }
            }
        }

        private bool IsBottomPanelEnabled
        {
            set
            {
                // SetActive is called only when the state actually changes, and a missing
                // reference is ignored; the progress and open-button toggles follow the same
                // pattern.
                if (_bottomPanelObject != null && _bottomPanelObject.activeSelf != value)
                {
                    _bottomPanelObject.SetActive(value);
                }
            }
        }
        
        private bool IsProgressEnabled
        {
            set
            {
                if (_progressBarObject != null && _progressBarObject.activeSelf != value)
                {
                    _progressBarObject.SetActive(value);
                }
            }
        }

        private string ProgressText
        {
            set
            {
                if (_progressBarText != null)
                {
                    _progressBarText.text = value;
                }
            }
        }

        private float ProgressSliderValue
        {
            set
            {
                if (_progressBarSlider != null)
                {
                    _progressBarSlider.value = value;
                }
            }
        }
        
        private bool IsOpenButtonEnabled
        {
            set
            {
                if (_openButtonObject != null && _openButtonObject.activeSelf != value)
                {
                    _openButtonObject.SetActive(value);
                }
            }
        }

        private void OnEnable()
        {
            UIUtils.AddClickListener(_openButton, OnOpenButtonClicked);
        }

        private void OnDisable()
        {
            UIUtils.RemoveClickListener(_openButton, OnOpenButtonClicked);
        }
        
        /// <summary>
        /// OnInImmediate is always triggered first; OnIdle is triggered as well only when opening
        /// is available.
        /// </summary>
        private void ChestIn(bool isOpenAvailable)
        {
            if (_chestAnimator != null)
            {
                _chestAnimator.SetTrigger("OnInImmediate");
            }

            if (isOpenAvailable && _chestAnimator != null)
            {
                _chestAnimator.SetTrigger("OnIdle");
            }
        }

        public void SetData(PostcardCollectionEntity data)
        {
            Id = data.Id;
            TitleText = data.Name;

            for (var i = 0; i < data.Postcards.Count; i++)
            {
                var item = data.Postcards[i];
                // The pool may return null, in which case that postcard is skipped and no view is
                // tracked for it.
                var view = _componentPoolFactory.Get<PostcardView>();
                if (view != null)
                {
                    view.OPEN += PostcardOpenListener;
                    view.SetData(item);
                    
                    _postcardsViewList.Add(view);
                }
            }

            IsBottomPanelEnabled = data.IsBottomPanelEnabled;
            IsProgressEnabled = data.IsProgressEnabled;
            // For 3 of 5 postcards, the text reads "3/5" and the slider gets 0.6. The float cast
            // makes the division floating point, since integer division would give 0.
            ProgressText = string.Format("{0}/{1}", data.ProgressCurrentValue, data.ProgressTotalValue);
            ProgressSliderValue = (float) data.ProgressCurrentValue / data.ProgressTotalValue;
            IsOpenButtonEnabled = data.IsOpenButtonEnabled;
            // Uses the same flag as the open button, so the idle chest trigger fires only when
            // opening is offered.
            ChestIn(data.IsOpenButtonEnabled);
            
            IsRibbonsActive = data.IsAvailable;
        }

        /// <summary>
        /// Assumes _openButton is assigned, as this setter has no null check.
        /// </summary>
        public string OpenButtonText
        {
            set { _openButton.Text = value; }
        }

        public void Clear()
        {
            for (var i = 0; i < _postcardsViewList.Count; i++)
            {
                var view = _postcardsViewList[i];
                view.OPEN -= PostcardOpenListener;
                
                view.Clear();
            }
            
            _postcardsViewList.Clear();
            // Releasing through the factory after clearing each view returns every pooled instance
            // at once.
            _componentPoolFactory.ReleaseAllInstances();
        }

        private bool IsRibbonsActive
        {
            set 
            { 
                // Every ribbon gets the active sprite when the collection is available and the
                // inactive one otherwise.
                foreach (var ribbon in ribbons)
                {
                    ribbon.sprite = value ? activeRibbonSprite : inactiveRibbonSprite;
                }
            }
            
        }

        private void OnOpenButtonClicked()
        {
            _openListener.Invoke(Id);
        }
        
        private void PostcardOpenListener(string postcardId)
        {
            _postcardOpenListener.Invoke(postcardId);
        }
    }
}
