/*
 * Identifies each window by a fixed integer, from UNDEFINED at zero up to WHEEL_OF_FORTUNE at 45,
 * with no gaps.
 */
namespace Base.Managers
{
    public enum WindowId
    {
        /// <summary>
        /// Zero, so an unassigned WindowId field reads as UNDEFINED and not as a real window.
        /// </summary>
        UNDEFINED = 0,
        LEVEL_START = 1,
        SETTINGS = 2,
        LANGUAGES = 3,
        MAP_CHEATS = 4,
        LEVEL_QUIT = 5,
        LEVEL_RETRY = 6,
        LEVEL_COMPLETE = 7,
        FIELD_CHEATS = 8,
        NO_MORE_MOVES = 9,
        STAR_CHEST = 10,
        TREASURE_CHEST = 11,
        CROWN_RUSH = 12,
        REWARDS = 13,
        WELCOME_MESSAGE = 14,
        BUY_BOOSTER = 15,
        BANK = 16,
        LOADING = 17,
        LEVEL_GOAL = 18,
        CHANGE_EPISODE = 19,
        EPISODE_COMPLETED = 20,
        INFO_POINT_LEFT = 21,
        INFO_POINT_RIGHT = 22,
        CONFIRMATION = 23,
        ACHIEVE_REWARD = 24,
        POSTCARD_STORAGE = 25,
        POSTCARD_DETAILS = 26,
        NEW_POSTCARD = 27,
        MORE_LIVES = 28,
        HILL_CLIMB_RULES = 29,
        LEVEL_SETTINGS = 30,
        HILL_CLIMB_LEVEL_START = 31,
        MORE_HILL_CLIMB_LIVES = 32,
        HILL_CLIMB_LEVEL_COMPLETE = 33,
        HILL_CLIMB_LEVEL_QUIT = 34,
        DAILY_BONUS = 35,
        STARTER_PACK = 36,
        PROMO_PACK = 37,
        GAME_LOGO = 38,
        QUIT = 39,
        CLANS = 40,
        SYSTEM_REWARD = 41,
        TOPSCORES_WELCOME = 42,
        TOPSCORES_LEADERBOARD = 43,
        TOPSCORES_RULES = 44,
        /// <summary>
        /// New identifiers go after 45. Changing an existing number would map any stored or
        /// serialized integer to a different window.
        /// </summary>
        WHEEL_OF_FORTUNE = 45
    }
}
