/*
 * Exposes two write-only labels for the new-postcard popup and names its show and hide animations.
 * Hiding plays the collect animation rather than a plain hide.
 */
using Base.InfoPoint;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Managers;

namespace Traveling.UI.Windows
{
    public class NewPostcardWindowView : InfoPointWindowView
    {
        [SerializeField]
        private TextOverride _tapToCollectText;

        [SerializeField]
        private TextOverride _postcardAchievedText;

        public string TapToCollectText
        {
            set => _tapToCollectText.text = value;
        }

        public string PostcardAchievedText
        {
            set => _postcardAchievedText.text = value;
        }

        protected override string ShowAnimationName => "Show";
        protected override string HideAnimationName => "Collect_new_postcard";
    }
}
