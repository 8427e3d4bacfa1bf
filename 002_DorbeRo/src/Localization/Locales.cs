/*
 * Declares the category enum that ILocaleManager.Localize takes, with Default as its default
 * argument, and a static class of constant key strings grouped into regions. The constants hold no
 * logic; a caller picks one and passes its value on. Because they are const, the compiler copies
 * each value into every assembly that reads it, so a changed value reaches callers only after they
 * are rebuilt. Many values differ from their constant's name, so search by value when matching an
 * entry.
 */
namespace Localization
{
    /// <summary>
    /// Default is declared first, so it is zero and is what a default-initialized category holds;
    /// appending members keeps existing numbers, inserting one shifts every later member.
    /// </summary>
    public enum LocalesCategory
    {
        Default,
        BuyBooster,
        InfoPoints,
        Tutorial,
        PushNotifications,
        Bank,
        Hint,
        City,
        Clans,
        GameEvents
    }
    
    public static class Locales
    {
        #region common
        
        /// <summary>
        /// Apart from LocaleCategoryFormat, each value in this region spells its constant's name
        /// exactly.
        /// </summary>
        public const string Open = "Open";
        public const string Claim = "Claim";
        public const string Ask = "Ask";
        public const string Send = "Send";
        public const string Next = "Next";
        public const string Invite = "Invite";
        public const string Connect = "Connect";
        public const string Disconnect = "Disconnect";
        public const string Continue = "Continue";
        public const string Moves = "Moves";
        public const string RateUs = "RateUs";
        public const string Support = "Support";
        public const string Language = "Language";
        public const string Loading = "Loading";
        public const string Play = "Play";
        public const string Goals = "Goals";
        public const string LetsGo = "LetsGo";
        public const string LevelNumberFormat = "LevelNumberFormat";
        /// <summary>
        /// Composite format with two slots joined by a slash, unlike the plain keys around it;
        /// string.Format(LocaleCategoryFormat, "Hint", "FullLives") gives "Hint/FullLives".
        /// </summary>
        public const string LocaleCategoryFormat = "{0}/{1}";
        public const string GoBack = "GoBack";
        public const string Downloading = "Downloading";

        #endregion
        #region hint

        /// <summary>
        /// Values in this run drop the Hint prefix of their names: HintWinLevel holds "WinLevel"
        /// and HintBeatLevel5 holds "BeatLevel5".
        /// </summary>
        public const string HintWinLevel = "WinLevel";
        public const string HintBeatLevel5 = "BeatLevel5";
        public const string HintBeatLevel7 = "BeatLevel7";
        public const string HintBeatLevel13 = "BeatLevel13";
        public const string HintBeatLevel18 = "BeatLevel18";
        public const string HintBeatLevel23 = "BeatLevel23";
        public const string HintBeatLevel33 = "BeatLevel33";
        public const string HintWinLevelForBoost = "WinLevelForBoost";
        public const string HintExternalTag = "ExternalTag";
        public const string HintClaimPrize = "ClaimPrize";
        /// <summary>
        /// Name and value disagree here: HintClaimReward holds "ClaimLevel", so searching for
        /// "ClaimReward" finds no entry.
        /// </summary>
        public const string HintClaimReward = "ClaimLevel";
        public const string HintHardLevel = "HardLevel";

        /// <summary>
        /// Values again drop the Hint prefix from here down to HintTopScoresLose.
        /// </summary>
        public const string HintComingSoon = "ComingSoon";
        public const string HintRuntimeTag = "RuntimeTag";
        public const string HintCollectMore = "CollectMore";
        public const string HintUseToChargeCompass = "UseToChargeCompass";
        public const string HintFullLivesAlready = "FullLivesAlready";
        public const string HintNotGiveUp = "NotGiveUp";
        public const string HintNoMessages = "NoMessages";
        public const string HintFullLives = "FullLives";
        public const string HintPassLevels = "PassLevels";
        public const string HintDefault = "Default";
        public const string HintRemoved = "Removed";
        public const string HintTopScoresLose = "TopScoresLose";
        /// <summary>
        /// The value adds a word the name lacks: HintDoubleTap holds "DoubleTapSkip".
        /// </summary>
        public const string HintDoubleTap = "DoubleTapSkip";
        /// <summary>
        /// From here to the end of the region the values keep the Hint prefix, for example
        /// "HintHillClimbReward", unlike the entries above.
        /// </summary>
        public const string HintHillClimbReward = "HintHillClimbReward";
        public const string HintAlreadyEarned = "HintAlreadyEarned";
        public const string HintPassLevel = "HintPassLevel";
        public const string HintAlreadyCompleteThis = "HintAlreadyCompleteThis";
        public const string HintAllLevelsPassed = "HintAllLevelsPassed";

        #endregion
        #region locales

        public const string YouHaveAskedLives = "YouHaveAskedLives";
        public const string YouHaveSentLives = "YouHaveSentLives";

