/*
 * Debug view that shows a text block and raises OnClear when OnClickClearLog is called.
 */
namespace Traveling.UI
{
    using System;
    using TMPro;
    using UnityEngine;

    public sealed class ClanSystemDebugView : DebugSubPanelView
    {
        [SerializeField] public TextMeshProUGUI _text;
        /// <summary>
        /// Starts with an empty delegate, so OnClear() can be invoked with no subscribers.
        /// </summary>
        public event Action OnClear = () => { };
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
        
        public void OnClickClearLog() 
        {
            OnClear();
        }
    }
}
