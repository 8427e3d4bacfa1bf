/*
 * Wraps the two text fields of the welcome loading label: the word itself and its trailing dots.
 * Each accessor checks the serialized reference, so an unassigned field is skipped and reading
 * LoadingText returns an empty string.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI
{
    public class WelcomeScreenView : MonoBehaviour
    {
        [SerializeField] private TextOverride _loadingText;
        [SerializeField] private TextOverride _loadingTextPoints;

        public string LoadingText
        {
            get => _loadingText != null ? _loadingText.text : string.Empty;
            set
            {
                if (_loadingText != null)
                {
                    _loadingText.text = value;
                }
            }
        }

        public string LoadingTextPoints
        {
            set
            {
                if (_loadingTextPoints != null)
                {
                    _loadingTextPoints.text = value;
                }
            }
        }
    }
}
