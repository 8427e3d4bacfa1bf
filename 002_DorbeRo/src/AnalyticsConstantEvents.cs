/// <summary>
/// Holds the fixed vocabulary for analytics reporting as compile-time string constants and nested
/// enums. The constants before the Keys comment name events, such as level start and end,
/// purchases, Facebook actions and team actions. The later ones name parameter keys and location
/// labels. The four enums list end results and screen locations, and each member's number depends
/// on its position. Nothing here holds state or runs code, so there is no call order to follow.
/// Because `const` strings are copied into every referencing assembly at build time, changing a
/// value only takes effect where callers are rebuilt.
/// </summary>
public class AnalyticsConstantEvents
{    
    /// <summary>
    /// The members take implicit values by position: Fail is 0, Complete 1, Quit 2 and AppClose 3.
    /// Inserting a member before the end renumbers every later one, which changes any integer form
    /// of a result.
    /// </summary>
    public enum LevelEndResult
    {
        Fail,
        Complete,
        Quit,
        AppClose
    }
    
    /// <summary>
    /// BuyBooster and NoMoreLives also appear in Locations but are separate members with different
    /// numbers. BuyBooster is 1 here and 18 there, and NoMoreLives is 3 here and 12 there. Convert
    /// between the enums by name, not by casting the integer.
    /// </summary>
    public enum BankTransactionLocations
    {
        Map,
        BuyBooster,
        NoMoreMoves,
        NoMoreLives,
        NoMoreLivesHillClimb
    }

    /// <summary>
    /// All five members are the golden ticket steps, numbered 0 through 4 in declaration order. The
    /// same golden ticket wording is used by the TOP_SCORES_WINDOW_OPEN value further down.
    /// </summary>
    public enum TopScoresLocations
    {
        GoldenTicketIntro,
        GoldenTicketName,
        GoldenTicket,
        GoldenTicketInfo,
        GoldenTicketFinish
    }
    
    /// <summary>
    /// None is the default value 0, so an uninitialised field of this type reads as None. The list
    /// has forty-one members, ending with Players at 40. Adding a member anywhere but the end
    /// shifts the number of every member after it.
    /// </summary>
    public enum Locations
    {
        None,
        DailyBonus,
        StarChest,
        SelectEpisode,
        PostcardChest,
        Tutorial,
        FacebookConnect,
        Bank,
        Shop,
        PreStart,
        Retry,
        LevelReward,
        NoMoreLives,
        CrownRush,
        TopScores,
        PostCardView,
        Settings,
        Welcome,
        BuyBooster,
        BaseCoins,
        PreLoose,
        QuickTip,
        TreasureChest,
        SendAskLives,
        ForceUpdate,
        ForceUpdateReward,
        NoMoreHillClimbLives,
        HillClimb,
        HillClimbIntro,
        HillClimbStart,
        
        //Clan Screens
        Community,
        YourTeam,
        TeamInfo,
        CreateTeam,
        EditTeam,
        MoreLives,
        Friends,
        Leaders,
        TeamMain,
        TeamLeaders,
        Players
    }
    
    
    
    /// <summary>
    /// The text on the right, not the identifier, is what callers receive. Several values differ
    /// from their identifiers in wording, spelling or spacing, and consumers keyed on the text see
    /// only the value.
    /// </summary>
    public const string LOADING_STAGE = "LoadingStage";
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
    public const string TUTORIAL_STATE = "TutorialState";
    /// <summary>
    /// This value contains a space, like LOADING_STAGE_X. Any consumer that splits or normalises
    /// names on whitespace would treat it differently from the camel-cased names around it.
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
    
    /// <summary>
    /// The identifier says top scores, but the value uses the golden ticket wording, matching the
    /// TopScoresLocations members.
    /// </summary>
    public const string TOP_SCORES_WINDOW_OPEN = "GoldenTicketWindowOpen";

    public const string NOTIFICATION_GET = "NotificationGet";
    public const string NOTIFICATION_OPEN = "NotificationOpen";
    
    public const string ICON_TAP = "IconTap";
    
