/*
 * Collects string constants that serve as identifiers, loosely grouped by screen or feature, plus
 * one composite format pattern. The class holds no state and no methods, so its values are read
 * directly where they are used. As C# const fields, the compiler copies these values into every
 * assembly that references them, so a changed value takes effect only after those assemblies are
 * rebuilt. Only the string value matters when one is compared or looked up. Several constant names
 * differ from the values they hold, and in those cases the value decides the result.
 */
namespace DorbeRo.Managers
{
    public static class LocalesConstants
    {
        /// <summary>
        /// In this first block each value repeats its constant name exactly, so Stop holds "Stop".
        /// The same holds for most of the short button and label keys that follow.
        /// </summary>
        public const string Stop = "Stop";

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

        public const string PlayOn = "PlayOn";

        public const string Goals = "Goals";

        public const string LetsGo = "LetsGo";

        /// <summary>
        /// Despite its name, this holds a plain key with no placeholders, unlike
        /// LocaleCategoryFormat just below.
        /// </summary>
        public const string LevelNumberFormat = "LevelNumberFormat";

        /// <summary>
        /// This is a composite format with two slots joined by a slash:
        /// string.Format(LocaleCategoryFormat, "Popup", "Close") gives "Popup/Close". An argument
        /// that already contains a slash produces extra separators, so splitting the result on '/'
        /// would not recover the two parts.
        /// </summary>
        public const string LocaleCategoryFormat = "{0}/{1}";

        public const string GoBack = "GoBack";
        
        public const string Downloading = "Downloading";
        
        /// <summary>
        /// The keys from Close through UseIt sit without blank lines between them, but each value
        /// still equals its name.
        /// </summary>
        public const string Close = "Close";
        public const string Watch = "Watch";
        public const string Retry = "Retry";
        public const string Refill = "Refill";
        public const string Prize = "Prize";
        public const string SpecialOffer = "SpecialOffer";
        public const string NextCity = "NextCity";
        public const string UseIt = "UseIt";

        /// <summary>
        /// FreeSpin here and FreeSpinIn further down are distinct keys that differ only by a
        /// suffix, so the exact constant chosen matters.
        /// </summary>
        public const string Share = "Share";
        public const string Spin = "Spin";
        public const string FreeSpin = "FreeSpin";

        /// <summary>
        /// Calling ToString on a ConfirmationWindowType member yields the same text as the constant
        /// of that name here; for example, Waiting gives "Waiting". That includes
        /// NoInternetConnection, ForceUpdate and ForceUpdateReward below.
        /// </summary>
        public const string Success = "Success";
        public const string SuccessMessage = "SuccessMessage";
        public const string Failed = "Failed";
        public const string Waiting = "Waiting";
        public const string FailedMessage = "FailedMessage";
        
        public const string ProgressSync = "ProgressSync";

        /// <summary>
        /// Each title key has a companion formed by appending Message, as with ForceUpdate and
        /// ForceUpdateMessage. Success and Failed above follow the same pattern, while Waiting has
        /// no Message companion.
        /// </summary>
        public const string ForceUpdate = "ForceUpdate";
        public const string ForceUpdateMessage = "ForceUpdateMessage";
        public const string ForceUpdateReward = "ForceUpdateReward";
        public const string ForceUpdateRewardMessage = "ForceUpdateRewardMessage";

