/*
 * Drives the HUD top bar. It has a slide-out settings panel that buttons or horizontal swipes open
 * and close, plus settings, friends, FAQ and chat buttons and a chat counter bubble. Each button's
 * click goes through its own OneListener, which is exposed as a public event and attached to the
 * buttons only while the component is enabled. ShowPanel and HidePanel play the panel animation,
 * swap which of the open and close buttons is visible, and record when the animation should end.
 * If the component is disabled mid-animation, OnEnable uses that record to jump the animation to
 * its final frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI
{
    public class BaseHudTopButtonsView : MonoBehaviour
    {
        /// <summary>
        /// Appended to the chat count label when SetChatMessageCount is called with over set to
        /// true.
        /// </summary>
        private const string kPlusSign = "+";

        [SerializeField]
        private Button _menuOpen;    
        [SerializeField]
        private Button _menuClose;

        [SerializeField]
        private GameObject _menuCounterBubble;
        [SerializeField]
        private TextOverride _menuCounterBubbleLabel;

        [SerializeField]
        private ButtonLabel _settingsButton;
        [SerializeField]
        private ButtonLabel _friendsButton;
        [SerializeField]
        private ButtonLabel _faqButton;

        [SerializeField]
        private ButtonBehaviour _chatButton;

        [SerializeField]
        private Animator _showHideAnimator;

        [SerializeField]
        private GameObject _chatCounterBubble;
        [SerializeField]
        private TextOverride _chatCounterBubbleLabel;
        [SerializeField]
        private RectTransform _panelRectTransform;

        [SerializeField]
        private SwipeComponent _settingsSwipeComponent;
        [SerializeField]
        private SwipeComponent _chatButtonSwipeCOmponent;

        private const string MenuOpenAnimationName = "MenuOpen";
        private const string MenuCloseAnimationName = "MenuClose";

        /// <summary>
        /// True after ShowPanel and false after HidePanel. It chooses which animation OnEnable
        /// jumps to and which swipe direction has an effect.
        /// </summary>
        private bool _settingsPanelShown = false;
        /// <summary>
        /// The Time.time at which the last panel animation should finish, taken from the animator
        /// state length right after Play.
        /// </summary>
        private float _endAnimationTime;
        /// <summary>
        /// Set in OnDisable when the component was disabled before _endAnimationTime was reached.
        /// </summary>
        private bool _isAnimationPlaying;

        /// <summary>
        /// Each OneListener holds the subscribers of one public event and is handed to UIUtils as
        /// the click handler, so button clicks and swipe handlers reach the same subscribers
        /// through Invoke.
        /// </summary>
        private readonly OneListener _menuOpenClickedListener = new OneListener();
        private readonly OneListener _menuCloseClickedListener = new OneListener();
        private readonly OneListener _settingsClickedListener = new OneListener();
        private readonly OneListener _friendsClickedListener = new OneListener();
        private readonly OneListener _faqClickedListener = new OneListener();
        private readonly OneListener _chatClickedListener = new OneListener();

        public event System.Action MENU_OPEN
        {
            add { _menuOpenClickedListener.Add(value); }
            remove { _menuOpenClickedListener.Remove(value); }
        }

        public event System.Action MENU_CLOSE
        {
            add { _menuCloseClickedListener.Add(value); }
            remove { _menuCloseClickedListener.Remove(value); }
        }

        public event System.Action SETTINGS_CLICKED
        {
            add { _settingsClickedListener.Add(value); }
            remove { _settingsClickedListener.Remove(value); }
        }

        public event System.Action FRIENDS_CLICKED
        {
            add { _friendsClickedListener.Add(value); }
            remove { _friendsClickedListener.Remove(value); }
        }

        public event System.Action FAQ_CLICKED
        {
            add { _faqClickedListener.Add(value); }
            remove { _faqClickedListener.Remove(value); }
        }

        public event System.Action CHAT_CLICKED
        {
            add { _chatClickedListener.Add(value); }
            remove { _chatClickedListener.Remove(value); }
        }

        /// <summary>
        /// Every subscription made here is undone in OnDisable, so a disabled bar raises no click
        /// or swipe events.
        /// </summary>
        private void OnEnable()
        {
            UIUtils.AddClickListener(_menuOpen, _menuOpenClickedListener);
            UIUtils.AddClickListener(_menuClose, _menuCloseClickedListener);
            UIUtils.AddClickListener(_settingsButton, _settingsClickedListener);
            UIUtils.AddClickListener(_friendsButton, _friendsClickedListener);
            UIUtils.AddClickListener(_faqButton, _faqClickedListener);
            UIUtils.AddClickListener(_chatButton, _chatClickedListener);

            if (_isAnimationPlaying)
            {
                // Playing at normalized time 1 jumps to the last frame of the open or close
                // animation, so a panel cut off mid-animation reappears in its final position.
                _showHideAnimator.Play(_settingsPanelShown ? MenuOpenAnimationName : MenuCloseAnimationName, 0, 1f);
            }

            _settingsSwipeComponent.SWIPE += SwipeMenuButton;
            _chatButtonSwipeCOmponent.SWIPE += ChatButtonSwipe;
        }

        private void OnDisable()
        {
            UIUtils.RemoveClickListener(_menuOpen, _menuOpenClickedListener);
            UIUtils.RemoveClickListener(_menuClose, _menuCloseClickedListener);
            UIUtils.RemoveClickListener(_settingsButton, _settingsClickedListener);
            UIUtils.RemoveClickListener(_friendsButton, _friendsClickedListener);
            UIUtils.RemoveClickListener(_faqButton, _faqClickedListener);
            UIUtils.RemoveClickListener(_chatButton, _chatClickedListener);

            // Example: a panel shown at time 10 with a 0.5 second clip gets an end time of 10.5.
            // Disabling at 10.2 sets the flag, and disabling at 11 clears it.
            _isAnimationPlaying = Time.time < _endAnimationTime;

            _chatButtonSwipeCOmponent.SWIPE -= ChatButtonSwipe;
            _settingsSwipeComponent.SWIPE -= SwipeMenuButton;
        }

        public void ShowPanel()
        {
            _showHideAnimator.Play(MenuOpenAnimationName);
            _settingsPanelShown = true;

            ToggleMenuButton(_settingsPanelShown);

            // The end time is read only by OnDisable, to decide whether the animation was cut
            // short.
            _endAnimationTime = Time.time + _showHideAnimator.GetCurrentAnimatorStateInfo(0).length;
        }

        public void HidePanel()
        {
            _showHideAnimator.Play(MenuCloseAnimationName);
            _settingsPanelShown = false;

            ToggleMenuButton(_settingsPanelShown);

            _endAnimationTime = Time.time + _showHideAnimator.GetCurrentAnimatorStateInfo(0).length;
        }

        /// <summary>
        /// Exactly one of the open and close buttons is active after each call.
        /// </summary>
        private void ToggleMenuButton(bool show)
        {
            _menuOpen.gameObject.SetActive(!show);
            _menuClose.gameObject.SetActive(show);
        }

        /// <summary>
        /// A left swipe closes an open panel and a right swipe opens a closed one, by invoking the
        /// same listeners as the buttons; the other two combinations do nothing. SwipeComponent
        /// fires on every qualifying drag frame, so this state check stops further frames from
        /// firing again, but only once ShowPanel or HidePanel has changed _settingsPanelShown.
        /// </summary>
        private void SwipeMenuButton(bool isRightSwipe)
        {
            if (!isRightSwipe && _settingsPanelShown)
            {
                _menuCloseClickedListener.Invoke();
            }
            else if (isRightSwipe && !_settingsPanelShown)
            {
                _menuOpenClickedListener.Invoke();
            }
        }

        public void ShowChatButton()
        {
            _chatButton.gameObject.SetActive(true);
        }

        public void HideChatButton()
        {
            _chatButton.gameObject.SetActive(false);
        }

        public void SetChatMessageCount(int count, bool over)
        {
            // The bubble is hidden for zero or negative counts, but the label is still written.
            // Example: count 99 with over set gives the text 99+, and count 5 without it gives 5.
            _chatCounterBubble.SetActive(count > 0);
            _chatCounterBubbleLabel.text = count + (over ? kPlusSign : string.Empty);
        }

        /// <summary>
        /// Only a left swipe counts as a chat click, and right swipes are ignored. It fires once
        /// for each drag frame whose horizontal movement passes the SwipeComponent threshold, so
        /// one long drag can raise several clicks.
        /// </summary>
        private void ChatButtonSwipe(bool isRightSwipe)
        {
            if (!isRightSwipe)
            {
                _chatClickedListener.Invoke();
            }
        }
    }
}