    public const string HC_LEVEL_START = "HCLevelStart";
    public const string HC_LEVEL_FAIL = "HCLevelFail";
    public const string HC_LEVEL_COMPLETE = "HCLevelComplete";
    public const string HC_LEVEL_DEPARTURES = "HCLevelDepartures";
    public const string HC_LEVEL_END = "HCLevelEnd";
    public const string HC_OUT_OF_MOVES_WINDOW_OPEN = "HCOutOfMovesWindowOpen";
    
    public const string CS_LIFE_ASK = "LifeAsk";
    public const string CS_LIFE_SEND = "LifeSend";
    public const string CS_LIFE_USE = "LifeUse";
    public const string CS_LIFE_ASK_AVAILABLE = "LifeAskAvailable";
    public const string CS_CREATE_TEAM = "CreateTeam";
    public const string CS_JOIN_TEAM = "JoinTeam";
    public const string CS_REQUEST_TO_JOIN = "RequestToJoin";
    public const string CS_PRIVAT_JOIN = "PrivatJoin";
    public const string CS_LEAVE_TEAM = "LeaveTeam";
    public const string CS_TEAM_HELP = "TeamHelp";
    
    //Keys
    public const string NAME = "name";
    public const string GOLD = "gold";
    public const string VERSION = "version";
    public const string BUNDLE = "bundle";
    /// <summary>
    /// CS_TEAMTYPE below holds the same text "type", so a dictionary keyed by these strings cannot
    /// hold both at once. Setting one overwrites the other.
    /// </summary>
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
    public const string SCORES = "Score";
    public const string SCORE = "scoreNumber";
    public const string AMOUNT = "amount";
    public const string QUANTITY = "quantity";
    public const string GOLD_SPEND = "goldSpend";
    public const string DURATION = "duration";
    public const string LOCATION = "locationName";
    
    /// <summary>
    /// ERROR and CANCEL have exactly the same values as CS_FB_ERROR and CS_FB_CANCEL at the end of
    /// the class. Either pair can be used interchangeably wherever only the string matters.
    /// </summary>
    public const string ERROR = "error";
    public const string CANCEL = "cancel";

    public const string REWARD = "reward";

    /// <summary>
    /// PRELOSE_SEQUENCE holds "sequence_number", which is a distinct string from this
    /// "sequenceNumber". Keys that differ only in style are not equal under ordinal string
    /// comparison.
    /// </summary>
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
    /// This is the snake_case sibling of SEQUENCE_NUMBER. Swapping the two constants changes the
    /// key text a consumer receives.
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
    public const string DDA_COLOR_CONFIG = "ColorConfig";
    public const string GOLDEN_TICKET = "GoldenTicket";
    
    public const string SKIP_ANIMATION = "SkipAnimation";

    //*** Team related
    public const string GROUP_ID = "groupId";
    public const string LEAGUE_ID = "leagueId";
    public const string LEADERBOARD_PLACE = "leaderboardPlace";
    public const string EVENT_ID = "TBEvent_ID";
    public const string TICKETS = "Tickets";
    
    //LOCATION
    public const string MAP = "Map";
    public const string MAIN = "Main";
    /// <summary>
    /// HILL_CLIMB and NONE equal what Locations.HillClimb.ToString() and Locations.None.ToString()
    /// return, since an enum's ToString yields the member name. MAP likewise equals
    /// BankTransactionLocations.Map.ToString(). Renaming those enum members would break that match.
    /// </summary>
    public const string HILL_CLIMB = "HillClimb";
    public const string NONE = "None";
    
    public const string ICON_NAME = "IconName";
    public const string TRY = "Try";
    
    //*** Team events
    public const string CS_TEAM_ID = "TeamId";
    public const string CS_MEMBERS = "Members";
    public const string CS_TEAMNAME = "team_name";
    public const string CS_NECESSARYLEVEL = "NecessaryLevel";
    public const string CS_GOLDSPEND = "GoldSpend";
    public const string CS_TEAMSTARS = "Team_stars";
    /// <summary>
    /// This has the same value as TYPE above. Its position in the team events group is the only
    /// difference between the two.
    /// </summary>
    public const string CS_TEAMTYPE = "type";
    public const string CS_EXCLUDETYPE = "exclude";
    public const string CS_WINDOWNAME = "Name";
    public const string CS_ACCEPTION = "Acception";
    
    //facebook
    public const string CS_FB_ERROR = "error";
    public const string CS_FB_CANCEL = "cancel";
}