        /// <summary>
        /// Hint constants follow no single rule for their values. HintWinLevel holds "WinLevel"
        /// without the prefix, while HintHillClimbReward keeps it in "HintHillClimbReward", so copy
        /// the value rather than derive it from the name.
        /// </summary>
        public const string HintWinLevel = "WinLevel";
        public const string RocketRotationTip = "RocketRotationTip";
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
        /// This holds "ClaimLevel", not "ClaimReward", so whatever uses this constant requests the
        /// ClaimLevel key.
        /// </summary>
        public const string HintClaimReward = "ClaimLevel";
        public const string HintHardLevel = "HardLevel";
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
        /// The value is "DoubleTapSkip", which is longer than the constant name suggests.
        /// </summary>
        public const string HintDoubleTap = "DoubleTapSkip";
        public const string HintHillClimbReward = "HintHillClimbReward";
        public const string HintAlreadyEarned = "HintAlreadyEarned";
        public const string HintPassLevel = "HintPassLevel";
        public const string HintAlreadyCompleteThis = "HintAlreadyCompleteThis";
        /// <summary>
        /// The value drops the Hint prefix and keeps the rest of the name.
        /// </summary>
        public const string HintNoPossibleMovesAvailable = "NoPossibleMovesAvailable";
        public const string HintAllLevelsPassed = "HintAllLevelsPassed";

        public const string YouHaveAskedLives = "YouHaveAskedLives";
        public const string YouHaveSentLives = "YouHaveSentLives";
        public const string NoInternetConnection = "NoInternetConnection";
        public const string NoInternetConnectionTitle = "NoInternetConnectionTitle";

        /// <summary>
        /// From here on, several groups use upper-case keys with underscores. Case and underscores
        /// are part of the key, so "INFO_POINT_DISCOVER" and "InfoPointDiscover" are different
        /// strings under ordinal comparison.
        /// </summary>
        public const string InfoPointDiscover = "INFO_POINT_DISCOVER";
        public const string InfoPointLocked = "INFO_POINT_LOCKED";
        public const string InfoPointCharacterName = "INFO_POINT_POPUP_CHARACTER_NAME";

        public const string FriendsPopUpAskLives = "FriendsPopUpAskLives";
        public const string FriendsPopUpSendLives = "FriendsPopUpSendLives";
        public const string FriendsPopUpInviteFriends = "FriendsPopUpInviteFriends";

        public const string StarChestPopUpTitle = "StarChestPopUpTitle";
        public const string StarChestPopUpMessage = "StarChestPopUpMessage";
        public const string StarChestPopUpContinue = "StarChestPopUpContinue";

        /// <summary>
        /// Neither bank constant matches its value: the more-offers key is "MoreOffersButtonText"
        /// and the title is "BankTitle".
        /// </summary>
        public const string BankPopUpMoreOffers = "MoreOffersButtonText";
        public const string BankPopUpTitle = "BankTitle";

        public const string TreasureChestPopUpBeatLevel = "TreasureChestPopUpBeatLevel";
        public const string TreasureChestPopUpCongratulations = "TreasureChestPopUpCongratulations";
        public const string TreasureChestPopUpTitle = "TreasureChestPopUpTitle";
        /// <summary>
        /// TreasureChestIndex shares the TreasureChest prefix but not the PopUp part that the three
        /// keys above carry.
        /// </summary>
        public const string TreasureChestIndex = "TreasureChestIndex";

        public const string NoMoreLivesPopUpTitle = "NoMoreLivesPopUpTitle";
        public const string NoMoreLivesPopUpFullText = "NoMoreLivesPopUpFullText";
        public const string NoMoreLivesPopUpFreeLife = "NoMoreLivesPopUpFreeLife";
        public const string NoMoreLivesPopUpRefill = "NoMoreLivesPopUpRefill";

        public const string LevelPreLosePopUpTitle = "LevelPreLosePopUpTitle";
        public const string LevelPreLosePopUpMessage = "LevelPreLosePopUpMessage";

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

        public const string DailyBonus = "DailyBonus";
        public const string FreeSpinIn = "FreeSpinIn";

        public const string WheelOfFortuneWindowTitle = "WheelOfFortuneWindowTitle";
        public const string WheelOfFortuneSpinMessage = "WheelOfFortuneSpinMessage";
        public const string WheelOfFortuneLevelMessage = "WheelOfFortuneLevelMessage";
        /// <summary>
        /// IncreaseRate holds "WheelOfFortuneBonusIncrease"; its short name gives no hint of the
        /// wheel prefix in the value.
        /// </summary>
        public const string IncreaseRate = "WheelOfFortuneBonusIncrease";

