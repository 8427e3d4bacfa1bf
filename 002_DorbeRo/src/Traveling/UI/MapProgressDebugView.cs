using TMPro;
using UnityEngine;

namespace Traveling.UI
{
    /// <summary>
    /// Debug view with one optional text label. Writes are ignored when the label is not assigned.
    /// </summary>
    public class MapProgressDebugView : DebugSubPanelView
    {
        [SerializeField]
        private TextMeshProUGUI _text;

        public string Text
        {
            set
            {
                if (_text != null)
                {
                    _text.text = value;
                }
            }
        }
    }
}
