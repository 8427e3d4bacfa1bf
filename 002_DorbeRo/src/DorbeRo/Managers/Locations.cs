/*
 * Enumerates locations with explicit, contiguous values 0 through 37, each distinct, so a member's
 * number does not depend on its position.
 */
namespace DorbeRo.Managers {
    public enum Locations {
        /// <summary>
        /// None is 0, which is also default(Locations), so an unassigned field of this type reads
        /// as None.
        /// </summary>
        None          = 0,
        DailyBonus    = 1,
        StarChest     = 2,
        SelectEpisode = 3,
        PostcardChest = 4,
        Tutorial      = 5,

        FacebookConnect = 6,

        Bank = 7,

        Shop = 8,

        PreStart = 9,
        Retry    = 10,

        LevelReward = 11,

        NoMoreLives  = 12,
        CrownRush    = 13,
        TopScores    = 14,
        PostCardView = 15,
        Settings     = 16,
        Welcome      = 17,

        BuyBooster = 18,
        BaseCoins  = 19,

        PreLoose = 20,

        QuickTip      = 21,
        TreasureChest = 22,

        SendAskLives = 23,

        ForceUpdate       = 24,
        ForceUpdateReward = 25,

        NoMoreHillClimbLives = 26,

        HillClimb        = 27,
        HillClimbIntro   = 28,
        HillClimbStart   = 29,
        RewardedVideoLevelRetry = 30,

        SystemReward = 31,

        NoMoreMoves = 32,

        PromoPack = 33,
        TeamHelp  = 34,

        Map = 35,

        DebugPanel  = 36,
        WheelOfFortune = 37
    }
}
