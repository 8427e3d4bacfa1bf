/*
 * Edits a level's ability value and a per-color percentage table in which each row has a toggle
 * and a percent field. Only checked rows count toward the displayed total, which turns red above
 * 100. GetColorsLevelAbility returns only checked rows with a positive percent.
 * SetColorsLevelAbility resets every row first, so colors absent from the given list end up
 * unchecked at 0.
 */
namespace DorbeRo.Match2Editor
{
    using Common;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class LevelAbility : MonoBehaviour
    {
        [SerializeField]
        private InputField _ability;
        [SerializeField]
        private TextMeshProUGUI _totalPercent;
        /// <summary>
        /// A row's position in this list is the id used by UpdateToogle, and its color is what
        /// SetColorsLevelAbility matches against.
        /// </summary>
        [SerializeField]
        private List<ColorPercent> _colors;

        [System.Serializable]
        private class ColorPercent
        {
            public EnumsGame.TypeColors color;
            public Toggle toggle;
            public InputField input;
        }

        private void Start()
        {
            // Clears the ability field and returns every color row to unchecked with 0.
            ResetAbility();
            ResetColors();
        }

        private void ResetAbility()
        {
            _ability.text = string.Empty;
            foreach (var color in _colors)
            {
                color.toggle.isOn = false;
                color.input.text = "0";
            }
            _totalPercent.text = "0";
        }

        private void ResetColors()
        {
            foreach (var color in _colors)
            {
                color.toggle.isOn = false;
                color.input.text = "0";
            }
            _totalPercent.text = "0";
        }

        /// <summary>
        /// Sums checked rows, treating an empty field as 0: checked rows of 40 and 70 give 110,
        /// shown in red. Text that is not a whole number throws.
        /// </summary>
        public void UpdateTotalPercent()
        {
            int total = 0;
            foreach (var color in _colors)
            {
                if (color.toggle.isOn)
                {
                    total += string.IsNullOrEmpty(color.input.text) ? 0 : int.Parse(color.input.text);
                }
            }
            _totalPercent.color = total > 100 ? Color.red : Color.black;
            _totalPercent.text = total.ToString();
        }

        /// <summary>
        /// id is the row index in _colors; the percent goes back to 0 while the toggle state is
        /// left as it is.
        /// </summary>
        public void UpdateToogle(int id)
        {
            _colors[id].input.text = "0";
        }

        public int GetLevelAbility()
        {
            // An empty field gives 0; other text that is not a whole number throws.
            int ability = string.IsNullOrEmpty(_ability.text) ? 0 : int.Parse(_ability.text);
            return ability;
        }

        public void SetLevelAbility(int ability)
        {
            _ability.text = ability.ToString();
        }

        public List<PercentColor> GetColorsLevelAbility()
        {
            List<PercentColor> colorsAbility = new List<PercentColor>();
            foreach (var color in _colors)
            {
                if (color.toggle.isOn)
                {
                    if (!string.IsNullOrEmpty(color.input.text))
                    {
                        // TryParse sets percent to 0 on failure, so unparsable text, 0 and
                        // negative values are all left out.
                        int percent = -1;
                        int.TryParse(color.input.text, out percent);
                        if (percent > 0)
                        {
                            var percentColor = new PercentColor();
                            percentColor.color = color.color;
                            percentColor.percent = percent;
                            colorsAbility.Add(percentColor);
                        }
                    }
                }
            }
            return colorsAbility;
        }

        public void SetColorsLevelAbility(List<PercentColor> colorsAbility)
        {
            ResetColors();
            if (colorsAbility != null)
            {
                foreach (var item in colorsAbility)
                {
                    // Matched by color: entries with no matching row are ignored, and a color
                    // listed twice keeps the last percent.
                    var index = _colors.FindIndex(x => x.color == item.color);
                    if (index >= 0)
                    {
                        _colors[index].toggle.isOn = true;
                        _colors[index].input.text = item.percent.ToString();
                    }
                }
            }
        }
    }
}
