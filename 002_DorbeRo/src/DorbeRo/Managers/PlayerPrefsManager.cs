/*
 * Keeps small flags and strings in Unity PlayerPrefs under fixed keys. Booleans are stored as 1 or
 * 0 and read back as true only for 1, so a missing key reads as false.
 */
using Injection;
using UnityEngine;

namespace DorbeRo.Managers
{
    public class PlayerPrefsManager : IPlayerPrefsManager
    {
        /// <summary>
        /// The getter is true when the stored string contains the current application version. The
        /// setter ignores the assigned value and always writes the current version, so assigning
        /// false also marks it.
        /// </summary>
        public bool IsResetCDNData
        {
            get
            {
                string version = string.Empty;
                if (PlayerPrefs.HasKey("resetcdn"))
                {
                    version = PlayerPrefs.GetString("resetcdn");
                }
                return version.Contains(Application.version);
            }
            set
            {
                PlayerPrefs.SetString("resetcdn", Application.version);
            }
        }

        public bool IsNeedUpdateApp
        {
            get { return PlayerPrefs.GetInt("StoreUpdate", 0) == 1; }
            set
            {
                PlayerPrefs.SetInt("StoreUpdate", value ? 1 : 0);
            }
        }

        public bool IsNeedUpdateReward
        {
            get { return PlayerPrefs.GetInt("StoreUpdateReward", 0) == 1; }
            set { PlayerPrefs.SetInt("StoreUpdateReward", value ? 1 : 0); }
        }

        /// <summary>
        /// Both version strings read as the running application version until a value has been
        /// stored.
        /// </summary>
        public string NewVersionApp
        {
            get { return PlayerPrefs.GetString("NewVersion", Application.version); }
            set { PlayerPrefs.SetString("NewVersion", value); }
        }

        public string OldVersionApp
        {
            get { return PlayerPrefs.GetString("OldVersion", Application.version); }
            set { PlayerPrefs.SetString("OldVersion", value); }
        }
        
        [Inject] private ILocalDataManager _localDataManager;

        public bool WasQuitInGame
        {
            get { return PlayerPrefs.GetInt("was_quit_in_game", 0) == 1; }
            set { PlayerPrefs.SetInt("was_quit_in_game", value ? 1 : 0); }
        }

        public bool StarChestAnalyticSended
        {
            get { return PlayerPrefs.GetInt("star_analytics_sended", 0) == 1; }
            set { PlayerPrefs.SetInt("star_analytics_sended", value ? 1 : 0); }
        }

        public GameLanguage Language
        {
            // The language is stored as its int value, so a missing key gives the enum member
            // whose value is 0.
            get { return (GameLanguage)PlayerPrefs.GetInt("tb_language", 0); }
            set { PlayerPrefs.SetInt("tb_language", (int)value); }
        }
    }
}
