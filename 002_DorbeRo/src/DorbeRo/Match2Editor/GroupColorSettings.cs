using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.Match2Editor
{
    /// <summary>
    /// One colour group of the level: its number and the colours its cells may take. Picking it
    /// makes the colour-group item, with this number, the one put on the cells clicked next.
    /// </summary>
    public class GroupColorSettings : MonoBehaviour
    {
        public static event Action<int, int> OnChangeIdGroup = (last, newId) => { };

        public event Action<GroupColorSettings> RemoveClick = delegate { };

        [SerializeField]
        private InputField _id;
        /// <summary>
        /// Each toggle carries a ColorEnum naming its colour.
        /// </summary>
        [SerializeField]
        private List<Toggle> _colors = new List<Toggle>();
        [SerializeField]
        private PreferencesTakeItem _groupItem;

        public int id { get; private set; }

        public void SetGroup(int numberGroup, List<EnumsGame.TypeColors> colors)
        {
            id = numberGroup;
            _id.text = numberGroup.ToString();
            foreach (var toggle in _colors)
            {
                toggle.isOn = colors != null && colors.Contains(toggle.GetComponent<ColorEnum>().GetColorEnum());
            }
        }

        public List<EnumsGame.TypeColors> GetColors()
        {
            var colors = new List<EnumsGame.TypeColors>();
            foreach (var toggle in _colors)
            {
                if (toggle.isOn)
                {
                    colors.Add(toggle.GetComponent<ColorEnum>().GetColorEnum());
                }
            }
            return colors;
        }

        /// <summary>
        /// Renumbers the group; a number that does not parse puts the old one back.
        /// </summary>
        public void ChangeId()
        {
            int newId;
            if (!int.TryParse(_id.text, out newId))
            {
                _id.text = id.ToString();
                return;
            }
            if (newId != id)
            {
                int last = id;
                id = newId;
                OnChangeIdGroup(last, newId);
            }
        }

        public void Select()
        {
            var pref = _groupItem.preferences.GetClone(_groupItem.preferences);
            pref.type = EnumsGame.TypeItem.colorGroup;
            pref.numberGroup = id;
            FindObjectOfType<EditorController>().SetCurrent(pref);
        }

        public void Remove()
        {
            RemoveClick(this);
        }
    }
}
