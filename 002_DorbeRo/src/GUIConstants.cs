/// <summary>
/// Holds sprite and asset name strings for the GUI, plus a few helpers that pick one of those names
/// from a number. CHIPS_IMAGE maps a chip amount onto ten numbered chip set images through a ladder
/// of thresholds. GENERAL_AVATAR, TOP_ICON and SMILE_ICON map an integer to a fixed name and fall
/// back to an empty string.
/// </summary>
public class GUIConstants
{
#region New GUI-Constans
    public const string CHIPS_BACK_GRAY = "chips_back_gray";
    public const string CHIPS_BACK_RED = "chips_back_red";
    public const string CHIPS_BACK_GREEN = "chips_back_green";
    public const string CHIPS_BACK_YELLOW = "chips_back_yellow";

    public const string INDICATOR_GRAY = "indicator_gray";
    public const string INDICATOR_GREEN = "indicator_green";
    public const string INDICATOR_RED = "indicator_red";

    /// <summary>
    /// These format strings take a chip number, and {0:00} pads it to two digits. For example, 3
    /// becomes chip_set_big_icon_03 and 10 becomes chip_set_big_icon_10.
    /// </summary>
    public const string CHIPS_SET_BIG_FORMAT = "chip_set_big_icon_{0:00}";
    public const string CHIPS_SET_SMALL_FORMAT = "chip_set_small_icon_{0:00}";

    public const string SITNGO_NO_PRIZE_BACK = "sitngo_no_prize";
    public const string SITNGO_PRIZE_BACK = "sitngo_prize";

    public const string POKER_CITY_TABLE_TEXT = "poker_table_text";
    public const string SITNGO_TABLE_TEXT = "sitngo_table_text";

    public const string ICON_ALL_MONEY = "icon_all_money";
    public const string ICON_POKER_MONEY = "icon_poker_money";

    public const string BUYING_ALL_MONEY = "buying_all_money";
    public const string BUYING_POKER_MONEY = "buying_poker_money";

    public const string VALUE_SCREEN_BACK_BLUE = "value_screen_back_blue";
    public const string VALUE_SCREEN_BACK_RED = "value_screen_back_red";

    public const string HUD_RED_BACK = "hud_red_back";
    public const string HUD_YELLOW_BACK = "hud_yellow_back";
    public const string HUD_GREEN_BACK = "hud_green_back";

    public const string HUD_POPULATION = "hud_population";
    public const string HUD_ENTERTAINMENT = "hud_entertainment";
    public const string HUD_INFRASTRUCTURE = "hud_infrastructure";
    public const string HUD_ICON_PRICE = "hud_icon_price";

    /// <summary>
    /// The HUD_TIP values are the same strings as the HUD_ICON values below, so both sets of names
    /// resolve to the same sprites.
    /// </summary>
    public const string HUD_TIP_RESIDENTAL = "hud_icon_buildings";
    public const string HUD_TIP_ENTERTAINMENT = "hud_icon_entertainment";
    public const string HUD_TIP_INFRASTRUCTURE = "hud_icon_infrastructure";

    public const string RED_SUFFIX = "_red";
    public const string YELLOW_SUFFIX = "_yellow";
    public const string GREEN_SUFFIX = "_green";

    public const string CHOOSE_GAME_CARD_BACK = "choose_game_card_back";
    public const string CHOOSE_GAME_SITNGO = "choose_game_sit_n_go";

    public const string TUTORIAL_GAME_CARD_BACK = "tutorial_game_card_back";
    public const string REGION_ICON_ANY = "region_icon_ANY";

    public const string HUD_ICON_BUILDINGS = "hud_icon_buildings";
    public const string HUD_ICON_ENTERTAINMENT = "hud_icon_entertainment";
    public const string HUD_ICON_INFRASTRUCTURE = "hud_icon_infrastructure";
    public const string MONEY_PER_HOUR = "money_per_hour";

    public const string AVATAR_FB = "avatar_fb";
    public const string AVATARS_ICO_012 = "avatars_ico_012";
    public const string AVATARS_ICO_040 = "avatars_ico_040";

    public const string QUEST_BACK_COMPLETED = "quest_back_completed";

