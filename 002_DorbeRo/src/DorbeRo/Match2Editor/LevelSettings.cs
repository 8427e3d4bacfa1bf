/*
 * Represents one level toggle in the episode's level list and reports when it is selected. A
 * static event carries the zero-based level index and the episode name to EpisodeControll and
 * ConfigController.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2Editor.Common;

namespace DorbeRo.Match2Editor
{
    public class LevelSettings : MonoBehaviour
    {
        public delegate void ChangeLevel(int numLevel, string nameConfig);
        public static event ChangeLevel OnChangeLevel;

        [SerializeField]
        private Text _levelName;

        private int _numLevel;
        private string _nameLevel;
        private Toggle _toggle;

        private void OnEnable()
        {
            _toggle.onValueChanged.AddListener(ChangeValue);
        }

        private void OnDisable()
        {
            _toggle.onValueChanged.RemoveListener(ChangeValue);
        }

        /// <summary>
        /// Unity runs Awake before OnEnable, so the toggle is found before the listener is added.
        /// </summary>
        private void Awake()
        {
            _toggle = gameObject.GetComponent<Toggle>();
        }

        public void SetLevel(ToggleGroup group, string name, string numberInGame, string episodeName)
        {
            _levelName.text = name + " (" + numberInGame + ")";
            _toggle.group = group;
            string[] words = name.Split('_');
            // The label "Level_3" gives the zero-based index 2.
            _numLevel = int.Parse(words[1]) - 1;
            _nameLevel = episodeName;
        }

        private void ChangeValue(bool enable)
        {
            // Only a toggle switching on raises the event, so switching to another level in the
            // group reports just the new level.
            if(enable && OnChangeLevel != null)
            {
                OnChangeLevel(_numLevel, _nameLevel);
            }
        }

        public void SetActive()
        {
            _toggle.isOn = true;
        }
    }
}
