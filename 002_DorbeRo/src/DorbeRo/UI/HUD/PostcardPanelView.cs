/*
 * Postcard button view: clicks on its button become ClickedSignal. Write-only properties let the
 * mediator toggle the highlight, bubble and achieve effect, set the counter and title, and play an
 * animator state by name. The object toggles compare activeSelf first, so SetActive is called only
 * on a real change.
 */
namespace DorbeRo.UI.HUD
{
    using System;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using Base.UI;

    public class PostcardPanelView : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private ButtonBehaviour _button;

        [SerializeField]
        private GameObject _highlihtObject;

        [SerializeField]
        private GameObject _bubbleObject;

        [SerializeField]
        private TextOverride _bubbleCounterText;

        [SerializeField]
        private TextOverride _title;

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private GameObject _achieveEffectObject;

        /// <summary>
        /// Listener list behind ClickedSignal; OnEnable connects it to _button.
        /// </summary>
        private readonly OneListener _clickedSignal = new OneListener();

        #endregion


        #region Public Properties

        public event Action ClickedSignal
        {
            add { _clickedSignal.Add(value); }
            remove { _clickedSignal.Remove(value); }
        }

        #endregion

        #region Public Implementation

        /// <summary>
        /// Raises ClickedSignal directly, just as a button click does.
        /// </summary>
        public void OnStarChestPanelClick()
        {
            _clickedSignal.Invoke();
        }

        #endregion


        #region Monobehaviour Implementation

        /// <summary>
        /// Connected only while enabled; OnDisable removes the hook.
        /// </summary>
        private void OnEnable()
        {
            UIUtils.AddClickListener(_button, _clickedSignal);
        }

        private void OnDisable()
        {
            UIUtils.RemoveClickListener(_button, _clickedSignal);
        }

        #endregion

        public bool IsHighlightEnabled
        {
            set
            {
                if (_highlihtObject.activeSelf != value)
                {
                    _highlihtObject.SetActive(value);
                }
            }
        }

        public bool IsBubbleEnabled
        {
            set
            {
                if (_bubbleObject.activeSelf != value)
                {
                    _bubbleObject.SetActive(value);
                }
            }
        }

        /// <summary>
        /// Shown as plain integer text, so 12 becomes "12".
        /// </summary>
        public int BubbleCounter
        {
            set { _bubbleCounterText.text = value.ToString(); }
        }

        public string Title
        {
            set { _title.text = value; }
        }

        /// <summary>
        /// Plays the named state at once; when no animator is assigned, the name is ignored.
        /// </summary>
        public string AnimationName
        {
            set
            {
                if (_animator != null)
                {
                    _animator.Play(value);
                }
            }
        }

        /// <summary>
        /// Optional object: when the reference is missing, the setter does nothing.
        /// </summary>
        public bool AchieveEffectEnabled
        {
            set
            {
                if (_achieveEffectObject != null && _achieveEffectObject.gameObject.activeSelf != value)
                {
                    _achieveEffectObject.SetActive(value);
                }
            }
        }
    }
}