        /// <summary>
        /// This is an alias rather than a separate key: the constant expression copies
        /// InfoPointDiscover, so both yield "INFO_POINT_DISCOVER", and changing that one value
        /// changes both.
        /// </summary>
        public const string NewPostcardAchievedText = InfoPointDiscover;
        public const string NewPostcardTapToCollectText = "InformationPointPopUpTap";

        public const string MapEpisodeCaptionGate = "MapEpisodeCaptionGate";

        public const string HillClimbLoseWarning = "HillClimbLoseWarning";
        public const string HillClimbQuitWarning = "HillClimbQuitWarning";
        public const string HillClimbIntroTitle = "HillClimbIntroTitle";
        public const string HillClimbIntroDescription = "HillClimbIntroDescription";
        public const string HillClimbMoreLivesTitle = "HillClimbMoreLivesTitle";
        public const string HillClimbRefillLives = "HillClimbRefillLives";
        public const string HillClimbFreeLivesIn = "HillClimbFreeLivesIn";

        /// <summary>
        /// WaitForDownload holds an INTERNET_POPUP key, so searching the value for "Download" will
        /// not find it.
        /// </summary>
        public const string WaitForDownload = "INTERNET_POPUP_LOADING_DESCRIPTION";
        public const string WelcomeMessageCharacterName = "WELCOME_MESSAGE_CHARACTER_NAME";
        /// <summary>
        /// The value reads "INFO_MESSAGE_EPISODE_GREATING". Matching is character for character, so
        /// any edit to its spelling changes which entry is requested.
        /// </summary>
        public const string WelcomeMessage = "INFO_MESSAGE_EPISODE_GREATING";
        public const string WelcomeMessageContinue = "WELCOME_MESSAGE_CONTINUE_BUTTON_NAME";

        /// <summary>
        /// ColorBomb and ColorBombDescription point at keys containing COMPASS, not COLOR_BOMB,
        /// while the bomb and rocket keys carry their own names.
        /// </summary>
        public const string Bomb = "BUY_BOOSTER_BOMB_TITLE";
        public const string Rocket = "BUY_BOOSTER_ROCKET_TITLE";
        public const string ColorBomb = "BUY_BOOSTER_COMPASS_TITLE";

        public const string BombDescription = "BUY_BOOSTER_BOMB_DESCRIPTION";
        public const string RocketDescription = "BUY_BOOSTER_ROCKET_DESCRIPTION";
        public const string ColorBombDescription = "BUY_BOOSTER_COMPASS_DESCRIPTION";

        public const string EpisodeCompletedMessage = "INFO_MESSAGE_OPEN_NEW_EPISODE";

        public const string ChangeEpisodeDefaultTitle = "ChangeEpisodeDefaultTitle";
        /// <summary>
        /// The value says Empty while the constant says Unavailable, so a search by either word
        /// alone finds only one of the two.
        /// </summary>
        public const string ChangeEpisodeUnavailableTitle = "ChangeEpisodeEmptyTitle";

        /// <summary>
        /// The first team tutorial has four numbered sub-steps (1_1 to 1_4), while the second has a
        /// single key.
        /// </summary>
        public const string MetaTutorialTeam11 = "META_TUTORIAL_TEAM_1_1";
        public const string MetaTutorialTeam12 = "META_TUTORIAL_TEAM_1_2";
        public const string MetaTutorialTeam13 = "META_TUTORIAL_TEAM_1_3";
        public const string MetaTutorialTeam14 = "META_TUTORIAL_TEAM_1_4";
        public const string MetaTutorialTeam2 = "META_TUTORIAL_TEAM_2";
        public const string MetaTutorialPostcard1 = "META_TUTORIAL_POSTCARD_1";
        public const string MetaTutorialPostcard2 = "META_TUTORIAL_POSTCARD_2";
        public const string MetaTutorialStarChest1 = "META_TUTORIAL_STAR_CHEST_1";
        public const string MetaTutorialStarChest2 = "META_TUTORIAL_STAR_CHEST_2";

