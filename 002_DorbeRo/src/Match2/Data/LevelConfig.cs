/*
 * Defines the current level data model. LevelConfig holds the cell grid, the move and fail-rate
 * ranges, goals, star thresholds, required systems and a LevelCommonOptions bag of tuning lists.
 * The small option classes are plain holders whose constructors only copy their arguments into
 * public fields. Nothing validates ranges or copies lists, so every holder shares the references
 * it was given. LevelConfigService deserializes JSON into LevelConfig with Json.NET and hands
 * these objects straight to callers from its getters.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Match2.Data
{
    public class LevelCommonOptions
    {
        /// <summary>
        /// Returned widened to float by LevelConfigService.GetLevelAbilityTargetPoints.
        /// </summary>
        public int Ability;
        public bool Cascade;
        public List<OptionColor> ColorOption;
        public List<ColorConfig> ColorConfig;
        /// <summary>
        /// Each value pairs a list of colors with a list of cell coordinates. The int key's meaning
        /// comes from the level data.
        /// </summary>
        public Dictionary<int, GroupColor> GroupColor;
        /// <summary>
        /// Each inner list is one alternative set, shaped like ColorOption, ColorConfig or
        /// ColorConditions respectively.
        /// </summary>
        public List<List<OptionColor>> AlternativeColorOptions;
        public List<List<ColorConfig>> AlternativeColorConfigs;
        public List<List<ColorCondition>> AlternativeColorConditions;
        /// <summary>
        /// Served by LevelConfigService.GetDropDownPoints without an IsLoaded check.
        /// </summary>
        public List<Matrix> EndGoals;
        public List<DynamicOptions> DynamicOption;
        /// <summary>
        /// Served by LevelConfigService.GetLevelPowerUpPercent.
        /// </summary>
        public List<PowerUpPercent> PowerUp;
        public List<SettingsElements> ObstacleSettings;
        public FileChangeData FileChangeData;
        /// <summary>
        /// Served by LevelConfigService.GetLevelAbilityPercentColor.
        /// </summary>
        public List<PercentColor> LevelAbilityColors;
        public List<ColorCondition> ColorConditions;
        /// <summary>
        /// Served by LevelConfigService.GetBigDropDownPoint.
        /// </summary>
        public List<DropMultiCell> EndDropMultiCell;
    }

    /// <summary>
    /// Pairs a color with an integer percent. No code here bounds the value or requires percents in
    /// a list to add up to any total.
    /// </summary>
    public class PercentColor
    {
        public ElementColors color;
        public int percent;

        public PercentColor(ElementColors incomeColor, int incomePercent)
        {
            color = incomeColor;
            percent = incomePercent;
        }
    }

    /// <summary>
    /// The type list holds colors and cm holds coordinates. Both lists are stored by reference, not
    /// copied.
    /// </summary>
    public class GroupColor
    {
        public List<ElementColors> type;
        public List<Matrix> cm;

        public GroupColor(List<ElementColors> colors, List<Matrix> matrix)
        {
            type = colors;
            cm = matrix;
        }
    }

    /// <summary>
    /// Combines a condition kind with color options, a weight array and color configs. Nothing
    /// checks that the weight array's length matches either list.
    /// </summary>
    public class ColorCondition
    {
        public ColorConditions typeCondition;
        public List<OptionColor> optionColor;
        public int[] valueWeight;
        public List<ColorConfig> colorConfig;

        public ColorCondition(ColorConditions cCond, List<OptionColor> optColor, int[] incomeValueWeight,
            List<ColorConfig> cConf)
        {
            typeCondition = cCond;
            optionColor = optColor;
            valueWeight = incomeValueWeight;
            colorConfig = cConf;
        }
    }

    public class OptionColor
    {
        public ElementColors color;
        public int percent;

        public OptionColor(ElementColors incomeColor, int incomePercent)
        {
            color = incomeColor;
            percent = incomePercent;
        }
    }

    /// <summary>
    /// A numbered set of color options that the isEnable flag switches on or off.
    /// </summary>
    public class ColorConfig
    {
        public List<OptionColor> optionColor;
        public int numConfig;
        public bool isEnable;

        public ColorConfig(List<OptionColor> optionColorCtor, int numConfigCtor, bool isEnableCtor)
        {
            optionColor = optionColorCtor;
            numConfig = numConfigCtor;
            isEnable = isEnableCtor;
        }
    }

    /// <summary>
    /// An x/y coordinate pair with mutable public fields.
    /// </summary>
    public class Matrix
    {
        public int x;
        public int y;

        public Matrix(int incomeX, int incomeY)
        {
            x = incomeX;
            y = incomeY;
        }
    }

    public class DropMultiCell
    {
        public int index;
        public Matrix matrix;

        /// <summary>
        /// Builds a fresh Matrix from x and y, so each drop cell owns its own coordinate object.
        /// </summary>
        public DropMultiCell(int ind, int x, int y)
        {
            index = ind;
            matrix = new Matrix(x, y);
        }
    }

    /// <summary>
    /// Lists the element types associated with one column index.
    /// </summary>
    public class DynamicOptions
    {
        public int column;
        public List<ElementTypes> elements;

        public DynamicOptions(int incomeColumn, List<ElementTypes> types)
        {
            column = incomeColumn;
            elements = types;
        }
    }

    public class PowerUpPercent
    {
        public ElementTypes type;
        public int percent;

        public PowerUpPercent(ElementTypes incomeType, int incomePercent)
        {
            type = incomeType;
            percent = incomePercent;
        }
    }

    public class SettingsElements
    {
        public ElementTypes type;
        public ElementColors color;
        public int frequency;
        public int maxCount;
        /// <summary>
        /// The -1 initializer runs first, but the only constructor always overwrites it with total.
        /// </summary>
        public int totalCount = -1;

        public SettingsElements(ElementTypes incomeType, ElementColors incomeColor, int incomefrequency, int incomMax,
            int total)
        {
            type = incomeType;
            color = incomeColor;
            frequency = incomefrequency;
            maxCount = incomMax;
            totalCount = total;
        }
    }

    [Serializable]
    public class FileChangeData
    {
        /// <summary>
        /// LegacyLevelConfig reads this same type under the key "fcd".
        /// </summary>
        public int Version;
        public DateTime Date;
    }

    /// <summary>
    /// All properties have private setters, so they are fixed at construction. The grid, lists and
    /// options object are still handed out by reference, so their contents can change.
    /// </summary>
    public class LevelConfig
    {
        public LevelConfig(Element[,] fillElements,
            VariantProperty<int> moves, VariantProperty<float> failRate,
            List<LevelGoal> goals, List<int> starsScores, List<string> requiredSystems, LevelCommonOptions levelOptions)
        {
            FillElements = fillElements;
            Moves = moves;
            FailRate = failRate;
            Goals = goals;
            StarsScores = starsScores;
            RequiredSystems = requiredSystems;
            LevelOptions = levelOptions;
        }

        /// <summary>
        /// LevelConfigService scans this grid with dimension 0 as x and dimension 1 as y. It reads
        /// each cell's Type directly, so every cell must hold an Element.
        /// </summary>
        public Element[,] FillElements { get; private set; }
        /// <summary>
        /// LevelConfigService passes Moves.Basic with the goals to LevelControllerService after
        /// each successful load.
        /// </summary>
        public VariantProperty<int> Moves { get; private set; }
        public VariantProperty<float> FailRate { get; private set; }
        public List<LevelGoal> Goals { get; private set; }
        public List<int> StarsScores { get; private set; }

        public List<string> RequiredSystems { get; private set; }

        public LevelCommonOptions LevelOptions { get; private set; }
    }

    /// <summary>
    /// Pairs the element to collect with the required count.
    /// </summary>
    public class LevelGoal
    {
        public LevelGoal(Element element, int count)
        {
            Element = element;
            Count = count;
        }

        public Element Element { get; private set; }
        public int Count { get; private set; }
    }

    /// <summary>
    /// Holds a base value with lower and upper bounds for any value type. Nothing enforces
    /// ordering, so (20, 25, 18) is stored as given.
    /// </summary>
    public class VariantProperty<T> where T : struct
    {
        public VariantProperty(T basic, T lower, T upper)
        {
            Basic = basic;
            Lower = lower;
            Upper = upper;
        }

        public T Basic { get; private set; }
        public T Lower { get; private set; }
        public T Upper { get; private set; }
    }
}
