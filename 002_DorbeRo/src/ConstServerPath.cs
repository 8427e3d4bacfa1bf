using Facebook.Unity;
using UnityEngine;
/// <summary>
/// Предоставляет пути к HTML-сервера для получения данных
/// </summary>
public class ConstServerPath
{
    // Set by the player to its local server stand-in; when set, every host below points there.
    private static readonly string _hostOverride = System.Environment.GetEnvironmentVariable("DORBERO_SERVER_HOST");
    public const string PlatformName = "Android";
    private static string _severCacheVersion;
    private static string _appVersion;

#if DEBUG || UNITY_EDITOR || DEBUG_API
    static string _abServerHost = (_hostOverride ?? "http://203.0.113.1/") + "dm/";
    static string _nameGame = "travelingblast/";
    static string _serverVersion = "v1/";
#else

    static string _abServerHost = (_hostOverride ?? "http://ab-server.example/") + "dm/";
    static string _nameGame = "travelingblast/";
    static string _serverVersion = "v1/";
#endif
    #region newMap
    private static readonly string _nameGameNewMap = "travelingblast";
    static string _serverHost = _hostOverride ?? "https://game-server.example/";

    public static readonly string SERVER_ROOT_NEWMAP = $"{_serverHost}{_nameGameNewMap}";

    public static readonly string ASSET_BUNDLE_PATH_NEWMAP = $"{SERVER_ROOT_NEWMAP}/assets/AssetBundles/{GameManager.Instance.settings.AssetBundleVersion}/{PlatformName}/";
    public static readonly string POSTCARDS_PATH = $"{SERVER_ROOT_NEWMAP}/assets/Postcards/{GameManager.Instance.settings.PostcardVersion}/";

    public static readonly string AB_TEST_PATH = $"{SERVER_ROOT_NEWMAP}/assets/abtests/";
    public static readonly string ASSET_BUNDLE_PATH = $"{SERVER_ROOT_NEWMAP}/bundles_android/";
    public static readonly string ASSET_BUNDLE_MANIFEST_PATH = $"{SERVER_ROOT_NEWMAP}/bundles_android/";
    public static readonly string ASSET_BUNDLE_MANIFEST = $"AssetBundlesManifest.json";
    public static readonly string PICTURES_MANIFEST = $"Pictures.json";
    #endregion
    public static readonly string manifest = $"{SERVER_ROOT_NEWMAP}/assets/{Application.version}/manifest.json";

    private static string Version
    {
        get
        {
            if (string.IsNullOrEmpty(_appVersion))
            {
                string[] arrayVersion = Application.version.Split('.');

                // for inviting friend "travelling with friends" is disconnected to PlayerProgress
                // it's first version(1.2.0) disconnect from main progress and sincronization is stopped
                
                // set version for first level update
                // level 0 data get set to new level 1
                if (Application.identifier.Contains("friendly") && arrayVersion.Length >=3) {

                    string[] shortVersion = new string[3];
                    for (int i = 0; i < 3; i++) {
                        shortVersion[i] = arrayVersion[i];
                    }
                    arrayVersion = shortVersion;
                }

                _appVersion = arrayVersion[0];
                for (int i = 1; i < arrayVersion.Length - 1; i++)
                {
                    _appVersion = $"{_appVersion}.{arrayVersion[i]}";
                }
                _appVersion += ".0";
            }
            return _appVersion;
        }
    }

    public static string ServerCacheVersion
    {
        get
        {
            if (string.IsNullOrEmpty(_severCacheVersion))
            {
                _severCacheVersion = $"?jj={Facebook.Unity.Utilities.TotalSeconds(System.DateTime.Now)}";
            }
            return _severCacheVersion;
        }
    }

    public ConstServerPath()
    {
    }

    static readonly string HOST_SERVER = $"{_serverHost}{_nameGame}{_serverVersion}";
    static readonly string AB_HOST_SERVER = $"{_abServerHost}{_serverVersion}";