        public const string MetaTutorialBoosters1 = "META_TUTORIAL_BOOSTERS_1";

        /// <summary>
        /// Level tutorial constants mostly embed their level and step in the key, so
        /// MetaTutorialLevel1Step1 holds "TUTORIAL_LEVEL_1_STEP_1". Several below carry a different
        /// level number in the value, and that value is what is looked up.
        /// </summary>
        public const string MetaTutorialLevel1Step1 = "TUTORIAL_LEVEL_1_STEP_1";

        public const string MetaTutorialLevel1Step2 = "TUTORIAL_LEVEL_1_STEP_2";

        public const string MetaTutorialLevel2Step1 = "TUTORIAL_LEVEL_2_STEP_1";

        public const string MetaTutorialLevel2Step2 = "TUTORIAL_LEVEL_2_STEP_2";

        public const string MetaTutorialLevel3Step1 = "TUTORIAL_LEVEL_3_STEP_1";

        public const string MetaTutorialLevel3Step2 = "TUTORIAL_LEVEL_3_STEP_2";

        public const string MetaTutorialLevel4Step1 = "TUTORIAL_LEVEL_4_STEP_1";

        public const string MetaTutorialLevel4Step2 = "TUTORIAL_LEVEL_4_STEP_2";

        public const string MetaTutorialLevel5Step1 = "TUTORIAL_LEVEL_5_STEP_1";

        public const string MetaTutorialLevel6Step1 = "TUTORIAL_LEVEL_6_STEP_1";

        public const string MetaTutorialLevel7Step1 = "TUTORIAL_LEVEL_7_STEP_1";

        /// <summary>
        /// This constant is named for level 7, step 2, but the key carries level 8.
        /// </summary>
        public const string MetaTutorialLevel7Step2 = "TUTORIAL_LEVEL_8_STEP_2";

        public const string MetaTutorialLevel11Step1 = "TUTORIAL_LEVEL_11_STEP_1";

        public const string MetaTutorialLevel13Step1 = "TUTORIAL_LEVEL_13_STEP_1";

        public const string MetaTutorialLevel13Step2 = "TUTORIAL_LEVEL_13_STEP_2";

        /// <summary>
        /// Named for level 14, this holds the level-8, step-1 key; together with the level-7
        /// constant above it covers both level-8 keys.
        /// </summary>
        public const string MetaTutorialLevel14Step1 = "TUTORIAL_LEVEL_8_STEP_1";

        public const string MetaTutorialLevel15Step1 = "TUTORIAL_LEVEL_15_STEP_1";

        /// <summary>
        /// Both level-18 constants hold level-40 keys, one for each step.
        /// </summary>
        public const string MetaTutorialLevel18Step1 = "TUTORIAL_LEVEL_40_STEP_1";

        public const string MetaTutorialLevel18Step2 = "TUTORIAL_LEVEL_40_STEP_2";

        public const string MetaTutorialLevel21Step1 = "TUTORIAL_LEVEL_21_STEP_1";

        public const string MetaTutorialLevel23Step1 = "TUTORIAL_LEVEL_23_STEP_1";

        public const string MetaTutorialLevel23Step2 = "TUTORIAL_LEVEL_23_STEP_2";

        public const string MetaTutorialLevel31Step1 = "TUTORIAL_LEVEL_31_STEP_1";

        public const string MetaTutorialLevel33Step1 = "TUTORIAL_LEVEL_33_STEP_1";

        public const string MetaTutorialLevel33Step2 = "TUTORIAL_LEVEL_33_STEP_2";

        public const string MetaTutorialLevel46Step1 = "TUTORIAL_LEVEL_46_STEP_1";

