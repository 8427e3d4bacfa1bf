/// <summary>
/// Gives each popup its own bit, 1 &lt;&lt; 0 through 1 &lt;&lt; 17, so several can share one
/// value. For example, DailyBonus | LevelStart is 64 + 32768 = 32832. None (0) means no bits are
/// set.
/// </summary>
[System.Flags]
public enum EPopUpPriority
{
    None = 0,
    ForceUpdateReward = 1 << 0,
    RewardsChest = 1 << 1,
    InformationMessage = 1 << 2,
    SelectNewEpisode = 1 << 3,
    PostcardStorage = 1 << 4,
    InfoPoint = 1 << 5,
    DailyBonus = 1 << 6,
    TutorialDailyBonus = 1 << 7,
    TreasureChest = 1 << 8,
    CrownRush = 1 << 9,
    TopScoresNickName = 1 << 10,
    TopScoresIntro = 1 << 11,
    TopScoresRules = 1 << 12,
    TopScoresStanding = 1 << 13,
    TopScoresResults = 1 << 14,
    LevelStart = 1 << 15,
    StarChest = 1 << 16,
    HillClimbIntro = 1 << 17,
}
