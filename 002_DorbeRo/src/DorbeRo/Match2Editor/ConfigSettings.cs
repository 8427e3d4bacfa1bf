/*
 * Displays one config row, its number and name, and when loaded raises a static event carrying the
 * config name as shown in the row.
 */
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2Editor.Common;

namespace DorbeRo.Match2Editor
{
    public class ConfigSettings : MonoBehaviour
    {
        public delegate void LoadConfig(string nameConf);
        public static event LoadConfig OnLoadConfig;

        [SerializeField]
        private Text _number;
        [SerializeField]
        private Text _nameConfig;

        public void SetConfig(int num, string nameConfig)
        {
            _number.text = num.ToString();
            _nameConfig.text = nameConfig;
        }

        public void Load()
        {
            // With no subscribers the call does nothing.
            if(OnLoadConfig != null)
            {
                OnLoadConfig(_nameConfig.text);
            }
        }
    }
}
