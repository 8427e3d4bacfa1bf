using UnityEngine;
using DorbeRo.Constants;

namespace Traveling.Utils
{
    /// <summary>
    /// Points and sizes shared by the reward animations: where rewards rise from, where they
    /// line up on screen, and how big a canvas element is in world units.
    /// </summary>
    public static class ScreenAnimationUtils
    {
        /// <summary>
        /// Screen point at the middle of the bottom edge, where achieved rewards rise from.
        /// </summary>
        public static Vector2 CalculateScreenFooterPoint()
        {
            return new Vector2(Screen.width / 2f, 0f);
        }

        /// <summary>
        /// World position of item <paramref name="index"/> of <paramref name="count"/>, laid out
        /// evenly along a row of <paramref name="containerSize"/> centred on the screen container origin.
        /// </summary>
        public static Vector2 CalculateScreenContainerPosition(int index, int count, float containerSize)
        {
            var step = containerSize / count;
            return MapConsts.ScreenContainerOrigin + new Vector2(-containerSize / 2f + step * (index + 0.5f), 0f);
        }

        public static Vector2 CalculateScreenContainerPosition(int index, int count)
        {
            return CalculateScreenContainerPosition(index, count, MapConsts.ScreenContainerSize);
        }

        /// <summary>
        /// Size of a canvas element (its sizeDelta) in world units, given the canvas scale.
        /// </summary>
        public static Vector3 ConvertCanvasToWorldScale(Vector2 sizeDelta, Vector3 canvasScale)
        {
            return new Vector3(sizeDelta.x * canvasScale.x, sizeDelta.y * canvasScale.y, 1f);
        }
    }
}
