/*
 * Layout view for the hill-climb HUD. It holds the parent transforms for the lives, settings,
 * coins and play panels, the info and back buttons with their label and timer texts, and the top
 * and bottom panel animators. Panels are placed by their view type, and the buttons are forwarded
 * as events only while the view is enabled.
 */
using System;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.UI.HUD;

namespace Traveling.HillClimb
{
	public class HillClimbHUDView : MonoBehaviour
	{
        /// <summary>
        /// Animator state name played on both the top and bottom panels by Show.
        /// </summary>
        private const string ShowAnimation = "Show";
        
        [SerializeField]
        private Transform _iphoneX;
        [SerializeField]
        private Transform livesPanelParent;
        [SerializeField]
        private Transform settingButtonParent;
        [SerializeField]
        private Transform coinsPanelParent;
        [SerializeField]
		private Transform playButtonParent;
        [SerializeField] 
        private ButtonBehaviour infoButton;
        [SerializeField] 
        private ButtonBehaviour backButton;
        [SerializeField]
        private TextOverride backButtonLabel;
        [SerializeField]
        private TextOverride backButtonTimer;
        [SerializeField]
        private Animator topPanelAnimator;
        [SerializeField]
        private Animator bottomPanelAnimator; 
        
        private readonly OneListener _infoButtonSignal = new OneListener();
        private readonly OneListener _backButtonSignal = new OneListener();

        public Transform IphoneX => _iphoneX;

        public event Action InfoButtonClicked
        {
            add { _infoButtonSignal.Add(value); }
            remove { _infoButtonSignal.Remove(value); }
        }
        
        public event Action BackButtonClicked
        {
            add { _backButtonSignal.Add(value); }
            remove { _backButtonSignal.Remove(value); }
        }

        /// <summary>
        /// Write-only, and it sets the back button label directly.
        /// </summary>
        public string BackText
        {
            set => backButtonLabel.text = value;
        }
        
        public string TimerText
        {
            set => backButtonTimer.text = value;
        }

        /// <summary>
        /// Reparents a loaded panel under the slot chosen for its view type, keeping local layout.
        /// SetAsLastSibling puts it last in its parent's order.
        /// </summary>
        public void AddPanel<View>(GameObject element) where View : MonoBehaviour
        {
            element.transform.SetParent(GetParent<View>(), false);
            element.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Returns the slot for one of the four known panel view types. Any other type throws
        /// KeyNotFoundException.
        /// </summary>
        private Transform GetParent<View>() where View : MonoBehaviour
        {
            var parensHander = new System.Collections.Generic.Dictionary<Type, Func<Transform>>
            {
                {typeof(DorbeRo.UI.HUD.Lives.HillClimbLivesPanelView), () => { return livesPanelParent;}},
                {typeof(SettingsPanelView), () => { return settingButtonParent;}},
                {typeof(CoinsPanelView), () => { return coinsPanelParent;}},
                {typeof(PlayPanelView), () => { return playButtonParent;}},
            };
            
            return parensHander[typeof(View)]();
        }
        
        public void Show()
        {
            topPanelAnimator.Play(ShowAnimation);
            bottomPanelAnimator.Play(ShowAnimation);
        }

        public void Hide()
        {
        }
        
        /// <summary>
        /// Both button signals are wired only while the view is enabled and removed in OnDisable.
        /// </summary>
        private void OnEnable()
        {
            UIUtils.AddClickListener(infoButton, _infoButtonSignal);
            UIUtils.AddClickListener(backButton, _backButtonSignal);
        }

        private void OnDisable()
        {
            UIUtils.RemoveClickListener(infoButton, _infoButtonSignal);
            UIUtils.RemoveClickListener(backButton, _backButtonSignal);
        }
    }
}