    // register
    public static readonly string REGISTER_DEVICE_1 = $"{HOST_SERVER}user/create";
    public static readonly string REGISTER_DEVICE_2 = $"{_hostOverride ?? "http://203.0.113.2/"}travelingblast/v1.0.1/user/create";
    // connect social accounts to current active user
    public static readonly string CONNECT_SOCIAL = $"{HOST_SERVER}user/social/add";
    public static readonly string CONFLICT_DECISION = $"{HOST_SERVER}user/conflict/solve";
    //pay
    public static readonly string REAL_PURCHASE = $"{HOST_SERVER}purchase/realbuy";
    public static readonly string GET_ALL_PROGRESS = $"{HOST_SERVER}progress/all/get";
    public static readonly string SEND_ALL_PROGRESS = $"{HOST_SERVER}progress/all/replace";
    public static readonly string SEND_OFFLINE_DATA = $"{HOST_SERVER}progress/all/merge";
    public static readonly string COMPLETE_LEVEL = $"{HOST_SERVER}progress/levels/put";
    //star chest
    public static readonly string OPEN_STAR_CHEST = $"{HOST_SERVER}user/chest/open";
    //pictures
    public static readonly string PICTURES_RECIVED = $"{HOST_SERVER}gallery/images/add";
    public static readonly string PICTURE_CHANGED = $"{HOST_SERVER}gallery/image/update";
    public static readonly string PICTURE_PUBLISHED = $"{HOST_SERVER}gallery/image/publish";
    //lifes
    public static readonly string LIFES_CHANGED = $"{HOST_SERVER}user/life";
    public static readonly string RECIVED_UNLIMITED_LIFES = $"{HOST_SERVER}user/life/inf";
    //wheel
    public static readonly string MAKE_SPIN = $"{HOST_SERVER}roulette/send";
    public static readonly string GET_FREE_SPIN = $"{HOST_SERVER}roulette/freespin/get";
    //inventory
    public static readonly string BALANCE_CHANGE = $"{HOST_SERVER}user/inventory/add";
    //daily rewards
    public static readonly string DAILY_REWARD = $"{HOST_SERVER}reward/dailybonus";
    public static readonly string GET_TIME_DAILY_REWARD = $"{HOST_SERVER}reward/dailybonus/get";
    //events 
    public static readonly string SET_CROWNRUSH = $"{HOST_SERVER}reward/crownrush/week/set";
    public static readonly string GET_CROWNRUSH = $"{HOST_SERVER}reward/crownrush/get";
    public static readonly string CROWNRUSH_LEVEL = $"{HOST_SERVER}reward/crownrush/userlevel/set";
    
    public static readonly string AB_GAME_CHECK_ME = $"{HOST_SERVER}dm/group";
    public static readonly string AB_EDITOR_SET = $"{AB_HOST_SERVER}rule/insert";
    public static readonly string AB_EDITOR_GET = $"{AB_HOST_SERVER}rule/get/all";
    public static readonly string AB_EDITOR_UPDATE = $"{AB_HOST_SERVER}rule/update";
    public static readonly string SET_TR_CHEST = $"{HOST_SERVER}reward/treasurechest/week/set";
    public static readonly string GET_TR_CHEST = $"{HOST_SERVER}reward/treasurechest/get";
    public static readonly string TR_CHEST_LEVEL = $"{HOST_SERVER}reward/treasurechest/userlevel/set";
    //scores
    public static readonly string GET_FRIENDS_SCORES = $"{HOST_SERVER}progress/fb/scores";
    //profile
    public static readonly string GET_UID_PROFILE = $"{HOST_SERVER}profile/help/uid";
    public static readonly string GET_MY_PROFILE = $"{HOST_SERVER}profile/me";
    public static readonly string GET_OTHER_USER_PROFILE = $"{HOST_SERVER}profile/u/44";
    //Top scores
    //status
    public static readonly string TOP_SCORES_GET_PROGRESS = $"{HOST_SERVER}tsevent/active/get";
    //insert
    public static readonly string TOP_SCORES_INSERT_PROGRESS = $"{HOST_SERVER}tsevent/tickets/put";
    //leagues
    public static readonly string TOP_SCORES_GET_LEAGUES = $"{HOST_SERVER}tsevent/league/get";
    public static readonly string TOP_SCORES_GET_REWARDS = $"{HOST_SERVER}tsevent/rewards/status/get";
    public static readonly string TOP_SCORES_SET_REWARDS = $"{HOST_SERVER}tsevent/rewards/status/set";

    public static readonly string TOP_SCORES_SET_NICKNAME = $"{HOST_SERVER}user/name/set";

    public static readonly string TOP_SCORES_GET_TUTORIAL_PROGRESS = $"{HOST_SERVER}tutorial/get";
    public static readonly string TOP_SCORES_SET_TUTORIAL_PROGRESS = $"{HOST_SERVER}tutorial/put";

    //editor 
    public static readonly string HILL_CLIMB_SERVER_SET = $"{HOST_SERVER}editor/hcevent/set";
    public static readonly string HILL_CLIMB_SERVER_GET = $"{HOST_SERVER}editor/hcevent/get";
    public static readonly string HILL_CLIMB_SERVER_GETALL = $"{HOST_SERVER}editor/hcevent/get/all";
    //game
    public static readonly string HILL_CLIMB_GET_ACTIVITY = $"{HOST_SERVER}hcevent/active/get";
    public static readonly string HILL_CLIMB_SET_PROGRESS = $"{HOST_SERVER}hcevent/set";

    public static readonly string CLAN_SYSTEM_GET_CLANS_LIST = $"{HOST_SERVER}cns/clan/get";
}
