using Match2.Data;
using UnityEngine;

namespace Match2
{
    /// <summary>
    /// The destroy-effect tint of a piece colour.
    /// </summary>
    public static class DestroyColorUtil
    {
        public static Color GetDestroyColor(ElementColors color)
        {
            switch (color)
            {
                case ElementColors.Blue: return ColorConstants.BlueDestroyColor;
                case ElementColors.Green: return ColorConstants.GreenDestroyColor;
                case ElementColors.Orange: return ColorConstants.OrangeDestroyColor;
                case ElementColors.Purple: return ColorConstants.PurpleDestroyColor;
                case ElementColors.Red: return ColorConstants.RedDestroyColor;
                case ElementColors.Yellow: return ColorConstants.YellowDestroyColor;
                // Any other colour, unlisted values included, gets white.
                default: return Color.white;
            }
        }
    }
}
