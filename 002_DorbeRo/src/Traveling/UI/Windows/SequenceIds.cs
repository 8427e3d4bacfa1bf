/*
 * Window sequence ids, numbered explicitly from 0 to 13 from ForceUpdate through LevelStart; most
 * features have Initial and Regular entries, while HillClimb has only Initial.
 */
namespace Traveling.UI.Windows
{
    public enum SequenceIds
    {
        ForceUpdate = 0,
        SystemReward = 1,
        WheelOfFortuneInitial = 2,
        WheelOfFortuneRegular = 3,
        PromoPackInitial = 4,
        PromoPackRegular = 5,
        TreasureChestInitial = 6,
        TreasureChestRegular = 7,
        CrownRushInitial = 8,
        CrownRushRegular = 9,
        TopScoresInitial = 10,
        TopScoresRegular = 11,
        HillClimbInitial = 12,
        LevelStart = 13
    }
}
