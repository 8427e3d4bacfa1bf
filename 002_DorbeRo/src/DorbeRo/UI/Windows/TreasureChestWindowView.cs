/*
 * Unity view for the treasure chest window. It exposes write-only setters for texts, arrows, the
 * checkmark and the timer, plus the two chest containers and the chest animator. Three click
 * events keep their handlers in OneListener objects. OnEnable attaches these to the buttons and
 * OnDisable removes the buttons' click listeners. Prize rows come from two pooled factories, one
 * for the current chest and one for the next, and both are released before each refill.
 */
using System;
using System.Collections.Generic;
using Base.UI;
using Base.UI.Pool;
using Traveling.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.UI.Extensions;

namespace DorbeRo.UI.Windows
{
    public class TreasureChestWindowView : BaseWindowView
    {
        [SerializeField]
        private TextOverride _subTitle;
        [SerializeField]
        private TextOverride _description;
        [SerializeField]
        private TextOverride _timerText;
        [SerializeField]
        private GameObject _chestContainer;
        [SerializeField]
        private GameObject _nextChestContainer;
        [SerializeField]
        private GameObject _checkmark;
        [SerializeField]
        private GameObject _timerContainer;
        [SerializeField]
        private ButtonBehaviour _nextButton;
        [SerializeField]
        private ButtonBehaviour _previousButton;
        [SerializeField]
        private ButtonLabel _continueButton;
        [SerializeField]
        private Animator _chestImageAnimator;
        [SerializeField] 
        private ImageOverride _nextButtonImage;
        [SerializeField] 
        private ImageOverride _previousButtonImage;
        [SerializeField]
        private ComponentPoolFactory _prizesFactory;
        [SerializeField]
        private ComponentPoolFactory _nextPrizesFactory;

        /// <summary>
        /// False after SetPrizes and true after Clear, so the pools are not released twice in a
        /// row.
        /// </summary>
        private bool _isCleared;
       
        private readonly OneListener _continueListener = new OneListener();
        private readonly OneListener _nextListener = new OneListener();
        private readonly OneListener _previousListener = new OneListener();

        public TreasureChestWindowView() { }

        /// <summary>
        /// Handlers go to the OneListener, so subscribing works even while the view is disabled.
        /// The listener reaches the button only in OnEnable.
        /// </summary>
        public event Action CONTINUE
        {
            add => _continueListener.Add(value);
            remove => _continueListener.Remove(value);
        }
        public event Action NEXT
        {
            add => _nextListener.Add(value);
            remove => _nextListener.Remove(value);
        }
        public event Action PREVIOUS
        {
            add => _previousListener.Add(value);
            remove => _previousListener.Remove(value);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            
            UIUtils.AddClickListener(_nextButton, _nextListener);
            UIUtils.AddClickListener(_previousButton, _previousListener);
            UIUtils.AddClickListener(_continueButton, _continueListener);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Buttons lose their click listeners on disable and get the OneListeners back in
            // OnEnable.
            UIUtils.RemoveAllClickListeners(_nextButton);
            UIUtils.RemoveAllClickListeners(_previousButton);
            UIUtils.RemoveAllClickListeners(_continueButton);
        }

        public void SetPrizes(IEnumerable<PrizeEntity> currentPrizes, IEnumerable<PrizeEntity> nextPrizes)
        {
            // Both pools are released before refilling, and the flag is reset so the next call
            // clears again.
            Clear();
            SetPrizes(_prizesFactory, currentPrizes);
            SetPrizes(_nextPrizesFactory, nextPrizes);
            _isCleared = false;
        }

        private static void SetPrizes(IComponentPoolFactory factory, IEnumerable<PrizeEntity> data)
        {
            foreach (PrizeEntity item in data)
            {
                // When the pool returns null, that prize is skipped.
                TreasureChestPrizeView view = factory.Get<TreasureChestPrizeView>();
                if (view != null)
                {
                    view.SetData(item);
                }
            }
        }

        public bool NextArrowEnabled
        {
            set
            {
                _nextButton.interactable = value;
                // A disabled arrow is made non-interactive and also tinted gray.
                _nextButtonImage.color = value ? Color.white : Color.gray;
            }
        }

        public bool PreviousArrowEnabled
        {
            set
            {
                _previousButton.interactable = value;
                _previousButtonImage.color = value ? Color.white : Color.gray;
            }
        }

        public string SubTitleText { set => _subTitle.text = value; }

        public string ContinueButtonText { set => _continueButton.Text = value; }

        public string DescriptionText { set => _description.text = value; }

        public Transform ChestContainer => _chestContainer.transform;

        public Transform NextChestContainer => _nextChestContainer.transform;

        public bool CheckmarkEnabled { set => _checkmark.SetActive(value); }

        public bool TimerEnabled { set => _timerContainer.SetActive(value); }

        public string TimerText { set => _timerText.text = value; }

        public Animator ViewAnimator => _chestImageAnimator;

        /// <summary>
        /// Returns early when already cleared, so repeated calls do not release the pools again.
        /// </summary>
        private void Clear()
        {
            if (_isCleared)
            {
                return;
            }
            _prizesFactory.ReleaseAllInstances();
            _nextPrizesFactory.ReleaseAllInstances();
            _isCleared = true;
        }
    }
}