    /// <summary>
    /// The thresholds alternate between 1 and 3 times a power of ten and are checked from the
    /// largest down, so the first match wins. Examples: 299 or any negative amount gives chip 1,
    /// 300 gives 2, 2999 gives 3, 3000 gives 4, 999999 gives 8, and anything from 3000000 up gives
    /// 10.
    /// </summary>
    public static string CHIPS_IMAGE(long chipsValue, bool isSmall)
    {
        string chipsImageFormat = isSmall ? CHIPS_SET_SMALL_FORMAT : CHIPS_SET_BIG_FORMAT;
        // The default for amounts below 300, including zero and negative amounts.
        int chipNumber = 1;
        // This literal is an int while the others are long. The comparison still widens it to
        // long, so the result is the same.
        if (chipsValue >= 3000000)
        {
            chipNumber = 10;
        }
        else if (chipsValue >= 1000000L)
        {
            chipNumber = 9;
        }
        else if (chipsValue >= 300000L)
        {
            chipNumber = 8;
        }
        else if (chipsValue >= 100000L)
        {
            chipNumber = 7;
        }
        else if (chipsValue >= 30000L)
        {
            chipNumber = 6;
        }
        else if (chipsValue >= 10000L)
        {
            chipNumber = 5;
        }
        else if (chipsValue >= 3000L)
        {
            chipNumber = 4;
        }
        else if (chipsValue >= 1000L)
        {
            chipNumber = 3;
        }
        else if (chipsValue >= 300L)
        {
            chipNumber = 2;
        }
        // chipNumber always lies between 1 and 10, so the formatted name always ends in two
        // digits.
        return string.Format(chipsImageFormat, chipNumber);
    }

    public static string GENERAL_AVATAR(int playerId)
    {
        // Picks one of four names by playerId modulo 4. In C#, the remainder keeps the sign of the
        // dividend, so 6 gives case 2 while -6 gives -2 and falls to the empty-string default.
        switch (playerId%4)
        {
            case 0: return "general_avatar_buba";
            case 1: return "general_avatar_chirva";
            case 2: return "general_avatar_pika";
            case 3: return "general_avatar_trefa";
            // Reached only for negative ids, because a non-negative id always leaves a remainder
            // from 0 to 3.
            default: 
                return string.Empty;
        }
    }

#endregion

#region Admin
	public const string TOP_ICON_GOLD = "top_icon_gold";
    public const string TOP_ICON_SILVER = "top_icon_silver";
    /// <summary>
    /// The bronze constant's value uses the word copper, so lookups must use the value as written.
    /// </summary>
    public const string TOP_ICON_BRONZE = "top_icon_copper";

    public const string ICON_GOLD = "icon_gold";
    public const string ICON_PEOPLE = "icon_people";

    /// <summary>
    /// Positions are zero-based: 0, 1 and 2 give the gold, silver and bronze icons. Any other
    /// position, including a negative one, gives an empty string.
    /// </summary>
    public static string TOP_ICON(int position)
    {
        switch(position)
        {
            case 0: return TOP_ICON_GOLD;
            case 1: return TOP_ICON_SILVER;
            case 2: return TOP_ICON_BRONZE;
            default: 
                return string.Empty;
        }
    }

    public const string POPULATION_STAT_ICON = "population_active_icon";
    public const string POPULATION_MAX_STAT_ICON = "population_max_icon";
    public const string CHIP_TOTAL_STAT_ICON = "chip_total_icon";
    public const string GAME_WIN_TOTAL_STAT_ICON = "game_win_total_icon";
    public const string BEST_CARD_COMBINATION_STAT_ICON = "card_combination_best_icon";
    public const string GAME_WIN_PERCENT_STAT_ICON = "game_win_percent_icon";
    public const string GAME_TOTAL_STAT_ICON = "game_total_icon";
    public const string CHIP_WIN_MAX_STAT_ICON = "chip_win_max_icon";
    public const string CHIP_WIN_AVG_STAT_ICON = "chip_win_avg_icon";
    public const string CHIP_MAX_STAT_ICON = "chip_max_icon";
    public const string TABLE_FAVORITE_STAT_ICON = "table_favorite_icon";
    public const string TOURNAMENT_WIN_STAT_ICON = "tournament_win_icon";
    public const string TOURNAMENT_PLAY_STAT_ICON = "tournament_icon";
    /// <summary>
    /// The value spells achivement differently from the constant name, so it must match the asset
    /// name exactly as written.
    /// </summary>
    public const string ACHIEVEMENT_LEVEL_MAX_STAT_ICON = "achivement_level_max_icon";
    public const string COLLECTION_TOTAL_STAT_ICON = "collection_total_icon";
    public const string COMPETITION_FIRST_STAT_ICON = "competition_first_icon";
    public const string COMPETITION_SECOND_STAT_ICON = "competition_second_icon";
    public const string COMPETITION_THIRD_STAT_ICON = "competition_third_icon";
    public const string COMPETITION_PRIZE_STAT_ICON = "competition_prize_icon";
    public const string COMPETITION_CHECKPOINT_STAT_ICON = "competition_checkpoint_icon";

    #region Buildings

    public const string ITEM_SIGNBOARD = "item_signboard";
    public const string WEATHERVANE_01 = "weathervane01";
    public const string WEATHERVANE_02 = "weathervane02";
    public const string LAYER_01 = "layer01";
    public const string LAYER_02 = "layer02";
    public const string LAYER_03 = "layer03";
    public const string FAR = "far";

