/*
 * Shows an AsyncText through one of two child text components, a TMP-based TextOverride or a
 * TtfTextOverride, activating the chosen one and hiding the other. The _type value set in the
 * inspector decides whether the text's IsTtf flag picks the component or one component is always
 * used.
 */
using Core;
using UnityEngine.UI;

namespace UnityEngine
{
    public class TextSwitcher : BehaviourComponent
    {
        [SerializeField]
        private TextSwitcherType _type = TextSwitcherType.Default;

        [SerializeField]
        private TextOverride _textOverride;

        [SerializeField]
        private TtfTextOverride _ttfTextOverride;

        private AsyncText _asyncText;

        public AsyncText AsyncText
        {
            get { return _asyncText; }

            set
            {
                _asyncText = value;

                switch (_type)
                {
                    case TextSwitcherType.Default:
                        // Only Default consults IsTtf; the two Force cases below ignore it.
                        if (value.IsTtf)
                            ShowTtfText(value);
                        else
                            ShowTmpText(value);
                        break;

                    case TextSwitcherType.ForceTtf:
                        ShowTtfText(value);
                        break;

                    case TextSwitcherType.ForceTmp:
                        ShowTmpText(value);
                        break;

                    default:
                        MVC.Log.NotImplementedException();
                        break;
                }
            }
        }

        public string Text
        {
            // Returns an empty string until an AsyncText has been assigned.
            get { return _asyncText != null ? _asyncText.Text : string.Empty; }
        }

        private void ShowTtfText(AsyncText asyncText)
        {
            // The text is written before the component is activated, and the other component is
            // hidden so only one version is ever visible.
            _ttfTextOverride.text = asyncText.Text;
            _ttfTextOverride.gameObject.SetActive(true);
            _textOverride.gameObject.SetActive(false);
        }

        private void ShowTmpText(AsyncText asyncText)
        {
            _textOverride.text = asyncText.Text;
            _textOverride.gameObject.SetActive(true);
            _ttfTextOverride.gameObject.SetActive(false);
        }
    }
}
