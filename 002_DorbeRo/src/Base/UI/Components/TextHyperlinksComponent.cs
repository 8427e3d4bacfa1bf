/*
 * Opens hyperlinks embedded in TextMeshPro text. On a click it finds the link under the mouse,
 * using the UI camera registered in CameraHelper, and passes that link's ID to
 * Application.OpenURL.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Base.Utilities;

namespace Base.UI.Components
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class TextHyperlinksComponent : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private TextOverride _text;

        public void OnPointerClick(PointerEventData eventData)
        {
            // Uses Input.mousePosition rather than the event position; -1 means no link was hit,
            // and the click is ignored.
            var linkIndex = TMP_TextUtilities.FindIntersectingLink(_text, Input.mousePosition, CameraHelper.UICamera);
            if (linkIndex != -1)
            {
                var linkInfo = _text.textInfo.linkInfo[linkIndex];
                Application.OpenURL(linkInfo.GetLinkID());
            }
        }
    }
}
