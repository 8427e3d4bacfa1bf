/*
 * Holds the wheel window's scene references, one free and one paid copy of each wheel part, and
 * exposes write-only properties and events that the mediator drives. Both spin buttons and the
 * claim button feed OneListener signals; these are bound in OnEnable, unbound in OnDisable, and
 * back the OnSpin and OnClaim events. A spin rotates the given wheel transform and plays its
 * animator, and the stop raises OnSpinningEnd through a static animation event. Sector items are
 * laid out on a circle, 45 degrees apart.
 */
using System;
using BaseProject.Assets.Scripts.Base.UI.Components.PanelButtons;
using DG.Tweening;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DorbeRo.UI.Windows;
using UIUtils = Base.UI.UIUtils;

namespace DorbeRo.Traveling.WheelOfFortune
{
    public sealed class WheelOfFortuneWindowView : BaseWindowView
    {
        #region WindowFields
        
        /// <summary>
        /// Window-level animator that takes the open, switch and spinning parameters; each wheel
        /// has its own animator.
        /// </summary>
        [SerializeField] private Animator animator;

        [SerializeField] private GameObject rewardWindow;
        [SerializeField] private ImageOverride rewardIcon;
        [SerializeField] private TextOverride rewardText;

        [SerializeField] private TextOverride levelCountText;

        [SerializeField] private ButtonLabel claimButton;

        [SerializeField] private Sprite activeButtonSprite;
        [SerializeField] private Sprite disabledButtonSprite;

        /// <summary>
        /// Distance of each sector item from the wheel centre, used by AddToContainer.
        /// </summary>
        [SerializeField] private float itemsCircleRadius;
        #endregion
        
        #region FreeViewFields
        
        [SerializeField, BoxGroup("Free View Fields")] private Animator freeWheelAnimator;
        [SerializeField, BoxGroup("Free View Fields")] private GameObject freeWindowView;
        [SerializeField, BoxGroup("Free View Fields")] private ImageOverride freePrizeIcon;
        [SerializeField, BoxGroup("Free View Fields")] private ImageOverride freeSpinButtonImage;
        [SerializeField, BoxGroup("Free View Fields")] private ButtonLabel freeSpinButton;
        [SerializeField, BoxGroup("Free View Fields")] private Transform freeWheelContainer;
        [SerializeField, BoxGroup("Free View Fields")] private Transform freeItemsContainer;
        #endregion

        #region PaidViewFields
        
        [SerializeField, BoxGroup("Paid View Fields")] private Animator paidWheelAnimator;
        [SerializeField, BoxGroup("Paid View Fields")] private GameObject paidWindowView;
        [SerializeField, BoxGroup("Paid View Fields")] private ImageOverride paidPrizeIcon;
        [SerializeField, BoxGroup("Paid View Fields")] private ImageOverride paidSpinButtonImage;
        [SerializeField, BoxGroup("Paid View Fields")] private ButtonLabel paidSpinButton;
        [SerializeField, BoxGroup("Paid View Fields")] private Transform paidWheelContainer;
        [SerializeField, BoxGroup("Paid View Fields")] private Transform paidItemsContainer;

        [SerializeField, BoxGroup("Paid View Fields")] private TextOverride bonusIncreasePercentText;

        [SerializeField, BoxGroup("Paid View Fields")] private TextOverride spinCooldownText;
        [SerializeField, BoxGroup("Paid View Fields")] private TextOverride spinCooldownTimeText;
        #endregion
        
        /// <summary>
        /// Both spin buttons raise _signalSpinClicked, so OnSpin fires for a tap on either wheel.
        /// </summary>
        private readonly OneListener _signalSpinClicked = new OneListener();
        private readonly OneListener _signalClaimClicked = new OneListener();

        /// <summary>
        /// Raised from OnSpinEnd and EndSwitchingView, not from buttons.
        /// </summary>
        private readonly OneListener _signalSpinningEnd = new OneListener();
        private readonly OneListener _signalSwitchingViewEnd = new OneListener();

        /// <summary>
        /// Animator parameter ids, hashed once and shared by all instances.
        /// </summary>
        private static readonly int _isPaidView = Animator.StringToHash("IsPaidView");
        private static readonly int _isSpinning = Animator.StringToHash("IsSpinning");
        private static readonly int _changeViewAnimation = Animator.StringToHash("ChangeViewToGolden");
        private static readonly int _onStop = Animator.StringToHash("OnStop");
        
        
        /// <summary>
        /// Subscriptions go straight to the signal, so handlers added here are the ones that button
        /// clicks invoke.
        /// </summary>
        public event Action OnSpin
        {
            add => _signalSpinClicked.Add(value);
            remove => _signalSpinClicked.Remove(value);
        }
        public event Action OnClaim
        {
            add => _signalClaimClicked.Add(value);
            remove => _signalClaimClicked.Remove(value);
        }

        public event Action OnSpinningEnd
        {
            add => _signalSpinningEnd.Add(value);
            remove => _signalSpinningEnd.Remove(value);
        }

        public event Action OnSwitchingViewEnd
        {
            add => _signalSwitchingViewEnd.Add(value);
            remove => _signalSwitchingViewEnd.Remove(value);
        }

        public bool CloseButtonActive
        {
            // CloseButton comes from the base view.
            set => CloseButton.gameObject.SetActive(value);
        }

        public bool RewardWindowActive
        {
            set => rewardWindow.SetActive(value);
        }

