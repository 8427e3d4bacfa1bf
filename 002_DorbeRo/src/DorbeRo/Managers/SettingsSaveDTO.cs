/*
 * Serializable snapshot of the four settings values written and read by SettingsManager.
 */
using System;

namespace DorbeRo.Managers
{
    [Serializable]
    public class SettingsSaveDTO : ManagerSaveDTOBase 
    {
        public bool Music { get; set; }

        public bool Sound { get; set; }

        public bool Notifications { get; set; }

        public GameLanguage Language { get; set; }
    }
}
