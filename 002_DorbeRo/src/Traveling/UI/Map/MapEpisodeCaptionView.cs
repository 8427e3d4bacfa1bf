/*
 * Caption node view that shows a localisation term through an I2 Localize component and toggles a
 * head object.
 */
using Traveling.UI.Map.Core;
using UnityEngine;

namespace Traveling.UI.Map
{
    public class MapEpisodeCaptionView : MapNodeView, IPoolableMapNodeView
    {
        [SerializeField]
        [Header("Links")]
        private GameObject _headObject = default;

        [SerializeField]
        private global::I2.Loc.Localize _localize = default;

        public void SetTitleText(string text)
        {
            _localize.Term = text;
        }

        public void SetHeadEnabled(bool value)
        {
            // SetActive runs only when the state actually changes.
            if (_headObject.activeSelf != value)
            {
                _headObject.SetActive(value);
            }
        }
    }
}
