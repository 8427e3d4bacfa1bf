using TMPro;
using UnityEngine;

namespace Traveling.UI.Windows
{
    /// <summary>
    /// Debug view with one optional text label for input service state. Writes are ignored when the
    /// label is not assigned.
    /// </summary>
    public class InputServiceDebugView : DebugSubPanelView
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
