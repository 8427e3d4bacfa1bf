/*
 * Static palette of UI colors, set once in the static constructor, mostly by parsing hex strings
 * with Unity's ColorUtility. Six-digit strings parse with full alpha, and eight-digit strings
 * carry their own alpha.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI
{
    public static class ColorConstants
    {
        /// <summary>
        /// Status colors are soft pastel tints; kGreenStatus and kBlueStatus share their hex with
        /// the competition colors below.
        /// </summary>
        public static readonly Color kGreenStatus;
        public static readonly Color kRedStatus;
        public static readonly Color kGrayStatus;
        public static readonly Color kYellowStatus;
        public static readonly Color kBlueStatus;

        /// <summary>
        /// Timer progress colors go from green through yellow and orange to red; kRedTimerProgress
        /// has the same value as kRedCombinationText.
        /// </summary>
        public static readonly Color kGreenTimerProgress;
        public static readonly Color kYellowTimerProgress;
        public static readonly Color kOrangeTimerProgress;
        public static readonly Color kRedTimerProgress;

        public static readonly Color kGreenCombinationText;
        public static readonly Color kYellowCombinationText;
        public static readonly Color kRedCombinationText;

        /// <summary>
        /// The enabled label color is Color.white; the disabled one is a parsed gray.
        /// </summary>
        public static readonly Color kEnabledPokerButtonLabelFont;
        public static readonly Color kDisabledPokerButtonLabelFont;

        public static readonly Color kRedText;
        public static readonly Color kWhiteText;

        public static readonly Color kYellowText;
		public static readonly Color kGreenText;

        public static readonly Color kCashText;
        public static readonly Color kChipsText;

        public static readonly Color kGreenBuildingColor;
        public static readonly Color kRedBuildingColor;
        public static readonly Color kWhiteBuildingColor;

        /// <summary>
        /// A hex string rather than a Color, with the same value as kRedText's source string.
        /// </summary>
        public static readonly string kPopulationRedHtmlColor;


		public static readonly Color kCompetitionGreenColor;
		public static readonly Color kCompetitionBlueColor;

        static ColorConstants()
        {
            // The boolean results are not checked, so each field simply keeps whatever the out
            // parameter received.
            ColorUtility.TryParseHtmlString("#BFFFBD", out kGreenStatus);
            ColorUtility.TryParseHtmlString("#FFD0DC", out kRedStatus);
            ColorUtility.TryParseHtmlString("#CECDCD", out kGrayStatus);
            ColorUtility.TryParseHtmlString("#FEFFDD", out kYellowStatus);
            ColorUtility.TryParseHtmlString("#B9FBFF", out kBlueStatus);

            ColorUtility.TryParseHtmlString("#66FF00", out kGreenTimerProgress);
            ColorUtility.TryParseHtmlString("#FFF600", out kYellowTimerProgress);
            ColorUtility.TryParseHtmlString("#FF7E00", out kOrangeTimerProgress);
            ColorUtility.TryParseHtmlString("#FF0000", out kRedTimerProgress);

            ColorUtility.TryParseHtmlString("#00FF24", out kGreenCombinationText);
            ColorUtility.TryParseHtmlString("#FFF000", out kYellowCombinationText);
            ColorUtility.TryParseHtmlString("#FF0000", out kRedCombinationText);

            // Lower-case hex parses the same as upper-case.
            ColorUtility.TryParseHtmlString("#f53e50", out kRedText);
            ColorUtility.TryParseHtmlString("#FFFFFF", out kWhiteText);

			// Assigned directly rather than parsed; Color.white is (1, 1, 1, 1).
			kWhiteBuildingColor = Color.white;
			// The trailing FF is alpha at full opacity, so these equal their six-digit forms;
			// #BFFFBDFF gives the same color as kGreenStatus.
			ColorUtility.TryParseHtmlString("#FFE100FF", out kYellowText);
			ColorUtility.TryParseHtmlString("#BFFFBDFF", out kGreenText);

            ColorUtility.TryParseHtmlString("#44D144", out kCashText);
            ColorUtility.TryParseHtmlString("#FFE100", out kChipsText);

            // Same strings as kGreenStatus and kBlueStatus, so the competition colors equal those
            // status colors.
            ColorUtility.TryParseHtmlString("#BFFFBD", out kCompetitionGreenColor);
            ColorUtility.TryParseHtmlString("#B9FBFF", out kCompetitionBlueColor);
           
            kEnabledPokerButtonLabelFont = Color.white;
            ColorUtility.TryParseHtmlString("#66676B", out kDisabledPokerButtonLabelFont);

            // Channels 245, 62 and 80 are divided by 255 into the 0..1 range, which gives the same
            // RGB as #f53e50, with alpha fixed at 0.7.
            kRedBuildingColor = new Color(245 / 255f, 62 / 255f, 80 / 255f, 0.7f);
            // Parsed into a temporary so that only its RGB is kept; the string's B2 alpha, about
            // 0.698, is replaced by exactly 0.7.
            var greenColor = new Color();
            ColorUtility.TryParseHtmlString("#008300B2", out greenColor);
            kGreenBuildingColor = new Color(greenColor.r, greenColor.g, greenColor.b, 0.7f);
            
            kPopulationRedHtmlColor = "#f53e50";
        }
    }
}
