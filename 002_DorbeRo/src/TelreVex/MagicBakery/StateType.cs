/*
 * Lists the UI and game states, mostly screens and popups. Members have no explicit numbers, so
 * each value is its position.
 */
using UnityEngine;

namespace TelreVex.MagicBakery
{
    public enum StateType
    {
        /// <summary>
        /// none is 0, so an unset StateType field reads as none.
        /// </summary>
        none,
        LevelComplete,
        LevelStart,
        LevelExit,
        LevelReward,
        LevelRetry,
        LevelGoals,
        LevelPrelose,
        Bank,
        WheelOfFortune,
        NoMoreLives,
        BuyBooster,
        ConnectionError,
        ConflictProgress,
        Settings,
        Friends,
        CrownRush,
        Messages,
        Information,
        GameExit,
        ForceUpdate,
        noneCloseConflictProgress,
        QuickTip,
        NewBooster,
        Postcard,
        PostcardStorage,
        SelectNewEpisode,
        InformationPoint,
        InformationMessage,
        StarChest,
        TreasureChest,
        PrivacyPolicy,
        RewardsChest,
        LoadBundle,
        TopScoresIntro,
        TopScoresRules,
        TopScoresStanding,
        TopScoresResults,
        ForceUpdateReward,
        TopScoresNickName,
        WelcomeMessage,
        ClanSystem,
        HillClimbIntro,
        HillClimbLevelStart,
        HillClimbNoMoreLives,
        /// <summary>
        /// Last member, value 45. Inserting a member above shifts every later number.
        /// </summary>
        AssetBundlesDownloading
    }
}
