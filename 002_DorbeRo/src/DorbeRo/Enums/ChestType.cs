/*
 * Kinds of chest; Unknown is value 0, so an unset ChestType field reads as Unknown.
 */
namespace DorbeRo.Enums
{
    public enum ChestType
    {
        Unknown,
        TreasureWood,
        TreasureSilver,
        TreasureGold,
        Postcard,
        Star,
        TopScores_1,
        TopScores_2,
        TopScores_3,
        TopScores_4,
        HillClimb,
    }
}
