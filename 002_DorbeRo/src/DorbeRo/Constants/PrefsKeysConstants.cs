/*
 * Key strings for stored preferences and flags, covering version markers, store update state,
 * language, crown-rush settings and a quit-in-game flag.
 */
namespace DorbeRo.Constants
{
  public class PrefsKeysConstants
  {
    /// <summary>
    /// Changing any value here means data saved under the old key is no longer found.
    /// </summary>
    public const string STORE_UPDATE_PREFS_KEY = "StoreUpdate";		
    public const string STORE_UPDATE_REWARD_PREFS_KEY = "StoreUpdateReward";        
        public const string NEW_VERSION_PREFS_KEY = "NewVersion";    
    public const string OLD_VERSION_PREFS_KEY = "OldVersion";
		public const string RESET_CDN_DATA = "resetcdn";
		public const string STAR_CHEST_SENDED = "star_analytics_sended";
	    public const string LANGUAGE = "tb_language";
		public const string CR_ENABLED = "cr_internet";
		public const string CR_END_TIME = "cr_timeEnd";
		public const string CR_TRIGGER = "cr_trigger";

		public const string WAS_QUIT_IN_GAME = "was_quit_in_game";
    }
}