        public const string MetaTutorialLevel61Step1 = "TUTORIAL_LEVEL_61_STEP_1";

        public const string MetaTutorialLevel81Step1 = "TUTORIAL_LEVEL_81_STEP_1";

        public const string MetaTutorialLevel101Step1 = "TUTORIAL_LEVEL_101_STEP_1";

        public const string MetaTutorialLevel121Step1 = "TUTORIAL_LEVEL_121_STEP_1";

        public const string MetaTutorialLevel221Step1 = "TUTORIAL_LEVEL_221_STEP_1";

        public const string MetaTutorialLevel301Step1 = "TUTORIAL_LEVEL_301_STEP_1";

        /// <summary>
        /// Named 261, this holds the plain level-381 step-1 key, while the constant named 381 below
        /// holds the distinct key ending in _1_1.
        /// </summary>
        public const string MetaTutorialLevel261Step1 = "TUTORIAL_LEVEL_381_STEP_1";

        public const string MetaTutorialLevel381Step1 = "TUTORIAL_LEVEL_381_STEP_1_1";

        public const string MetaTutorialLevel421Step1 = "TUTORIAL_LEVEL_421_STEP_1";

        /// <summary>
        /// This follows the same pattern as the 261 and 381 pair: the 341 constant holds the
        /// level-461 key, and the 461 constant holds the one ending in _1_1.
        /// </summary>
        public const string MetaTutorialLevel341Step1 = "TUTORIAL_LEVEL_461_STEP_1";

        public const string MetaTutorialLevel461Step1 = "TUTORIAL_LEVEL_461_STEP_1_1";

        public const string MetaTutorialLevel541Step1 = "TUTORIAL_LEVEL_541_STEP_1";

        /// <summary>
        /// The 141 constant sits after 541; declaration order has no effect on any value.
        /// </summary>
        public const string MetaTutorialLevel141Step1 = "TUTORIAL_LEVEL_141_STEP_1";

        /// <summary>
        /// The privacy constants use upper-case names with dotted, mixed-case values. Four of them
        /// end in .NewUser, while the more-button key has no suffix.
        /// </summary>
        public const string PRIVACY_WINDOW_TITLE_ID = "PrivacyPolicy.Title.NewUser";
        public const string PRIVACY_WINDOW_BODY_ID = "PrivacyPolicy.Body.NewUser";
        public const string PRIVACY_WINDOW_LINK_WORD_ID = "PrivacyPolicy.LinkWord.NewUser";
        public const string PRIVACY_WINDOW_ACCEPT_BUTTON_ID = "PrivacyPolicy.Button.NewUser";
        public const string PRIVACY_WINDOW_MORE_BUTTON_ID = "PrivacyPolicy.MoreButton";

        /// <summary>
        /// The four support keys each equal their constant name.
        /// </summary>
        public const string MessageFromSupport = "MessageFromSupport";
        public const string SorryMessageSupport = "SorryMessageSupport";
        public const string ExplanationTextSupport = "ExplanationTextSupport";
        public const string DefaultMessageFromSupport = "DefaultMessageFromSupport";

        public const string Community = "Community";

        /// <summary>
        /// This holds a hyphenated key that starts in lower case. It is a literal and is not built
        /// from Community, so editing Community leaves it unchanged.
        /// </summary>
        public const string PreCommunity = "pre-Community";
        
        /// <summary>
        /// The team and community keys from here to the end of the class each equal their constant
        /// name.
        /// </summary>
        public const string YourTeam = "YourTeam";
        
        public const string TeamInfo = "TeamInfo";
        
        public const string CreateTeam = "CreateTeam";
        
        public const string EditTeam = "EditTeam";
        
        public const string MoreLives = "MoreLives";
        
        public const string Friends = "Friends";
        
        public const string Leaders = "Leaders";
        
        public const string TeamMain = "TeamMain";
        
        public const string TeamLeaders = "TeamLeaders";
        
        public const string Players = "Players";
    }
}