        #endregion
        #region InfoPoint

        /// <summary>
        /// InfoPoint values are upper case with underscores, unlike the PascalCase keys elsewhere,
        /// and InfoPointCharacterName adds POPUP to its value.
        /// </summary>
        public const string InfoPointDiscover = "INFO_POINT_DISCOVER";
        public const string InfoPointLocked = "INFO_POINT_LOCKED";
        public const string InfoPointCharacterName = "INFO_POINT_POPUP_CHARACTER_NAME";

        #endregion
        #region popups

        /// <summary>
        /// From here to InformationPointPopUpTap each value spells its constant's name, except the
        /// two bank keys below.
        /// </summary>
        public const string FriendsPopUpAskLives = "FriendsPopUpAskLives";
        public const string FriendsPopUpSendLives = "FriendsPopUpSendLives";
        public const string FriendsPopUpInviteFriends = "FriendsPopUpInviteFriends";
        public const string StarChestPopUpTitle = "StarChestPopUpTitle";
        public const string StarChestPopUpMessage = "StarChestPopUpMessage";
        public const string StarChestPopUpContinue = "StarChestPopUpContinue";
        /// <summary>
        /// Both bank keys differ from their names: "MoreOffersButtonText" and "BankTitle".
        /// </summary>
        public const string BankPopUpMoreOffers = "MoreOffersButtonText";
        public const string BankPopUpTitle = "BankTitle";
        public const string TreasureChestPopUpBeatLevel = "TreasureChestPopUpBeatLevel";
        public const string TreasureChestPopUpCongratulations = "TreasureChestPopUpCongratulations";
        public const string TreasureChestPopUpTitle = "TreasureChestPopUpTitle";
        public const string NoMoreLivesPopUpTitle = "NoMoreLivesPopUpTitle";
        public const string NoMoreLivesPopUpFullText = "NoMoreLivesPopUpFullText";
        public const string NoMoreLivesPopUpFreeLife = "NoMoreLivesPopUpFreeLife";
        public const string NoMoreLivesPopUpRefill = "NoMoreLivesPopUpRefill";
        public const string LevelPreLosePopUpTitle = "LevelPreLosePopUpTitle";
        public const string LevelPreLosePopUpMessage = "LevelPreLosePopUpMessage";
        public const string LevelPreLosePopUpButtonMessage = "LevelPreLosePopUpButtonMessage";
        public const string LevelExitPopUpMessage = "LevelExitPopUpMessage";
        public const string LevelExitPopUpButtonQuit = "LevelExitPopUpButtonQuit";
        public const string LevelExitPopUpButtonPlayOn = "LevelExitPopUpButtonPlayOn";
        public const string LevelExitPopUpTip = "LevelExitPopUpTip";
        public const string LevelRewardPopUpScoresMessage = "LevelRewardPopUpScoresMessage";
        public const string LevelRewardPopUpYouGet = "LevelRewardPopUpYouGet";
        public const string SettingsPopUpTitle = "SettingsPopUpTitle";
        public const string SettingsPopUpPrivacyPolicy = "SettingsPopUpPrivacyPolicy";
        public const string SettingsPopUpNotification = "SettingsPopUpNotification";
        public const string SettingsPopUpChooseLanguageTitle = "SettingsPopUpChooseLanguageTitle";
        public const string CrownRushPopUpTitle = "CrownRushPopUpTitle";
        public const string CrownRushPopUpDescription = "CrownRushPopUpDescription";
        public const string PostcardStoragePopUpTitle = "PostcardStoragePopUpTitle";
        public const string MapEpisodeCaptionGate = "MapEpisodeCaptionGate";
        public const string InformationPointPopUpTap = "InformationPointPopUpTap";
        
        #endregion

        #region hill climb
        /// <summary>
        /// Five of these values carry a Christmas prefix the names lack, and HillClimbMoreLives
        /// also appends Title; the lose and quit warnings keep their names unchanged.
        /// </summary>
        public const string HillClimbIntroTitle = "ChristmasHillClimbIntroTitle";
        public const string HillClimbIntroDescription = "ChristmasHillClimbIntroDescription";
        public const string HillClimbLoseWarning = "HillClimbLoseWarning";
        public const string HillClimbQuitWarning = "HillClimbQuitWarning";
        public const string HillClimbMoreLives = "ChristmasHillClimbMoreLivesTitle";
        public const string HillClimbFreeLivesIn = "ChristmasHillClimbFreeLivesIn";
        public const string HillClimbRefillLives = "ChristmasHillClimbRefillLives";
        #endregion
        
        #region common popup
        /// <summary>
        /// Name and value differ completely: WaitForDownload holds
        /// "INTERNET_POPUP_LOADING_DESCRIPTION", in the upper-case style of the InfoPoint keys.
        /// </summary>
        public const string WaitForDownload = "INTERNET_POPUP_LOADING_DESCRIPTION";
        #endregion
    }
}