    #endregion

    #region Mail

    public const string MAIL_CLAN_EXIT_ICON = "mail_clan_exit_icon";
    public const string MAIL_CLAN_STATUS_RAISING_ICON = "mail_clan_status_raising_icon";
    public const string MAIL_CLAN_STATUS_DECREASE_ICON = "mail_clan_status_decrease_icon";
    public const string MAIL_CLAN_KICKED_ICON = "mail_clan_kicked_icon";
    public const string MAIL_CLAN_NEW_LEADER_ICON = "mail_clan_new_leader_icon";
    public const string MAIL_CLAN_INVITATION_ICON = "mail_clan_invitation_icon";
    public const string MAIL_CLAN_REQUEST_APPROVE_ICON = "mail_clan_request_approve_icon";
    public const string MAIL_CLAN_REQUEST_REJECT_ICON = "mail_clan_request_reject_icon";
    public const string MAIL_COMPETITION_CHECKPOINT_ICON = "mail_competition_checkpoint_icon";
    public const string MAIL_COMPETITION_PRIZEWINNER_ICON = "mail_competition_prizewinner_icon";

    #endregion

    public const string ICON_BOMB_FRAME = "icon_bomb_frame";
    public const string ICON_COINS_FRAME = "icon_coins_frame";
    public const string ICON_COMPAS_FRAME = "icon_compas_frame";
    public const string ICON_LIVES_FRAME = "icon_lives_frame";
    public const string ICON_LINE_FRAME = "icon_line_frame";

    public const string SHOP_BOMB = "shop_bomb";
    public const string SHOP_BOX = "shop_box";
    public const string SHOP_COINS = "shop_coins";
    public const string SHOP_COMPASS = "shop_compass";
    public const string SHOP_HUMMER = "shop_hummer";
    public const string SHOP_LIVE = "shop_live";
    public const string SHOP_MAGNET = "shop_magnet";
    public const string SHOP_ROCKET = "shop_rocket";
    public const string SHOP_ROLLING = "shop_rolling";

    public const string ICON_COIN = "icon_coin";
    public const string ICON_TICKET = "icon_ticket";
    public const string POSTCARD_CHEST = "postcard_chest";
    
    public const string COMP_BACK_ACTIVE = "comp_back_active";
    public const string COMP_BACK_ENDED = "comp_back_ended";
    public const string COMP_BACK_EXPECTED = "comp_back_expected";
    public const string TYPE_CLAN_BACK = "type_clan_back";
    /// <summary>
    /// The value spells singl without a trailing e, and lookups depend on that exact spelling.
    /// </summary>
    public const string TYPE_SINGL_BACK = "type_singl_back";
    public const string TIMER_BACK_ACTIVE = "timer_back_active";
    public const string TIMER_BACK_EXPECTED = "timer_back_expected";
    public const string TIMER_BACK_ENDED = "timer_back_ended";
#endregion

    #region Smiles

    public const string SMILE_ANGRY = "emoji_small_angry";
    public const string SMILE_COOL = "emoji_small_cool";
    public const string SMILE_CRYING = "emoji_small_crying";
    public const string SMILE_SHOCKED = "emoji_small_shocked";
    public const string SMILE_SLEEP = "emoji_small_sleep";
    public const string SMILE_LAUGHING = "emoji_small_laughing";
    public const string SMILE_SUSPICIOUS = "emoji_small_suspicious";
    public const string SMILE_UNHAPPY = "emoji_small_unhappy";
    public const string SMILE_SMILE = "emoji_small_smile";
    public const string SMILE_AGGRESSIVE = "emoji_small_aggressive";
    public const string SMILE_CURSE = "emoji_small_curse";
    public const string SMILE_MONEY = "emoji_small_money";

    /// <summary>
    /// Ids 0 to 11 map, in declaration order, to the twelve small emoji constants above. Any other
    /// id, including a negative one, returns an empty string.
    /// </summary>
    public static string SMILE_ICON(int id)
    {
        switch (id)
        {
            case 0: return SMILE_ANGRY;
            case 1: return SMILE_COOL;
            case 2: return SMILE_CRYING;
            case 3: return SMILE_SHOCKED;
            case 4: return SMILE_SLEEP;
            case 5: return SMILE_LAUGHING;
            case 6: return SMILE_SUSPICIOUS;
            case 7: return SMILE_UNHAPPY;
            case 8: return SMILE_SMILE;
            case 9: return SMILE_AGGRESSIVE;
            case 10: return SMILE_CURSE;
            case 11: return SMILE_MONEY;
            // Callers receive an empty name here rather than an exception, so an out-of-range id
            // needs to be checked by whoever uses the result.
            default:
                return string.Empty;
        }
    }

    #endregion

    #region Notification

    public const string QUEST_DONE_NOTIFICATION = "quest_noty_icon";

    #endregion

}