        public AsyncSprite PrizeIcon
        {
            // The same sprite is shown on both wheels and on the reward panel.
            set
            {
                freePrizeIcon.AsyncSprite = value;
                paidPrizeIcon.AsyncSprite = value;
                rewardIcon.AsyncSprite = value;
            }
        }

        public bool SpinButtonEnabled
        {
            // Only swaps the sprite on both spin buttons; the buttons themselves stay clickable.
            set
            {
                freeSpinButtonImage.sprite = value ? activeButtonSprite : disabledButtonSprite;
                paidSpinButtonImage.sprite = value ? activeButtonSprite : disabledButtonSprite;
            }
        }

        public bool SpinButtonActive
        {
            set 
            {
                freeSpinButton.gameObject.SetActive(value);
                paidSpinButton.gameObject.SetActive(value);
            }
        }

        public bool IsPaidView
        {
            // Shows exactly one root: true shows the paid root and hides the free one.
            set
            {
                freeWindowView.gameObject.SetActive(!value);
                paidWindowView.gameObject.SetActive(value);
            }
        }

        public string FreeSpinText
        {
            set => freeSpinButton.Text = value;
        }

        public string PaidSpinText
        {
            set => paidSpinButton.Text = value;
        }

        public string ClaimText
        {
            set => claimButton.Text = value;
        }

        public string RewardText
        {
            set => rewardText.text = value;
        }

        public string SpinCooldownText
        {
            set => spinCooldownText.text = value;
        }

        public string SpinCooldownTimeText
        {
            set => spinCooldownTimeText.text = value;
        }
        
        public string LevelCountText
        {
            set => levelCountText.text = value;
        }

        public string BonusIncreasePercentText
        {
            set => bonusIncreasePercentText.text = value;
        }

        public Transform FreeWheelContainer => freeWheelContainer;

        public Transform PaidWheelContainer => paidWheelContainer;

        public Animator FreeWheelAnimator => freeWheelAnimator;
        public Animator PaidWheelAnimator => paidWheelAnimator;

        #region Animations

        public void Spin(Transform tr, Animator anim)
        {
            // The wheel is reset to (0, 180, 0) before Spin plays, so every spin starts from the
            // same orientation.
            tr.rotation = Quaternion.Euler(0, 180, 0);
            anim.Play("Spin");
        }

        public void Stop(Transform tr, Animator anim, float angle)
        {
            // Subscribes to the static end-of-spin event before OnStop is triggered, so the event
            // raised by the stop animation is caught.
            WheelAnimationEvents.OnSpinEndEvent += OnSpinEnd;
            // The z value is the final angle from the mediator, for example 135 plus the offset
            // for sector 3.
            tr.rotation = Quaternion.Euler(0, 180, angle);
            anim.SetTrigger(_onStop);
        }

        private void OnSpinEnd()
        {
            // Removed at once so that only this stop raises OnSpinningEnd.
            WheelAnimationEvents.OnSpinEndEvent -= OnSpinEnd;
            _signalSpinningEnd.SafeInvoke();
        }
        #endregion

        public void AddToContainer(SpinType wheelType, GameObject item, int index)
        {
            // Sector i sits at 45 * i degrees, measured from the top. Index 2 gives 90 degrees, so
            // x equals the radius, y is 0, and the item is turned 90 degrees around z.
            var angle = 45 * index;
            var radian = angle * Mathf.PI / 180;
            
            var xPos = Mathf.Sin(radian) * itemsCircleRadius;
            var yPos = Mathf.Cos(radian) * itemsCircleRadius;
            var position = new Vector2(xPos, yPos);
            
            // Passing false keeps the item's local transform instead of its world position, so the
            // position set next is relative to the chosen container.
            item.transform.SetParent(wheelType == SpinType.Paid ? paidItemsContainer : freeItemsContainer, false);
            item.transform.localPosition = position;
            item.transform.eulerAngles = new Vector3(0f, 0f, angle);
        }

        public void PlaySwitching()
        {
            animator.Play(_changeViewAnimation);
        }

        public void PlayOpenAnimation(SpinType windowType)
        {
            // Only sets the IsPaidView bool; the animator picks the opening from it.
            animator.SetBool(_isPaidView, windowType == SpinType.Paid);
        }

        public void SetSpinningTrigger()
        {
            animator.SetTrigger(_isSpinning);
        }

        #region Tools
        
        protected override void OnEnable()
        {
            base.OnEnable();
            
            // Listeners are added in OnEnable and removed in OnDisable, so a disabled window
            // ignores clicks.
            UIUtils.AddClickListener(freeSpinButton, _signalSpinClicked);
            UIUtils.AddClickListener(paidSpinButton, _signalSpinClicked);
            UIUtils.AddClickListener(claimButton, _signalClaimClicked);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            
            UIUtils.RemoveClickListener(freeSpinButton, _signalSpinClicked);
            UIUtils.RemoveClickListener(paidSpinButton, _signalSpinClicked);
            UIUtils.RemoveClickListener(claimButton, _signalClaimClicked);
        }
        #endregion

        /// <summary>
        /// Nothing in this class calls it, so the end of the switching animation has to be reported
        /// from outside for OnSwitchingViewEnd to fire.
        /// </summary>
        public void EndSwitchingView()
        {
            _signalSwitchingViewEnd.SafeInvoke();
        }
    }
}
