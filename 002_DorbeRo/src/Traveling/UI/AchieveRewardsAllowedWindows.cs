/*
 * Static lists of window ids allowed for gold and booster reward animations, filled once by the
 * static constructor. Both lists hold the same five windows: bank, rewards, confirmation, daily
 * bonus and promo pack.
 */
using System.Collections.Generic;
using Base.Managers;

namespace Traveling.UI
{
    public static class AchieveRewardsAllowedWindows
    {
        /// <summary>
        /// Only the setter is private; the lists themselves can still be changed, and any change is
        /// seen by every reader.
        /// </summary>
        public static List<WindowId> AchieveGoldAllowedWindows { get; private set; }
        public static List<WindowId> AchieveBoostersAllowedWindows { get; private set; }

        static AchieveRewardsAllowedWindows()
        {
            AchieveGoldAllowedWindows = new List<WindowId>
            {
                WindowId.BANK,
                WindowId.REWARDS,
                WindowId.CONFIRMATION,
                WindowId.DAILY_BONUS,
                WindowId.PROMO_PACK,
            };

            AchieveBoostersAllowedWindows = new List<WindowId>
            {
                WindowId.BANK,
                WindowId.REWARDS,
                WindowId.CONFIRMATION,
                WindowId.DAILY_BONUS,
                WindowId.PROMO_PACK,

            };
        }
    }
}
