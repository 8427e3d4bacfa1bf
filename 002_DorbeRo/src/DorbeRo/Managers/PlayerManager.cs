/*
 * Holds the player's name, level and install day, and raises a level-up event with an analytics
 * call when the level rises. Player and device ids come from the identity manager, and solvency is
 * judged from the bank's last purchase date. Local saves round-trip the name, level and install
 * day through GetSaveDTO and ApplySaveDTO. Server saves write and read only the install day,
 * through a shared key-value dictionary.
 */
using System;
using CustomDebugLogger;
using Injection;
using Traveling.Managers.Map;
using DorbeRo.Traveling.TreasureChest;
using UnityEngine;
using DorbeRo.Utils.Time;

namespace DorbeRo.Managers
{
    public class PlayerManager : IServerSavableManager, IPlayerManager
    {
        private const string RETENTION_DAY_INSTALL_KEY = "RETENTION_DAY_INSTALL";

        #region Internal Members

        /// <inheritdoc>
        public event Action OnChange;

        /// <inheritdoc>
        public event Action OnLevelUpEvent = () => { };

        [Inject] private IIdentityManager _identityManager;
        [Inject] private ISocialManager _socialManager;
        [Inject] private IBankManager _bankManager;
        [Inject] private IAnalyticManager _analyticManager;
        [Inject] private IServerDictionaryManager _serverDictionaryManager;

        #endregion

        #region Implementation of IPlayerManager

        /// <summary>
        /// True once any level above zero has been reached.
        /// </summary>
        public bool CanSkipFinalization
        {
            get { return Level > 0; }
        }

        private long _dayInstall;

        public long DayInstall
        {
            get { return _dayInstall; } // установка будет после загрузки с сервера 
            set
            {
                DebugLogger.D("DAY INSTALL CHANGED FROM: " + _dayInstall + " TO: " + value, LogColor.White, LogTags.NoLog);
                _dayInstall = value;
            }
        }

        public string Name { get; set; }

        private int _level;

        public int Level
        {
            get { return _level; }
            // The level only rises here: a value equal to or below the current one is ignored and
            // no event fires. Example: at level 3, setting 5 stores 5, calls analytics unless
            // silenced, then raises OnLevelUpEvent; setting 2 afterwards does nothing.
            set
            {
                if (value > _level)
                {
                    _level = value;
                    if (SilentAnalyticsLevelUp == false)
                        _analyticManager.LevelUp();

                    OnLevelUpEvent();
                }
            }
        }

        /// <summary>
        /// When true, a level rise skips the analytics call but still raises OnLevelUpEvent.
        /// </summary>
        public bool SilentAnalyticsLevelUp { get; set; }

        public int VisibleLevel
        {
            get { return _level + Constants.CommonConstants.CURRENT_LEVEL_TO_VISIBLE_LEVEL; }
        }

        public string PlayerId
        {
            get { return _identityManager.PlayerId; }
        }

        public long DeviceId
        {
            get { return _identityManager.DeviceId; }
        }

        public void RaiseOnChanged()
        {
            OnChange.SafeInvoke();
        }

        /// <summary>
        /// Don't use it!
        /// </summary>
        public void CheatSetLevel(int level)
        {
            // Writes the field directly, so the level can go down and analytics is skipped, yet
            // OnLevelUpEvent still fires.
            _level = level;
            OnLevelUpEvent();
        }

        #endregion

        public string PlayerStatusToString()
        {
            return IsPlayerSolvent ? "Solvent" : "NotSolvent";
        }

        public bool IsPlayerSolvent
        {
            // Solvent means the last bank purchase was less than seven days before the current UTC
            // time.
            get { return _bankManager.BankLastPurchaseDate + new TimeSpan(7, 0, 0, 0) > DateTime.UtcNow; }
        }

        #region ISavableManager implementation

        public void Reset()
        {
            Name = "Unnamed";
            // Sets the field, not Level, because the setter would ignore a drop to zero and would
            // otherwise fire the level-up event.
            _level = 0;
            DayInstall = DateOptions.ConvertToTimestamp(DateTime.UtcNow);
        }

        public object GetSaveDTO()
        {
            return new PlayerSaveDTO
            {
                Name = Name,
                Level = _level,
                DayInstall = DayInstall,
            };
        }

        public void ApplySaveDTO(object save)
        {
            var playerSave = save as PlayerSaveDTO;
            // A null save, or a save of any other type, falls back to the Reset defaults.
            if (playerSave != null)
            {
                Name = playerSave.Name;
                _level = playerSave.Level;
                DayInstall = playerSave.DayInstall;
            }
            else
            {
                Reset();
            }
        }
        public object GetServerSaveDTO()
        {
            // The install day goes into the server dictionary as an int; the returned object
            // carries no data of its own.
            _serverDictionaryManager.Set(RETENTION_DAY_INSTALL_KEY, (int)DayInstall);
            
            return new object();
        }

        public void ApplyServerSaveDTO(object save, bool isRestore)
        {
            // The current install day is passed as the second argument to Get, under the same key
            // GetServerSaveDTO writes.
            DayInstall = _serverDictionaryManager.Get(RETENTION_DAY_INSTALL_KEY, (int) DayInstall);
        }

        #endregion
    }

    [Serializable]
    public class PlayerSaveDTO : ManagerSaveDTOBase
    {
        public string Name { get; set; }

        public int Level { get; set; }

        public bool IsFirstSession { get; set; }

        public int InitialFlowLevelsCount { get; set; }

        public long DayInstall { get; set; }
    }
}
