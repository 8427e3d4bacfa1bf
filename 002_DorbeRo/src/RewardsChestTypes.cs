/// <summary>
/// Chest types numbered from 1, so a default value of 0 matches no member.
/// </summary>
public enum RewardsChestTypes
{
    Treasure_1 = 1,
    Treasure_2 = 2,
    Treasure_3 = 3,
    Postcard = 4,
    Star = 5,
    TopScores_1 = 6,
    TopScores_2 = 7,
    TopScores_3 = 8,
    TopScores_4 = 9,
    HillClimb = 10
}
