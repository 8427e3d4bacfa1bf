/*
 * Defines the string vocabulary and the call surface for game analytics. AnalyticsConstantEvents
 * holds event names and parameter keys as string constants. IAnalyticManager declares one void
 * method per tracked moment: loading stages, level start, end and failure, purchases, Facebook
 * login, ads, tutorials, hill-climb levels and clan actions. Its members overlap
 * IBOAnalyticManager but differ in places, such as LevelAttempt versus LevelAttempts, a
 * LevelCompleted that takes the level, and ClanSystemWindowOpen.
 */
using System.Collections.Generic;
using DorbeRo.Traveling.Managers.Ads;
using DorbeRo.VO;
using UnityEngine;
using UnityEngine.Purchasing;
using DorbeRo.Enums;

namespace DorbeRo.Managers
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    /// <summary>
    /// The values are const strings, so C# copies them into every calling assembly at build time,
    /// and changing a value means rebuilding those callers. The value is what gets sent, not the
    /// member name; for example, TOP_SCORES_WINDOW_OPEN goes out as GoldenTicketWindowOpen.
    /// </summary>
    public static class AnalyticsConstantEvents
    {
        public const string LOADING_STAGE = "LoadingStage";
        /// <summary>
        /// LOADING_STAGE_X is a different string from LOADING_STAGE: it has spaces, different
        /// casing and the trailing X.
        /// </summary>
        public const string LOADING_STAGE_X = "Loading Stage X";
        public const string WINDOW_OPEN = "WindowOpen";
        public const string WINDOW = "Window";
        public const string PUSH_AVALIABLE = "PushAvailable";
        public const string CHANNEL = "Chanel";
        public const string CAMPAIGN = "Campaign";
        public const string SOUND_ON = "Sound_on";
        public const string SFX_ON = "SFX_on";
        public const string GOLD_BALANCE = "GoldBalance";
        public const string LEVEL_UP = "LevelUp";
        public const string LEVEL_START = "LevelStart";
        public const string LEVEL_FAIL = "LevelFail";
        public const string LEVEL_COMPLETE = "LevelComplete";
        public const string LEVEL_END = "LevelEnd";
        public const string LEVEL_DEPARTURES = "LevelDepartures";
        public const string TUTORIALS = "Tutorials";
        /// <summary>
        /// TUTORIAL_ID's value contains a space, unlike most single-word keys here.
        /// </summary>
        public const string TUTORIAL_ID = "Tutorial Id";
        public const string BUY_BOOSTER = "BuyBoosters";
        public const string BOOSTER_SPEND = "BoostersSpend";
        public const string EXTRA_MOVES = "ExtraMoves";
        public const string LIVES_REFILL = "LivesRefill";
        public const string LIVES = "Lives";
        public const string OUT_OF_MOVES_WINDOW_OPEN = "OutOfMovesWindowOpen";
        public const string LOCATION_OPEN = "LocationOpen";
        public const string EVENT_AVAILABLE = "EventAvailable";
        public const string STAR_CHEST_READY = "StarChestReady";
        public const string EVENT_EXPIRED = "EventExpired";
        public const string LEVEL_ABILITY_COLLECT = "LevelAbilityCollect";
        public const string LEVEL_ABILITY = "LevelAbility";
        public const string REWARD_COLLECT = "RewardCollect";
        public const string REWARD_COLLECT_TEST = "RewardCollectTest";
        public const string SESSION_ON = "SessionON";
        public const string SESSION_OFF = "SessionOFF";
        public const string FB_LOGIN_START = "FacebookLoginStart";
        public const string FB_LOGIN_FAIL = "FacebookLoginFail";
        public const string FB_LOGIN_COMPLETE = "FacebookLoginComplete";
        public const string FB_AUTO_CONNECT = "FacebookAutoConnect";
        public const string FB_INVITE_FRIENDS_OPEN = "InviteFriendsOpen";
        public const string FB_INVITE_FRIENDS_SENT = "InviteFriendsSent";
        public const string FB_ASK_LIVES = "AskLife";
        public const string FB_SEND_LIFE = "SendLife";
        public const string FB_COLLECT_LIFE = "CollectLife";
        public const string INFORMATION_POINT_OPEN = "InformmationPointOpen";
        public const string INFORMATION_POINT_TAP = "InformmationPointTap";
        public const string PURCHASES = "Purchases";
        public const string IN_APP_PURCHASE = "InAppPurchase";
        public const string POST_CARD_SHARE = "PostcardShare";
        public const string TOP_SCORES_WINDOW_OPEN = "GoldenTicketWindowOpen";
        public const string NOTIFICATION_GET = "NotificationGet";
        public const string NOTIFICATION_OPEN = "NotificationOpen";
        public const string ICON_TAP = "IconTap";
        public const string HC_LEVEL_START = "HCLevelStart";
        public const string HC_LEVEL_END = "HCLevelEnd";
        public const string HC_OUT_OF_MOVES_WINDOW_OPEN = "HCOutOfMovesWindowOpen";
        public const string ADS_AVAILABLE = "AdsAvailable";
        public const string ADS_STARTED = "AdsStarted";
        public const string PROMO_AVAILABLE = "PromoAvailable";

        // Clan System Events
        public const string CS_LIFE_ASK = "LifeAsk";
        /// <summary>
        /// Clan event values carry no clan prefix (LifeSend, not CS_LifeSend); the CS_ prefix
        /// exists only on the constant names.
        /// </summary>
        public const string CS_LIFE_SEND = "LifeSend";
        public const string CS_LIFE_USE = "LifeUse";
        public const string CS_LIFE_ASK_AVAILABLE = "LifeAskAvailable";
        public const string CS_CREATE_TEAM = "CreateTeam";
        public const string CS_JOIN_TEAM = "JoinTeam";
        public const string CS_REQUEST_TO_JOIN = "RequestToJoin";
        public const string CS_PRIVAT_JOIN = "PrivatJoin";
        public const string CS_LEAVE_TEAM = "LeaveTeam";

        // Clan System Params
        public const string CS_TEAM_ID = "TeamId";
        public const string CS_MEMBERS = "Members";
        /// <summary>
        /// Clan parameter keys mix styles: team_name and Team_stars use underscores, while TeamId
        /// and NecessaryLevel use capitals.
        /// </summary>
        public const string CS_TEAMNAME = "team_name";
        public const string CS_NECESSARYLEVEL = "NecessaryLevel";
        public const string CS_GOLDSPEND = "GoldSpend";
        public const string CS_TEAMSTARS = "Team_stars";
        /// <summary>
        /// CS_TEAMTYPE and TYPE share the value "type", as do CS_FB_ERROR and ERROR, and
        /// CS_FB_CANCEL and CANCEL. Editing one constant does not change its twin.
        /// </summary>
        public const string CS_TEAMTYPE = "type";
        public const string CS_EXCLUDETYPE = "exclude";
        public const string CS_WINDOWNAME = "Name";
        public const string CS_ACCEPTION = "Acception";
        public const string CS_FB_ERROR = "error";
        public const string CS_FB_CANCEL = "cancel";

        //collection of parameter
        public const string NAME = "name";
        public const string GOLD = "gold";
        public const string VERSION = "version";
        public const string BUNDLE = "bundle";
        public const string TYPE = "type";
        public const string UNLIM_BOOSTER = "unlim_booster";
        public const string ID = "id";
        public const string LEVEL = "level";
        public const string USER_LEVEL = "user_level";
        public const string ATTEMPS = "attempts";
        public const string ATTEMPT = "attempt";
        public const string CLOSENESS_RATE = "closenessRate";
        public const string MOVES_USED = "movesUsed";
        public const string HELP = "help";
        public const string STARS = "starsNumber";
        /// <summary>
        /// SCORES ("Score") and SCORE ("scoreNumber") are separate keys despite their similar
        /// names.
        /// </summary>
        public const string SCORES = "Score";
        public const string SCORE = "scoreNumber";
        public const string AMOUNT = "amount";
        public const string QUANTITY = "quantity";
        public const string GOLD_SPEND = "goldSpend";
        public const string DURATION = "duration";
        public const string LOCATION = "locationName";
        public const string ERROR = "error";
        public const string CANCEL = "cancel";
        public const string REWARD = "reward";
        public const string SEQUENCE_NUMBER = "sequenceNumber";
        public const string CDN_REVISION = "cdnRevision";
        public const string AB_TEST = "ABTest";
        public const string AB_GROUP = "Group";
        public const string AB_LEVEL_TYPE = "LevelType";
        public const string FRIENDS_COUNT = "FriendsCount";
        public const string POINT_ID = "PointId";
        public const string NUMBER_COLLECTED_LIVES = "numberCollectedLives";
        public const string POWERUPS_USED = "powerUpUsed";
        public const string REFILL_BUTTON = "button";
        public const string CROWN_LEVEL = "crown_level";
        public const string CROWN_AVAILABLE = "crown_available";
        public const string CARD_ID = "card_id";
        /// <summary>
        /// PRELOSE_SEQUENCE sends sequence_number, which is a different string from
        /// SEQUENCE_NUMBER's sequenceNumber.
        /// </summary>
        public const string PRELOSE_SEQUENCE = "sequence_number";
        public const string LEVEL_ABILITY_SPEND = "levelAbilitySpend";
        public const string LEVEL_ABILITY_COLLECT_PARAM = "levelAbilityCollect";
        public const string PROMO_ID = "promo_id";
        public const string PLAYER = "Player";
        public const string PAYER = "Payer";
        public const string PURCHASE_ID = "purchaseId";
        public const string PURCHASE_AMOUNT = "purchaseAmount";
        public const string PURCHASE_PRICE = "purchasePrice ";
        public const string TIME = "Time";
        public const string TIME_LEFT = "TimeLeft";
        public const string RESULT = "Result";
        public const string DAILY_BONUS_NUMBER_OF_USES = "DailyBonusNumberOfUses";
        public const string DAILY_WHEEL_TYPE = "DailyWheelType";
        public const string DAILY_WHEEL_FREE_ATTEMPT = "DailyWheelFreeAttempt";
        public const string DAILY_WHEEL_PAID_ATTEMPT = "DailyWheelPaidAttempt";
        public const string DDA_COLOR_CONFIG = "ColorConfig";
        public const string GOLDEN_TICKET = "GoldenTicket";
        public const string SKIP_ANIMATION = "SkipAnimation";
        public const string GROUP_ID = "groupId";
        public const string LEAGUE_ID = "leagueId";
        public const string LEADERBOARD_PLACE = "leaderboardPlace";
        public const string EVENT_ID = "TBEvent_ID";
        public const string TICKETS = "Tickets";
        public const string MAP = "Map";
        public const string MAIN = "Main";
        public const string HILL_CLIMB = "HillClimb";
        public const string NONE = "None";
        public const string ICON_NAME = "IconName";
        public const string TRY = "Try";
        
        /// <summary>
        /// These keys line up with the provider and placement arguments of AdsStarted and with the
        /// tutorial and promo calls.
        /// </summary>
        public const string AD_NETWORK = "AdNetwork";
        public const string AD_PLACEMENT = "AdPlacement";
        public const string TUTORIAL_STATE = "TutorialState";
        public const string PROMO_NAME = "PromoName";
    }

    /// <summary>
    /// Each tracking call takes plain values or game enums (Locations, LevelEndResult,
    /// GeneralItemId, AdsProviderId, AdsPlacementId) and returns void, so callers get back no
    /// result or failure signal.
    /// </summary>
    public interface IAnalyticManager
    {
        void Init();
        /// <summary>
        /// The price comes twice: as a decimal amount with its ISO currency code, and as a separate
        /// double in dollars. eventArgs defaults to null, so callers without a Unity IAP purchase
        /// event can leave it out.
        /// </summary>
        void RealPayment(string paymentId, decimal purchasePrice, double absolutePriceInDollar, string purchaseName,
            string currencyISOCode, Locations location, PurchaseEventArgs eventArgs = null);
        void LevelReached();
        /// <summary>
        /// LevelCompleted takes the level number, while LevelReached and LevelUp take no arguments.
        /// </summary>
        void LevelCompleted(int level);
        void LoadingStage(string sceneName);
        /// <summary>
        /// RewardItem here resolves to DorbeRo.VO.RewardItem through the alias at the top of the
        /// namespace.
        /// </summary>
        void RewardCollect(List<RewardItem> reward, Locations location);
        void LevelUp();
        void EventAvailable(string name);
        /// <summary>
        /// Amount and price are ints here, unlike RealPayment's decimal and double.
        /// </summary>
        void InAppPurchase(string purchaseId, int purchaseAmount, int purchasePrice);
        void StarChestReady();
        void FacebookLoginStart(string windowName);
        /// <summary>
        /// A user cancel is passed as wasCanceled, separate from errorId; the constants keep
        /// separate error and cancel keys to match.
        /// </summary>
        void FacebookLoginFail(string errorId, bool wasCanceled, string windowName);
        void FacebookLoginComplete(string windowName);
        /// <summary>
        /// timeLeft is a plain int; its unit is not fixed by this contract.
        /// </summary>
        void IconTap(string iconName, int timeLeft);
        void LocationOpen(string locationName);
        void FacebookAutoConnect();
        void InformationPointTap(string id, string location);
        void InformationPointOpen(string id, string location);
        /// <summary>
        /// LevelAttempt takes no level or count, so any attempt number is not supplied by the
        /// caller.
        /// </summary>
        void LevelAttempt();
        void LevelEnd(LevelEndResult result);
        void OutOfMovesPopUpOpen();
        /// <summary>
        /// typeItem accepts any GeneralItemId, non-booster items included.
        /// </summary>
        void BoosterSpend(GeneralItemId typeItem, int amount);
        void AdsAvailable(AdsProviderId provider);
        /// <summary>
        /// AdsAvailable takes only the provider, while AdsStarted adds the placement.
        /// </summary>
        void AdsStarted(AdsProviderId provider, AdsPlacementId placementId);
        void TutorialStarted(int tutorialIndex);
        /// <summary>
        /// The HC calls repeat the level start, end and out-of-moves calls for hill-climb levels.
        /// </summary>
        void HCLevelStart();
        void HCLevelEnd(LevelEndResult result);
        void HCOutOfMovesWindowOpen();

        // Clan System
        void ClanSystemLifeAsk(int teamId, int members);
        void ClanSystemLifeSend(int teamId, int members);
        void ClanSystemLifeUse();
        void ClanSystemLifeAskAvailable(int teamId);
        /// <summary>
        /// Takes gold and necessaryLevel in addition to the team's id, size, name and type.
        /// </summary>
        void ClanSystemCreateTeam(
            int teamId,
            int gold,
            int members,
            int necessaryLevel,
            string teamName,
            string teamType);
        void ClanSystemJoinTeam(int teamId, int teamStars, int members);
        void ClanSystemRequestToJoin(int teamId, int teamStars, string teamType, int members);

        /// <summary>
        /// acception is passed as an int, not a bool.
        /// </summary>
        void ClanSystemPrivatJoin(
            int teamId,
            int teamStars,
            string teamType, 
            int members,
            int acception);

        /// <summary>
        /// teamType is a string while excludeType is an int.
        /// </summary>
        void ClanSystemLeaveTeam(
            int teamId,
            int teamStars,
            string teamType,
            int excludeType,
            int members);
        
        /// <summary>
        /// Takes only the gold amount, with no team id.
        /// </summary>
        void ClanSystemRewardCollect(int goldAmount);
        void ClanSystemWindowOpen(string windowTitle);
        /// <summary>
        /// PromoAvailable sits after the clan block and pairs with the PROMO_AVAILABLE and
        /// PROMO_NAME strings.
        /// </summary>
        void PromoAvailable(string promoName);
    }
}
