/*
 * Builds every server URL the game uses from two hosts, a default game host and an A/B host. An
 * optional override is read once from the DORBERO_SERVER_HOST environment variable. Fields are
 * computed in declaration order when the type first initializes, so each URL stays fixed for the
 * rest of the process. Endpoints join the game host, the game folder, an API version segment (v1/
 * or v1.0.1/) and a route.
 */
using System;
using Facebook.Unity;
using UnityEngine;

namespace DorbeRo.Constants
{
    public class ServerConstants
    {
        /// <summary>
        /// Set by the player to its local server stand-in; when set, every host below points there.
        /// </summary>
        private static readonly string _hostOverride = Environment.GetEnvironmentVariable("DORBERO_SERVER_HOST");
        /// <summary>
        /// Without the override this is the default A/B host plus "dm/". Plain concatenation means
        /// the override must end with a slash: "X/" gives "X/dm/", while "X" would give "Xdm/".
        /// </summary>
        private static readonly string _abServerHost = (_hostOverride ?? "http://tb-prod.partner.example/") + "dm/";
        private static readonly string _serverVersion = "v1/";
        private static readonly string _serverVersion101 = "v1.0.1/";
        private static readonly string _nameGameNewMap = "travelingblast";
        private static readonly string _nameGame = "travelingblast2/";

        /// <summary>
        /// Empty until ServerCacheVersion is first read.
        /// </summary>
        private static string _severCacheVersion;
        public static string ServerCacheVersion
        {
            get
            {
                // Builds the value once, as "?jj=" followed by
                // Facebook.Unity.Utilities.TotalSeconds of the current local time; later reads
                // return the same string.
                if (string.IsNullOrEmpty(_severCacheVersion))
                {
                    _severCacheVersion = "?jj=" + Facebook.Unity.Utilities.TotalSeconds(DateTime.Now).ToString();
                }
                return _severCacheVersion;
            }
        }

        /// <summary>
        /// Must stay above every field that uses it. A static field read before its initializer
        /// runs is null, and concatenation treats null as empty, so SERVER_ROOT_NEWMAP would become
        /// just "travelingblast2/".
        /// </summary>
        private static string _serverHost = _hostOverride ?? "https://tb.game.example/";

        public static readonly string SERVER_ROOT_NEWMAP = _serverHost + _nameGame;
        /// <summary>
        /// A mutable static path starting with a slash; nothing here combines it with a host.
        /// </summary>
        public static string BONUSES_CONFIG = "/assets/Bonuses/UserBonusesConfig.json";

        public static readonly int POSTCARDS_VERSION = 5; //change it if you need to restore postcards from server
        /// <summary>
        /// With POSTCARDS_VERSION at 5, this ends in "assets/Postcards/5/".
        /// </summary>
        public static readonly string POSTCARDS_PATH = SERVER_ROOT_NEWMAP + "assets/Postcards/" + POSTCARDS_VERSION + "/";

        /// <summary>
        /// Also points at the override host when the override is set.
        /// </summary>
        public static readonly string PING_SERVER = _hostOverride ?? "https://google.com";
        
        /// <summary>
        /// Includes Application.version as read at type initialization, so the path differs per app
        /// version.
        /// </summary>
        public static readonly string manifest = SERVER_ROOT_NEWMAP + "assets/" + Application.version + "/manifest.json";
        

        /// <summary>
        /// With an override of "X/", HOST_SERVER is "X/travelingblast2/v1/" and HOST_SERVER_101 is
        /// "X/travelingblast2/v1.0.1/". USER_CREATE then becomes
        /// "X/travelingblast2/v1/user/create".
        /// </summary>
        public static readonly string HOST_SERVER = _serverHost + _nameGame + _serverVersion;
        public static readonly string HOST_SERVER_101 = _serverHost + _nameGame + _serverVersion101;

        private static readonly string AB_HOST_SERVER = _abServerHost + _serverVersion;

        public static readonly string USER_CREATE = HOST_SERVER + "user/create";
        /// <summary>
        /// Built inline, but equal to HOST_SERVER_101 + "user/create".
        /// </summary>
        public static readonly string USER_CREATE_V2 = _serverHost + _nameGame + _serverVersion101 + "user/create";
        public static readonly string CONNECT_SOCIAL = HOST_SERVER + "user/social/add";
        public static readonly string CONFLICT_DECISION = HOST_SERVER + "user/conflict/solve";

        /// <summary>
        /// Endpoints built on HOST_SERVER_101 use the v1.0.1 segment, so moving one to HOST_SERVER
        /// changes the version it calls.
        /// </summary>
        public static readonly string REAL_PURCHASE = HOST_SERVER_101 + "purchase/realbuy";

        public static readonly string GET_ALL_PROGRESS = HOST_SERVER + "progress/all/get";
        public static readonly string SEND_ALL_PROGRESS = HOST_SERVER + "progress/all/replace";
        public static readonly string SEND_OFFLINE_DATA = HOST_SERVER_101 + "progress/all/merge";
        public static readonly string COMPLETE_LEVEL = HOST_SERVER_101 + "progress/levels/put";
        public static readonly string OPEN_STAR_CHEST = HOST_SERVER_101 + "user/chest/open";


