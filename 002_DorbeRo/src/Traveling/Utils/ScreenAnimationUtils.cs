using DorbeRo.Constants;
using UnityEngine;

namespace Traveling.Utils
{
    /// <summary>
    /// Screen points and sizes that the reward fly animations start from and line up in.
    /// </summary>
    public static class ScreenAnimationUtils
    {
        public static Vector3 ConvertCanvasToWorldScale(Vector2 sizeDelta, Vector3 canvasScale)
        {
            return AnimatorUtils.ConvertCanvasToWorldScale(sizeDelta, canvasScale);
        }

        /// <summary>
        /// The middle of the screen's bottom edge, in screen pixels.
        /// </summary>
        public static Vector2 CalculateScreenFooterPoint()
        {
            return new Vector2(Screen.width / 2f, 0f);
        }

        /// <summary>
        /// Lines count items up in a row of the given width centred on the screen container's
        /// origin; item index sits in the middle of its share of the row.
        /// </summary>
        public static Vector2 CalculateScreenContainerPosition(int index, int count, float size = -1f)
        {
            if (size < 0f)
            {
                size = MapConsts.ScreenContainerSize;
            }
            return MapConsts.ScreenContainerOrigin + new Vector2(size * ((index + 0.5f) / count - 0.5f), 0f);
        }
    }
}
