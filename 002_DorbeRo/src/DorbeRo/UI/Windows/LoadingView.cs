/*
 * Unity view for the loading window that exposes serialized UI references to its mediator. Its
 * text properties tolerate references left unassigned in the inspector: reads return an empty
 * string and writes are dropped. Show and hide use the shared animation names.
 */
using Base.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Constants;


namespace DorbeRo.UI.Windows
{
    public class LoadingView : BaseWindowView
    {
        [SerializeField]
        private TextOverride _loadingText;
        [SerializeField]
        private TextOverride _additionalTipText;
        [SerializeField]
        private GameObject _additionalTip;
        [SerializeField]
        private GameObject _decor;
        [SerializeField]
        private TextOverride _loadingTextPoints;
        [SerializeField]
        private Transform _tipsContainer;
        [SerializeField]
        private ImageOverride _back;

        public ImageOverride Back
        {
            get { return _back; }
        }

        /// <summary>
        /// Guarded against an unassigned _loadingText, so the mediator can set it on any prefab
        /// variant without a null check.
        /// </summary>
        public string LoadingText
        {
            get
            {
                if(_loadingText != null)
                {
                    return _loadingText.text;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                if(_loadingText != null)
                {
                    _loadingText.text = value;
                }
            }
        }

        /// <summary>
        /// Write-only: the mediator only pushes the animated dots here and never reads them back.
        /// </summary>
        public string LoadingTextPoints
        {
            set
            {
                if (_loadingTextPoints != null)
                {
                    _loadingTextPoints.text = value;
                }
            }
        }

        public TextOverride AdditionalTipText
        {
            get { return _additionalTipText; }
        }

        public GameObject AdditionalTip
        {
            get { return _additionalTip; }
        }

        public GameObject Decor
        {
            get { return _decor; }
        }

        protected override string ShowAnimationName
        {
            get { return AnimationConstants.SHOW;}
        }

        protected override string HideAnimationName
        {
            get { return AnimationConstants.HIDE; }
        }

        /// <summary>
        /// Settable as well as readable, so the container that tips are parented into and cleared
        /// from can be swapped at runtime.
        /// </summary>
        public Transform TipsContainer { get => _tipsContainer; set => _tipsContainer = value; }
        
    }

}