        public static readonly string PICTURES_RECIVED = HOST_SERVER + "gallery/images/add";
        public static readonly string PICTURE_CHANGED = HOST_SERVER + "gallery/image/update";
        public static readonly string PICTURE_PUBLISHED = HOST_SERVER + "gallery/image/publish";
        public static readonly string LIFES_CHANGED = HOST_SERVER + "user/life";
        public static readonly string RECIVED_UNLIMITED_LIFES = HOST_SERVER + "user/life/inf";

        public static readonly string MAKE_SPIN = HOST_SERVER + "roulette/send";
        public static readonly string GET_FREE_SPIN = HOST_SERVER + "roulette/freespin/get";

        public static readonly string BALANCE_CHANGE = HOST_SERVER_101 + "user/inventory/add";
        public static readonly string DAILY_REWARD = HOST_SERVER_101 + "reward/dailybonus";
        public static readonly string GET_TIME_DAILY_REWARD = HOST_SERVER + "reward/dailybonus/get";
        public static readonly string SET_CROWNRUSH = HOST_SERVER + "reward/crownrush/week/set";
        public static readonly string GET_CROWNRUSH = HOST_SERVER + "reward/crownrush/get";
        public static readonly string CROWNRUSH_LEVEL = HOST_SERVER + "reward/crownrush/userlevel/set";
        /// <summary>
        /// This one sits on the main game host under v1, not on the A/B host that the three editor
        /// endpoints below use.
        /// </summary>
        public static readonly string AB_GAME_CHECK_ME = HOST_SERVER + "dm/group";
        public static readonly string AB_EDITOR_SET = AB_HOST_SERVER + "rule/insert";
        public static readonly string AB_EDITOR_GET = AB_HOST_SERVER + "rule/get/all";
        public static readonly string AB_EDITOR_UPDATE = AB_HOST_SERVER + "rule/update";
        
        public static readonly string SET_TRESURE_CHEST_DAYS = HOST_SERVER + "reward/treasurechest/week/set";
        public static readonly string GET_TREASURE_CHEST = HOST_SERVER + "reward/treasurechest/get";
        public static readonly string TR_CHEST_LEVEL = HOST_SERVER + "reward/treasurechest/userlevel/set";

        public static readonly string GET_FRIENDS_SCORES = HOST_SERVER + "progress/fb/scores";
        public static readonly string GET_UID_PROFILE = HOST_SERVER + "profile/help/uid";
        public static readonly string GET_MY_PROFILE = HOST_SERVER + "profile/me";
        public static readonly string GET_OTHER_USER_PROFILE = HOST_SERVER + "profile/u/44";

        public static readonly string TOP_SCORES_GET_PROGRESS = HOST_SERVER + "tsevent/active/get";
        public static readonly string TOP_SCORES_INSERT_PROGRESS = HOST_SERVER + "tsevent/tickets/put";
        public static readonly string TOP_SCORES_GET_LEAGUES = HOST_SERVER + "tsevent/league/get";
        public static readonly string TOP_SCORES_GET_REWARDS = HOST_SERVER + "tsevent/rewards/status/get";
        public static readonly string TOP_SCORES_SET_REWARDS = HOST_SERVER + "tsevent/rewards/status/set";
        public static readonly string TOP_SCORES_SET_NICKNAME = HOST_SERVER + "user/name/set";

        public static readonly string TOP_SCORES_GET_TUTORIAL_PROGRESS = HOST_SERVER + "tutorial/get";
        public static readonly string TOP_SCORES_SET_TUTORIAL_PROGRESS = HOST_SERVER + "tutorial/put";

        public static readonly string HILL_CLIMB_SERVER_SET = HOST_SERVER + "editor/hcevent/set";
        public static readonly string HILL_CLIMB_SERVER_GET = HOST_SERVER + "editor/hcevent/get";
        public static readonly string HILL_CLIMB_GET_ACTIVITY = HOST_SERVER + "hcevent/active/get";
        public static readonly string HILL_CLIMB_SET_PROGRESS = HOST_SERVER + "hcevent/set";

        public static readonly string CLAN_SYSTEM_GET_CLANS_LIST = HOST_SERVER + "cns/clan/get";

        public static readonly string GET_PRESONAL_REWARD = HOST_SERVER + "editor/reward/get";
        public static readonly string ADD_PRESONAL_REWARD = HOST_SERVER + "editor/reward/add";
        public static readonly string DELTE_PRESONAL_REWARD = HOST_SERVER + "editor/reward/delete";
        public static readonly string CHECK_REWARD = HOST_SERVER + "reward/event/personal/get";
        public static readonly string CLAIM_REWARD = HOST_SERVER + "reward/event/personal/set";

    }
}
