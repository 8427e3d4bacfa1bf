/*
 * Applies special colour rules from the level settings to GenerateColors when a threshold is met:
 * enough cells on the board, few steps left, or enough goal progress. On each fillField or step
 * event it checks Cubes, then Moves, then Goals. Each condition that is met is appended to
 * _typeCond, and its last entry is treated as the active condition by IsHaveActiveCondition,
 * IsHaveDefaultColorsInCondition and GenerateConditionColor. Moves and Goals apply once unless
 * regenerated, while Cubes can switch on and later revert to the defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TelreVex.MagicBakery;
using TelreVex.PhoenixBurn;
using UnityEngine;
using DorbeRo.Match2;
using DorbeRo.Match2.EnumsGame;
using DorbeRo.Match2.ModelJsonField;
using Match3Constants = TelreVex.MagicBakery.Match3Constants;


namespace TelreVex.Match
{
    
    public class GenerateColorsConditions:IObservable
    {
        public GenerateColorsConditions(List<ColorCondition> colorSettings, List<List<TypeName>> fieldConfig)
        {
            // At this point the lists are still the field initializers' new empty lists, so this
            // clears those and not the caller's lists, which are assigned afterwards.
            SetEmpty();
            _colorSettings = colorSettings;
            _fieldConfig = fieldConfig;
            // Seeds a none entry so LastOrDefault reads none until a condition is met.
            _typeCond.Add(ColorConditions.none);
        }

        /// <summary>
        /// Called after construction, this clears the lists passed to the constructor, since the
        /// fields hold those same list objects.
        /// </summary>
        public void SetEmpty()
        {
            _colorSettings.Clear();
            _typeCond.Clear();
            _fieldConfig.Clear();
        }

        /// <summary>
        /// Any other event is ignored.
        /// </summary>
        public void OnNotify(EventGame e)
        {
            switch (e)
            {
                case EventGame.fillField:
                case EventGame.step:
                    CubeConditions();
                    MovesConditions();
                    GoalsConditions();
                    break;
            }
        }

        private void CubeConditions(bool regenerate = false)
        {
            if (_colorSettings.IsNullOrEmpty()) return;
            int indexSettings = _colorSettings.FindIndex(x => x.typeCondition == ColorConditions.Cubes);
            if (indexSettings >= 0)
            {
                int count = 0;
                // Before the board's cells exist, count is the number of config rows containing at
                // least one "cell" entry; for example, three such rows give 3.
                if (MatchManager.Instance.cells.IsNullOrEmpty())
                {
                    foreach (var row in _fieldConfig)
                    {
                        if (row != null)
                        {
                            if (row.Any(x => x.type.Equals("cell")))
                                count++;
                        }
                    }
                }
                else
                {
                    // Once cells exist, count is the number of board cells whose element type is
                    // "cell".
                    count = MatchManager.Instance.cells.FindAll(x => x.baseElement.typeElement.type.Equals("cell")).Count;
                }

                // This is added only when the on threshold is reached and no Cubes entry is present.
                // Every Cubes entry is removed at the off threshold.
                if (_colorSettings[indexSettings].valueWeight[0] > 0 && count >= _colorSettings[indexSettings].valueWeight[0])
                {
                    if (!_typeCond.Contains(ColorConditions.Cubes))
                        _typeCond.Add(ColorConditions.Cubes);
                    // Colours are reapplied on every qualifying check, not only when the entry is
                    // added. With valueWeight {20, 10}, 25 cells apply the condition, 15 change
                    // nothing, and 8 revert to the defaults.
                    GenerateColors.SetConditionsColor(FillColorsList(_colorSettings[indexSettings].optionColor));
                    if (!_colorSettings[indexSettings].colorConfig.IsNullOrEmpty())
                        GenerateColors.SetConditionsConfigsColor(FillConfigs(_colorSettings[indexSettings].colorConfig));
                }
                else if (_colorSettings[indexSettings].valueWeight[1] > 0 && count <= _colorSettings[indexSettings].valueWeight[1])
                {
                    _typeCond.RemoveAll(x => x == ColorConditions.Cubes);
                    // Reverting also resets the configs, even if the condition supplied none.
                    GenerateColors.SetDefaultColors();
                    GenerateColors.SetDefaultConfigs();
                }
            }
        }

        private void MovesConditions(bool regenerate = false)
        {
            if (_colorSettings.IsNullOrEmpty()) return;
            if (!regenerate)
            {
                // Once a Moves entry is present, later events skip this check; regeneration
                // bypasses the guard and appends another Moves entry.
                if (_typeCond.Any(x => x == ColorConditions.Moves)) return;
            }
            
            int indexSettingsMoves = _colorSettings.FindIndex(x => x.typeCondition == ColorConditions.Moves);
            if (indexSettingsMoves >= 0)
            {
                // With valueWeight[0] of 5, this fires once steps reaches 5 or fewer.
                if (MatchManager.Instance.steps <= _colorSettings[indexSettingsMoves].valueWeight[0])
                {
                    _typeCond.Add(ColorConditions.Moves);
                    GenerateColors.SetConditionsColor(FillColorsList(_colorSettings[indexSettingsMoves].optionColor));
                    if (!_colorSettings[indexSettingsMoves].colorConfig.IsNullOrEmpty())
                        GenerateColors.SetConditionsConfigsColor(FillConfigs(_colorSettings[indexSettingsMoves].colorConfig));
                }
            }
        }

        private void GoalsConditions(bool regenerate = false)
        {
            if (_colorSettings.IsNullOrEmpty()) return;
            if (!regenerate)
            {
                if (_typeCond.Any(x => x == ColorConditions.Goals)) return;
            }

            int indexSettingsGoals = _colorSettings.FindIndex(x => x.typeCondition == ColorConditions.Goals);
            if (indexSettingsGoals >= 0)
            {
                int countGoalAll = 0;
                int countGoalCurrent = 0;

                foreach (var goal in MatchManager.Instance.LevelConfigMediator.GoalsLevel)
                {
                    countGoalAll += goal.count;
                }

                // Before the top panel's goals are initialized, the current count equals the
                // total, so progress reads 0%.
                if (MatchManager.Instance.topGoalsPanel.initializeGoals)
                {
                    foreach (var goal in MatchManager.Instance.topGoalsPanel.Goals)
                    {
                        if (goal.goalLevel != null)
                            countGoalCurrent += goal.goalLevel.count;
                    }
                }
                else
                {
                    countGoalCurrent = countGoalAll;
                }

                // Integer percent of goal count already collected. With a total of 40 and 10
                // remaining, it is 100 * 30 / 40 = 75, and results truncate downward.
                int percent = 100 * (countGoalAll - countGoalCurrent) / countGoalAll;

                if (percent >= _colorSettings[indexSettingsGoals].valueWeight[0])
                {
                    _typeCond.Add(ColorConditions.Goals);
                    GenerateColors.SetConditionsColor(FillColorsList(_colorSettings[indexSettingsGoals].optionColor));
                    if (!_colorSettings[indexSettingsGoals].colorConfig.IsNullOrEmpty())
                        GenerateColors.SetConditionsConfigsColor(FillConfigs(_colorSettings[indexSettingsGoals].colorConfig));
                }
            }
        }

        /// <summary>
        /// Converts each level colour config into a ConfigColor with its own expanded, shuffled
        /// colour id list; column starts at -1 for every entry.
        /// </summary>
        private List<ConfigColor> FillConfigs(List<ColorConfig> option)
        {
            List<ConfigColor> listIds = new List<ConfigColor>();
            foreach (var config in option)
            {
                ConfigColor newConfig = new ConfigColor();
                newConfig.colorOption = config.optionColor;
                newConfig.colorsId = FillColorsList(config.optionColor);
                newConfig.numConfig = config.numConfig;
                newConfig.column = -1;
                newConfig.isEnable = config.isEnable;
                listIds.Add(newConfig);
             }
            
            return listIds;
        }

        /// <summary>
        /// Each colour's int id is repeated percent times, then shuffled. For example, 60 and 40
        /// give a 100-entry list with a 60/40 mix. Percents need not sum to 100; the list length is
        /// their sum.
        /// </summary>
        public List<int> FillColorsList(List<OptionColor> option)
        {
            List<int> colorList = new List<int>();
            for (int i = 0; i < option.Count; i++)
            {
                for (int j = 0; j < option[i].percent; j++)
                {
                    colorList.Add((int)option[i].color);
                }
            }
            colorList.Shuffle();
            return colorList;
        }
        
        public bool IsHaveActiveCondition()
        {
            // When a Cubes entry is removed, any earlier entry becomes last again and counts as
            // active.
            return _typeCond.LastOrDefault() != ColorConditions.none;
        }

        public bool IsHaveDefaultColorsInCondition()
        {
            bool haveDefaultColors = false;
            // Looks up the settings for the last condition in _typeCond; with none last, it
            // searches for settings whose type is none.
            int indexSettings = _colorSettings.FindIndex(x => x.typeCondition == _typeCond.LastOrDefault());
            if (indexSettings >= 0)
            {
                haveDefaultColors = !_colorSettings[indexSettings].optionColor.IsNullOrEmpty();
            }
            return haveDefaultColors;
        }

        /// <summary>
        /// Reapplies the active condition's colours, skipping the once-only guards of Moves and
        /// Goals.
        /// </summary>
        public void GenerateConditionColor()
        {
            switch (_typeCond.LastOrDefault())
            {
                case ColorConditions.Cubes:
                    CubeConditions(regenerate: true);
                    break;
                case ColorConditions.Moves:
                    MovesConditions(regenerate: true);
                    break;
                case ColorConditions.Goals:
                    GoalsConditions(regenerate: true);
                    break;
            }
        }

        /// <summary>
        /// Ordered history of conditions that have been met; only the last entry is treated as
        /// active.
        /// </summary>
        private List<ColorConditions> _typeCond = new List<ColorConditions>();
        private List<ColorCondition> _colorSettings = new List<ColorCondition>();

        private List<List<TypeName>> _fieldConfig = new List<List<TypeName>>();
    }
}
