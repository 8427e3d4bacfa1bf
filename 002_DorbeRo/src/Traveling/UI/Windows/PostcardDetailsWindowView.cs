/*
 * Presents the postcard details: a title label, the full image, a share button and a back button.
 * Clicks are wired in OnEnable and removed in OnDisable, so re-enabling the window does not stack
 * listeners. They are exposed as the Back and ShareClickedSignal events that the mediator
 * subscribes to. The remaining properties let the mediator set texts, swap the image and lock the
 * share button.
 */
using Base.UI;
using Traveling.Managers.Map;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DorbeRo.Constants;
using DorbeRo.UI.Windows;
using BaseWindowView = DorbeRo.UI.Windows.BaseWindowView;

namespace Traveling.UI.Windows
{
    public class PostcardDetailsWindowView : BaseWindowView
    {
        [SerializeField]
        private TextOverride _titleText;

        [SerializeField]
        private ImageOverride _fullPostcardImage;

        [SerializeField]
        private ButtonLabel _shareButton;

        [SerializeField]
        private ButtonBehaviour backButton;

        protected override string ShowAnimationName => AnimationConstants.WINDOW_SHOW;
        protected override string HideAnimationName => AnimationConstants.WINDOW_HIDE;

        private readonly OneListener _signalBack = new OneListener();
        public event System.Action Back
        {
            add => _signalBack.Add(value);
            remove => _signalBack.Remove(value);
        }

        private readonly OneListener _shareClickedSignal = new OneListener();
        public event System.Action ShareClickedSignal
        {
            add => _shareClickedSignal.Add(value);
            remove => _shareClickedSignal.Remove(value);
        }

        public AsyncSprite FullAsyncSprite
        {
            // The mediator reads the sprite's texture from here when it builds the shared image.
            get => _fullPostcardImage.AsyncSprite;
            set => _fullPostcardImage.AsyncSprite = value;
        }

        public string TitleText
        {
            set => _titleText.text = value;
        }

        public string ShareText
        {
            set => _shareButton.Text = value;
        }

        public bool ShareButtonInteractable
        {
            // The mediator turns this off during a share download and back on when the download
            // ends.
            set => _shareButton.interactable = value;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UIUtils.AddClickListener(_shareButton, OnShareButtonClicked);
            // The back button raises its listener directly, while the share button goes through
            // OnShareButtonClicked.
            UIUtils.AddClickListener(backButton, _signalBack);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            UIUtils.RemoveClickListener(_shareButton, OnShareButtonClicked);
            UIUtils.RemoveClickListener(backButton, _signalBack);
        }

        private void OnShareButtonClicked()
        {
            _shareClickedSignal.Invoke();
        }
    }
}
