/*
 * Holds one wheel sector's reward kind, reward amount and percentage chance.
 */
using DorbeRo.Enums;
using DorbeRo.VO;

namespace DorbeRo.Traveling.WheelOfFortune
{
    public class WheelOfFortuneSectorItemData : BaseDataVO
    {
        public GeneralItemId rewardType;
        public int rewardAmount;
        public float chance;
    }
}
