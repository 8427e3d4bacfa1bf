// Stand-in for TMPro.TMP_TextUtilities (TextMesh Pro): which character or link of a text lies under a screen point, from the stand-in's character boxes.
using UnityEngine;

namespace TMPro
{
    public static class TMP_TextUtilities
    {
        private static bool ToLocal(TMP_Text text, Vector3 position, Camera camera, out Vector2 local) =>
            RectTransformUtility.ScreenPointToLocalPointInRectangle(text.rectTransform, position, camera, out local);

        private static bool Inside(TMP_CharacterInfo c, Vector2 p) =>
            p.x >= c.bottomLeft.x && p.x <= c.topRight.x && p.y >= c.bottomLeft.y && p.y <= c.topRight.y;

        /// <summary>The index of the link under the screen point, or -1.</summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            if (text == null || !ToLocal(text, position, camera, out var local)) return -1;
            var info = text.textInfo;
            for (int i = 0; i < info.linkCount; i++)
            {
                var link = info.linkInfo[i];
                for (int c = link.linkTextfirstCharacterIndex; c < link.linkTextfirstCharacterIndex + link.linkTextLength && c < info.characterCount; c++)
                    if (Inside(info.characterInfo[c], local)) return i;
            }
            return -1;
        }

        /// <summary>The index of the character under the screen point, or -1.</summary>
        public static int FindIntersectingCharacter(TMP_Text text, Vector3 position, Camera camera, bool visibleOnly)
        {
            if (text == null || !ToLocal(text, position, camera, out var local)) return -1;
            var info = text.textInfo;
            for (int i = 0; i < info.characterCount; i++)
            {
                var c = info.characterInfo[i];
                if ((!visibleOnly || c.isVisible) && Inside(c, local)) return i;
            }
            return -1;
        }

        public static bool IsIntersectingRectTransform(RectTransform rectTransform, Vector3 position, Camera camera) =>
            RectTransformUtility.RectangleContainsScreenPoint(rectTransform, position, camera);
    }
}
