/*
 * Turns a legacy level JSON into the new level JSON. Convert deserializes the old config, builds
 * each part of the new config with the private helpers, and serializes the result indented,
 * leaving out default-valued members. The flat list of 81 cells becomes a 9x9 grid whose indices
 * are mirrored on both axes. Each cell's list of layers becomes a chain of Element nodes,
 * reordered first so that certain obstacles end up as the outermost node. The remaining helpers
 * map legacy strings and enums to the new enums, swap and mirror legacy coordinates with
 * SwipeCoordinate, and turn missing or empty optional lists into null; the legacy object's layer
 * lists are changed in place while cells are converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Match2.Legacy;
using Match2.Data;
using Newtonsoft.Json;

namespace Match2.Converter
{
    using Data;
    /// <summary>
    /// Convert is the only public member; every other member is a private step it calls, and the
    /// element converter is the only field.
    /// </summary>
    public class LevelConfigConverter : ILevelConfigConverter
    {
        /// <summary>
        /// Legacy levels are a fixed 9x9 board: the grid size, the flat-index arithmetic in
        /// ConvertFillElements and the 0..8 range of SwipeCoordinate all depend on these values.
        /// </summary>
        private const int OLD_LEVEL_WIDTH = 9;
        private const int OLD_LEVEL_HEIGHT = 9;
        
        /// <summary>
        /// Turns one legacy layer or goal into an Element; created once in the constructor and
        /// reused for every cell and goal.
        /// </summary>
        private IElementConverter _elementConverter;

        public LevelConfigConverter()
        {
            _elementConverter = new ElementConverter();
        }
        
        /// <summary>
        /// The steps run in this order because CalculateRequiredSystems needs the finished grid,
        /// and ConvertFillElements reverses and prunes the inner layer lists of
        /// oldConfig.itemsField in place. The legacy JSON must hold all 81 cells and the
        /// non-optional lists read in FillOptions, or the conversion throws.
        /// </summary>
        public string Convert(string oldConfigJson)
        {
            LegacyLevelConfig oldConfig = JsonConvert.DeserializeObject<LegacyLevelConfig>(oldConfigJson);
            
            Element[,] elementsField = ConvertFillElements(oldConfig.itemsField);
            List<LevelGoal> goals = ConvertGoals(oldConfig.goalsLevel);
            List<int> starsScore = ConvertStarsScore(oldConfig.starsScore);
            VariantProperty<int> moves = ConvertMoves(oldConfig);
            VariantProperty<float> failRate = ConvertFailRate(oldConfig);
            List<string> requiredSystems = CalculateRequiredSystems(elementsField);
            LevelCommonOptions commonOptions = FillOptions(oldConfig);

            LevelConfig newConfig =
                new LevelConfig(elementsField, moves, failRate, goals, starsScore, requiredSystems, commonOptions);

            // DefaultValueHandling.Ignore drops members equal to their type's default, so the
            // helpers that return null for missing optional lists keep those keys out of the
            // output.
            var serializationSettings = new JsonSerializerSettings() {DefaultValueHandling = DefaultValueHandling.Ignore};
            string json = JsonConvert.SerializeObject(newConfig, Formatting.Indented, serializationSettings);

            return json;
        }

        /// <summary>
        /// Fills the grid so that elements[newX, newY] takes itemsField[(8 - newX) * 9 + (8 -
        /// newY)], i.e. the flat list read backwards. Example: newX 0, newY 0 reads index 80; newX
        /// 0, newY 1 reads 79; newX 1, newY 0 reads 71. itemsField needs at least 81 entries.
        /// </summary>
        private Element[,] ConvertFillElements(List<List<LegacyElement.TypeName>> itemsField)
        {
            Element[,] elements = new Element[OLD_LEVEL_WIDTH, OLD_LEVEL_HEIGHT];
            // oldX and oldY count down from 8 while newX and newY count up, which gives the
            // mirroring on both axes.
            int oldX = OLD_LEVEL_WIDTH - 1;
            int oldY = OLD_LEVEL_HEIGHT - 1;

            for (int newX = 0; newX < OLD_LEVEL_WIDTH; newX++)
            {
                for (int newY = 0; newY < OLD_LEVEL_HEIGHT; newY++)
                {
                    // Row-major flat index; multiplying by the width gives the right row offset
                    // because width and height are equal.
                    int oldElementsIndex = oldX * OLD_LEVEL_WIDTH + oldY;

                    Element newTree = ConvertOldElementsListToElementsTree(itemsField[oldElementsIndex]);
                    elements[newX, newY] = newTree;

                    oldY--;
                    // After nine inner steps oldY has run 8 down to 0 and reaches -1 here, so each
                    // new row starts again at 8.
                    if (oldY < 0)
                    {
                        oldY = OLD_LEVEL_HEIGHT - 1;
                    }
                }
                
                oldX--;
                // oldX only reaches -1 after the last row, so this reset has no effect on the
                // indices read.
                if (oldX < 0)
                {
                    oldX = OLD_LEVEL_WIDTH - 1;
                }
            }
            
            // Runs only after the whole grid is filled, because each cell's new type depends on
            // the cells after it in the same row.
            SetEmptyCellsTypes(elements);
            
            return elements;
        }

        /// <summary>
        /// Each check looks only at larger x, and x is visited in increasing order, so only cells
        /// not yet changed are inspected. The effect is that the trailing run of
        /// DisabledCellPassable roots at the high-x end of each y becomes DisabledCellNotPassable.
        /// Example for one y: types Cell, Passable, Cell, then Passable up to x 8 turn x 3..8 into
        /// NotPassable, while x 1 stays Passable. A passable cell at x 8 always changes, since
        /// nothing follows it. Only root nodes are checked; children are ignored.
        /// </summary>
        private void SetEmptyCellsTypes(Element[,] elements)
        {
            //На данный момент все пустые ячейки имеют тип DisabledCellPassable
            //Если всё ячейки в колонке пустые - то для ячейки ставят тип DisabledCellNotPassable
            for (int y = 0; y < OLD_LEVEL_HEIGHT; y++)
            {
                for (int x = 0; x < OLD_LEVEL_WIDTH; x++)
                {
                    if (elements[x, y].Type == ElementTypes.DisabledCellPassable)
                    {
                        bool doesNotHaveElements = true;
                        // Scans every later cell in the same y; a single later cell of another
                        // type keeps the current cell passable.
                        for (int i = x + 1; i < OLD_LEVEL_WIDTH; i++)
                        {
                            if (elements[i, y].Type != ElementTypes.DisabledCellPassable)
                            {
                                doesNotHaveElements = false;
                            }
                        }

                        if (doesNotHaveElements)
                        {
                            elements[x, y].Type = ElementTypes.DisabledCellNotPassable;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mutates the caller's list by reversing, removing and inserting. It then builds a chain
        /// in which the last list item becomes the root and each earlier item becomes the child of
        /// the one after it. With no special layers, the initial Reverse makes the first legacy
        /// layer the root: [A, B, C] is reversed to [C, B, A], then popped as A, then B, then C.
        /// </summary>
        private Element ConvertOldElementsListToElementsTree(List<LegacyElement.TypeName> oldElements)
        {
            oldElements.Reverse();
            // endGoals and endDropMultiCell entries are removed, so they never become nodes in a
            // cell's chain; the level-wide lists with the same names are read separately in
            // FillOptions.
            if (oldElements.Any(el => !string.IsNullOrEmpty(el.type) && el.type.Equals("endGoals")))
            {
                oldElements.RemoveAll(e => !string.IsNullOrEmpty(e.type) && e.type.Equals("endGoals"));
            }

            if (oldElements.Any(el => !string.IsNullOrEmpty(el.type) && el.type.Equals("endDropMultiCell")))
            {
                oldElements.RemoveAll(e => !string.IsNullOrEmpty(e.type) && e.type.Equals("endDropMultiCell"));
            }
            
            // Each of the following blocks runs only when more than one layer is left, and moves a
            // particular layer to the end of the list so it is popped first and becomes the root.
            // A Jelly_ layer at index 0 would be the deepest child, so reversing makes it the last
            // item and the root.
            if (oldElements.Count > 1)
            {
                if (oldElements.Any(el => !string.IsNullOrEmpty(el.sub) && el.sub.Contains("Jelly_")))
                {
                    LegacyElement.TypeName jellyCage = oldElements.Find(e => !string.IsNullOrEmpty(e.sub) && e.sub.Contains("Jelly_"));
                    var indexOfJellyCage = oldElements.IndexOf(jellyCage);
                    if (indexOfJellyCage == 0)
                    {
                        oldElements.Reverse();
                    }
                }
            }
            if (oldElements.Count > 1)
            {
                // Same rule for the teleport: if the first layer matched by the Find predicate
                // sits at index 0, reversing makes it the root. && binds tighter than ||, so
                // teleportOut matches without the empty-string checks.
                if (oldElements.Any(el => !string.IsNullOrEmpty(el.type) && el.type == "teleportIn" || el.type == "teleportOut"))
                {
                    LegacyElement.TypeName teleport = oldElements.Find(e => !string.IsNullOrEmpty(e.sub) && e.type == "teleportIn" || e.type == "teleportOut");
                    var indexOfTeleport = oldElements.IndexOf(teleport);
                    if (indexOfTeleport == 0)
                    {
                        oldElements.Reverse();
                    }
                }
            }

            
            // When a teleport and a Bubble share a cell, both are moved to the front as [Bubble,
            // teleport, rest] and reversed to [rest reversed, teleport, Bubble]. The Bubble is
            // then the root and the teleport its direct child, followed by the other layers in
            // their current list order.
            if (oldElements.Count > 1)
            {
                if (oldElements.Any(el => !string.IsNullOrEmpty(el.type) && el.type == "teleportIn" || el.type == "teleportOut"))
                {
                    if ( oldElements.Any(el => !string.IsNullOrEmpty(el.type) && el.sub == "Bubble"))
                    {
                        LegacyElement.TypeName teleport = oldElements.Find(e => e.type == "teleportIn" || e.type == "teleportOut");
                        LegacyElement.TypeName bubble = oldElements.Find(e => !string.IsNullOrEmpty(e.sub) && e.type == "obstacle" && e.sub == "Bubble");

                        oldElements.Remove(teleport);
                        oldElements.Remove(bubble);
                    
                        oldElements.Insert(0, bubble);
                        oldElements.Insert(1, teleport);
                        oldElements.Reverse();
                    }
                    
                }
            }
            
            // A SpongeCake_ layer at index 0 is moved to the end so it becomes the root.
            if (oldElements.Count > 1)
            {
                if (oldElements.Any(el => !string.IsNullOrEmpty(el.sub) && el.sub.Contains("SpongeCake_")))
                {
                    LegacyElement.TypeName clay = oldElements.Find(e => !string.IsNullOrEmpty(e.sub) && e.sub.Contains("SpongeCake_"));
                    var indexOfClay = oldElements.IndexOf(clay);
                    if (indexOfClay == 0)
                    {
                        oldElements.Reverse();
                    }
                }
            }
            
            // With a wall or detonator present, the wall, detonator and teleport that are found
            // get removed and reinserted at the front as [detonator, wall, teleport, rest]. After
            // the reverse, the chain runs detonator, wall, teleport, then the remaining layers in
            // their current list order. Each of the three is looked up only among layers with a
            // non-empty sub, and any that is not found is skipped.
            if (oldElements.Count > 1)
            {
                if (oldElements.Any(el => !string.IsNullOrEmpty(el.type) && el.type == "wall" || el.type == "detonator"))
                {
                    LegacyElement.TypeName wall = oldElements.Find(e => !string.IsNullOrEmpty(e.sub) && e.type == "wall");
                    LegacyElement.TypeName detonator = oldElements.Find(e => !string.IsNullOrEmpty(e.sub) && e.type == "detonator");
                    LegacyElement.TypeName teleport = oldElements.Find(e => !string.IsNullOrEmpty(e.sub) && (e.type == "teleportIn" || e.type == "teleportOut"));
                    
                    if (wall != null)
                    {
                        oldElements.Remove(wall);
                    }

                    if (detonator != null)
                    {
                        oldElements.Remove(detonator);
                    }
                    
                    if (teleport != null)
                    {
                        oldElements.Remove(teleport);
                    }
                    
                    if (teleport != null)
                    {
                        oldElements.Insert(0, teleport);
                    }
                    if (wall != null)
                    {
                        oldElements.Insert(0, wall);
                    }

                    if (detonator != null)
                    {
                        oldElements.Insert(0, detonator);
                    }
                    oldElements.Reverse();
                }
            }
            
            // The Stack constructor pushes items in list order, so the last list item is on top
            // and is popped first as the root.
            Stack<LegacyElement.TypeName> elementsStack = new Stack<LegacyElement.TypeName>(oldElements);

            Element rootNode;

            if (elementsStack.Count > 0)
            {
                rootNode = _elementConverter.Convert(elementsStack.Pop());
            }
            else
            {
                // A cell with no layers left, including one that held only end markers, becomes a
                // plain EmptyCell root.
                rootNode = new Element(ElementTypes.EmptyCell, ElementColors.None, 1);
            }

            RecursivelyAssignChildren(rootNode, elementsStack);

            return rootNode;
        }

        /// <summary>
        /// Pops one layer per level of recursion and attaches it as the single ChildElement of the
        /// previous node, giving a linked chain rather than a tree with siblings. Recursion stops
        /// when the stack is empty or when the converter returns null; in that case any layers
        /// still on the stack are not converted.
        /// </summary>
        private void RecursivelyAssignChildren(Element rootNode, Stack<LegacyElement.TypeName> oldElementsQueue)
        {
            if (rootNode == null || oldElementsQueue.Count == 0)
            {
                return;
            }
            rootNode.ChildElement = _elementConverter.Convert(oldElementsQueue.Pop());
            RecursivelyAssignChildren(rootNode.ChildElement, oldElementsQueue);
        }

        private List<LevelGoal> ConvertGoals(List<LegacyElement.GoalLevel> goals)
        {
            // One LevelGoal per legacy goal, in the same order; the goal's element comes from the
            // element converter and its count is copied.
            return goals.Select(g => new LevelGoal(_elementConverter.Convert(g), g.count)).ToList();
        }

        /// <summary>
        /// Returns the same list instance, so the new config shares it with the deserialized legacy
        /// object.
        /// </summary>
        private List<int> ConvertStarsScore(List<int> starsScore)
        {
            return starsScore;
        }

        /// <summary>
        /// Passes steps, lowerSteps and upperSteps in that order; ConvertFailRate follows the same
        /// order for the fail rate.
        /// </summary>
        private VariantProperty<int> ConvertMoves(LegacyLevelConfig oldConfig)
        {
            return new VariantProperty<int>(oldConfig.steps, oldConfig.lowerSteps, oldConfig.upperSteps);
        }

        private VariantProperty<float> ConvertFailRate(LegacyLevelConfig oldConfig)
        {
            return new VariantProperty<float>(oldConfig.failRate, oldConfig.lowerFailRate, oldConfig.upperFailRate);
        }

        /// <summary>
        /// Returns a new empty list whatever the grid holds; an empty list is not null, so the
        /// serializer still writes it.
        /// </summary>
        private List<string> CalculateRequiredSystems(Element[,] elements)
        {
            return new List<string>();
        }

        /// <summary>
        /// endGoals and endDropMultiCell are optional and stay unset when missing or empty.
        /// colorOption, colorConfig, colorConditions, powerUp, levelAbilityColors, obstacleSettings
        /// and dynamicOption are read without a null check and must be present, since Select and
        /// foreach throw on null.
        /// </summary>
        private LevelCommonOptions FillOptions(LegacyLevelConfig oldConfig)
        {
            LevelCommonOptions toReturn = new LevelCommonOptions();

            if (oldConfig.endGoals != null && oldConfig.endGoals.Count > 0)
            {
                // Legacy coordinates are both swapped and mirrored: Matrix gets the mirrored y
                // first and the mirrored x second. Example: legacy x 2, y 5 becomes Matrix(3, 6).
                toReturn.EndGoals = oldConfig.endGoals.Select(m => new Matrix(SwipeCoordinate(m.y), SwipeCoordinate(m.x))).ToList();
            }

            if (oldConfig.endDropMultiCell != null && oldConfig.endDropMultiCell.Count > 0)
            {
                // The index is kept as it is; the coordinates are swapped and mirrored like
                // EndGoals.
                toReturn.EndDropMultiCell = oldConfig.endDropMultiCell.Select(e => new DropMultiCell(e.index, SwipeCoordinate(e.matrix.y), SwipeCoordinate(e.matrix.x))).ToList();
            }

            toReturn.Ability = oldConfig.ability;
            toReturn.Cascade = oldConfig.cascade;
            // colorOption and levelAbilityColors carry the legacy color enum and go through
            // ConvertOldEnumToNew, while colorConfig carries color strings parsed by
            // ParseStringColorToEnum; every ColorConfig converted here is enabled.
            toReturn.ColorOption = oldConfig.colorOption.Select(c => new OptionColor(ConvertOldEnumToNew(c.color), c.percent)).ToList();
            toReturn.ColorConfig = oldConfig.colorConfig.Select(c => new ColorConfig(ConvertOptionColor(c.optionColor), c.numConfig, true)).ToList();
            toReturn.ColorConditions = GetColorCondition(oldConfig.colorConditions);
            // The two GetListColorOptions overloads are chosen by the legacy element type: option
            // lists here, condition lists for AlternativeColorConditions two lines below. Each
            // returns null for a missing or empty list, so the key is left out of the output.
            toReturn.AlternativeColorOptions = GetListColorOptions(oldConfig.alternativeColorOptions);
            toReturn.AlternativeColorConfigs = GetListColorConfigs(oldConfig.alternativeColorConfigs);
            toReturn.AlternativeColorConditions = GetListColorOptions(oldConfig.alternativeColorConditions);
            toReturn.PowerUp = oldConfig.powerUp.Select(p => new PowerUpPercent(ConvertStringPowerUpToEnum(p.type), p.percent)).ToList();
            toReturn.LevelAbilityColors = oldConfig.levelAbilityColors.Select(c => new PercentColor(ConvertOldEnumToNew(c.color), c.percent)).ToList();
            toReturn.FileChangeData = oldConfig.fileChangeData;
            // The legacy type record supplies both the element type and its color string;
            // frequency, maxCount and totalCount are copied.
            toReturn.ObstacleSettings = oldConfig.obstacleSettings.Select(o => new SettingsElements(ConvertTypeFromString(o.type), ParseStringColorToEnum(o.type.color), o.frequency, o.maxCount, o.totalCount))
                .ToList();
            toReturn.GroupColor = GetGroupColor(oldConfig.groupColor);
            // Column indices are mirrored to match the new board; GetTypesList yields null for an
            // empty element list.
            toReturn.DynamicOption = oldConfig.dynamicOption.Select(o => new DynamicOptions(SwipeCoordinate(o.column), GetTypesList(o.elements))).ToList();

            return toReturn;
        }
        
        /// <summary>
        /// Every ColorConfig of one condition receives the same optionColors list object as the
        /// condition itself, so a change made through one is seen by all; only numConfig and
        /// isEnable come from each legacy config. A null input list throws in the foreach.
        /// </summary>
        private List<ColorCondition> GetColorCondition(List<LegacyElement.ColorCondition> oldConfig)
        {
            List<ColorCondition> toReturn = new List<ColorCondition>();
            foreach (var condition in oldConfig)
            {
                ColorConditions colCondition = condition.typeCondition;
                int[] valueWeights = condition.valueWeight;
                List<OptionColor> optionColors = condition.optionColor
                    .Select(o => new OptionColor(ConvertOldEnumToNew(o.color), o.percent)).ToList();
                List<ColorConfig> colorConfigs = condition.colorConfig
                    .Select(c => new ColorConfig(optionColors, c.numConfig, c.isEnable)).ToList();
                ColorCondition colorCondition = new ColorCondition(colCondition, optionColors,valueWeights, colorConfigs);
                toReturn.Add(colorCondition);
            }
            return toReturn;
        }

        /// <summary>
        /// Null or empty input gives null rather than an empty list, which the serializer then
        /// leaves out; otherwise each inner list is converted by GetColorCondition in order.
        /// </summary>
        private List<List<ColorCondition>> GetListColorOptions(List<List<LegacyElement.ColorCondition>> oldConfig)
        {
            if (oldConfig == null || oldConfig.Count == 0)
            {
                return null;
            }
            List<List<ColorCondition>> toReturn = new List<List<ColorCondition>>();
            foreach (var condition in oldConfig)
            {
                List<ColorCondition> colorCond = GetColorCondition(condition);
                toReturn.Add(colorCond);
            }
            return toReturn;
        }

        /// <summary>
        /// Converts legacy options whose colors are strings: a null or empty color becomes
        /// ElementColors.None, and an unknown name throws from Enum.Parse.
        /// </summary>
        private List<OptionColor> ConvertOptionColor(List<LegacyElement.OptionColorOld> toConvert)
        {
            List<OptionColor> toReturn = new List<OptionColor>();
            foreach (var option in toConvert)
            {
                toReturn.Add(new OptionColor(ParseStringColorToEnum(option.color), option.percent));
            }
            return toReturn;
        }

        /// <summary>
        /// Same null-or-empty rule as the condition overload; inner lists keep their order, and
        /// each string color is parsed case-insensitively.
        /// </summary>
        private List<List<OptionColor>> GetListColorOptions(List<List<LegacyElement.OptionColorOld>> oldConfig)
        {
            if (oldConfig == null || oldConfig.Count == 0)
            {
                return null;
            }
            List<List<OptionColor>> toReturn = new List<List<OptionColor>>();
            foreach (var option in oldConfig)
            {
                List<OptionColor> optionCol = option
                    .Select(c => new OptionColor(ParseStringColorToEnum(c.color), c.percent)).ToList();
                toReturn.Add(optionCol);
            }
            return toReturn;
        }

        /// <summary>
        /// Same null-or-empty rule; each config's colors go through ConvertOptionColor, and
        /// isEnable is always true here, unlike GetColorCondition, which copies it.
        /// </summary>
        private List<List<ColorConfig>> GetListColorConfigs(List<List<LegacyElement.ColorConfigOld>> oldConfig)
        {
            if (oldConfig == null || oldConfig.Count == 0)
            {
                return null;
            }
            List<List<ColorConfig>> toReturn = new List<List<ColorConfig>>();
            foreach (var config in oldConfig)
            {
                List<ColorConfig> colorConfigs = config
                    .Select(c => new ColorConfig(ConvertOptionColor(c.optionColor), c.numConfig, true)).ToList();
                toReturn.Add(colorConfigs);
            }
            return toReturn;
        }
        
        /// <summary>
        /// Keeps each group's key. The group's colors map through ConvertOldEnumToNew, and its
        /// cells (cm) are swapped and mirrored like EndGoals. Null or empty input gives null.
        /// </summary>
        private Dictionary<int, GroupColor> GetGroupColor(Dictionary<int, LegacyElement.GroupColor> oldConfig)
        {
            if(oldConfig == null || oldConfig.Count == 0)
            {
                return null;
            }
            Dictionary<int, GroupColor> toReturn = new Dictionary<int, GroupColor>();
            foreach (var groupColor in oldConfig)
            {
                List<ElementColors> colorList = groupColor.Value.type
                    .Select(col => ConvertOldEnumToNew(col)).ToList();
                List<Matrix> matrixList = groupColor.Value.cm.Select(m =>
                    new Matrix(SwipeCoordinate(m.y), SwipeCoordinate(m.x))).ToList();
                GroupColor addColor = new GroupColor(colorList, matrixList);
                toReturn.Add(groupColor.Key, addColor);
            }
            return toReturn;
        }

        /// <summary>
        /// Exact, case-sensitive match on four names; any other string, including null, gives
        /// ElementTypes.None.
        /// </summary>
        private ElementTypes ConvertStringPowerUpToEnum(string powerUp)
        {
            switch (powerUp)
            {
                case "bomb":
                    return ElementTypes.Bomb;
                case "lineVert":
                    return ElementTypes.LineVert;
                case "lineHor":
                    return ElementTypes.LineHor;
                case "colorBomb":
                    return ElementTypes.ColorBomb;
                default:
                    return ElementTypes.None;
            }
        }
        
        /// <summary>
        /// Seven legacy colors map one to one, rnd included; any other value falls back to
        /// ElementColors.None.
        /// </summary>
        private ElementColors ConvertOldEnumToNew(LegacyElement.TypeColorsLegacy colorOld)
        {
            switch (colorOld)
            {
                case LegacyElement.TypeColorsLegacy.red:
                    return ElementColors.Red;
                case LegacyElement.TypeColorsLegacy.blue:
                    return ElementColors.Blue;
                case LegacyElement.TypeColorsLegacy.green:
                    return ElementColors.Green;
                case LegacyElement.TypeColorsLegacy.purple:
                    return ElementColors.Purple;
                case LegacyElement.TypeColorsLegacy.yellow:
                    return ElementColors.Yellow;
                case LegacyElement.TypeColorsLegacy.orange:
                    return ElementColors.Orange;
                case LegacyElement.TypeColorsLegacy.rnd:
                    return ElementColors.Rnd;
                default:
                    return ElementColors.None;
            }

        }

        /// <summary>
        /// Mirrors a board index across the 9-cell axis: v becomes 8 - v for 0..8, so 0 gives 8 and
        /// 3 gives 5. Any value outside 0..8 returns 0, the same result as an input of 8.
        /// </summary>
        private int SwipeCoordinate(int toSwipe)
        {
            int toReturn = 0;
            switch (toSwipe)
            {
                case 0:
                    return 8;
                case 1:
                    return 7;
                case 2:
                    return 6;
                case 3:
                    return 5;
                case 4:
                    return 4;
                case 5:
                    return 3;
                case 6:
                    return 2;
                case 7:
                    return 1;
                case 8:
                    return 0;
            }
            return toReturn;    
        }

        /// <summary>
        /// Enum.Parse runs with ignoreCase true, so "red" and "Red" both give ElementColors.Red. A
        /// name not in ElementColors throws ArgumentException, while null or empty gives None.
        /// </summary>
        private ElementColors ParseStringColorToEnum(string color)
        {
            return string.IsNullOrEmpty(color) ? ElementColors.None : (ElementColors)Enum.Parse(typeof(ElementColors), color, true);
        }

        /// <summary>
        /// Wraps each BaseName's type and sub in a new TypeName so the same string rules in
        /// ConvertTypeFromString apply; null or empty input gives null.
        /// </summary>
        private List<ElementTypes> GetTypesList(List<LegacyElement.BaseName> baseNamesOld)
        {
            if (baseNamesOld == null || baseNamesOld.Count == 0)
            {
                return null;
            }
            List<ElementTypes> toReturn = new List<ElementTypes>();
            foreach (var baseName in baseNamesOld)
            {
                LegacyElement.TypeName addName = new LegacyElement.TypeName();
                addName.type = baseName.type;
                addName.sub = baseName.sub;
                toReturn.Add(ConvertTypeFromString(addName));
            }
            return toReturn;
        }
        
        /// <summary>
        /// Checks run top to bottom and the first match wins, so a sub of lineVert, lineHor,
        /// colorBomb or bomb wins over any type. type must not be null, since the second check
        /// calls Contains on it without a guard. Anything unmatched gives None. In this class it is
        /// reached only through obstacleSettings and dynamic-option element lists.
        /// </summary>
        private ElementTypes ConvertTypeFromString(LegacyElement.TypeName oldElement)
        {
            if (oldElement.type == "cell")
            {
                return ElementTypes.Cell;
            }
            
            // A dropItemCell whose sub contains color is treated as an ordinary Cell; sub must be
            // non-null when type matches.
            if (oldElement.type.Contains("dropItemCell") && oldElement.sub.Contains("color"))
            {
                return ElementTypes.Cell;
            }
            
            if (oldElement.type == "emptyCell" || oldElement.sub == "emptyCell")
            {
                return ElementTypes.DisabledCellPassable;
            }
            
            if (oldElement.sub == "lineVert")
            {
                return ElementTypes.LineVert;
            }
            
            if (oldElement.sub == "lineHor")
            {
                return ElementTypes.LineHor;
            }

            if (oldElement.sub == "colorBomb")
            {
                return ElementTypes.ColorBomb;
            }
            
            if (oldElement.sub == "bomb")
            {
                return ElementTypes.Bomb;
            }
            
            // multiCells entries are told apart only by the prefix in sub.
            if (oldElement.type == "multiCells" && !string.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains("BigDropElement_"))
            {
                return ElementTypes.BigDropElement;
            }
            
            if (oldElement.type == "multiCells" && !string.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains("BigCake_"))
            {
                return ElementTypes.BigGoal;
            }
            
            if (oldElement.type == "multiCells" && !string.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains("BoxOfSweets_"))
            {
                return ElementTypes.BoxOfSweets;
            }
            
            if (oldElement.type == "goals")
            {
                return ElementTypes.DropElement;
            }
            
            if (oldElement.type == "obstacle" && oldElement.sub == "BeachBall")
            {
                return ElementTypes.Ball;
            }
            
            if (oldElement.type == "obstacle" && !string.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains("Brick_"))
            {
                return ElementTypes.StaticBlocker;
            }
            
            if (oldElement.type == "obstacle" && oldElement.sub == "Bubble")
            {
                return ElementTypes.Bubble;
            }
            
            if (oldElement.type == "obstacle" && oldElement.sub == "FishingCupcake")
            {
                return ElementTypes.ColoredBall;
            }
            
            // Catches FishingCupcake subs under any non-empty type, not only obstacle.
            if (!string.IsNullOrEmpty(oldElement.type) && !string.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains("FishingCupcake"))
            {
                return ElementTypes.ColoredBall;
            }
            
            if (oldElement.type == "obstacle" && oldElement.sub == "Cherry")
            {
                return ElementTypes.ClayAim;
            }
            
            // SpongeCakeEmpty_ does not contain SpongeCake_, so this check does not shadow the
            // ClayEmpty check below it.
            if (oldElement.type == "obstacle" && !string.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains("SpongeCake_"))
            {
                return ElementTypes.Clay;
            }
            
            if (oldElement.type == "obstacle" && !string.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains("SpongeCakeEmpty_"))
            {
                return ElementTypes.ClayEmpty;
            }
            
            if (oldElement.type == "obstacle" && oldElement.sub == "Chocolate")
            {
                return ElementTypes.Chocolate;
            }
            
            if (oldElement.type == "obstacle" && !string.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains("Jelly_"))
            {
                return ElementTypes.Cage;
            }
            
            if (oldElement.type == "obstacle" && oldElement.sub == "ColorEgg")
            {
                return ElementTypes.ColoredBall2;
            }
            
            if (oldElement.type == "ufo")
            {
                return ElementTypes.Ufo;
            }
            
            if (oldElement.type == "obstacle" && oldElement.sub == "Pearl")
            {
                return ElementTypes.SuitCase;
            }
            
                if (oldElement.type == "endGoals" )
            {
                return ElementTypes.EndGoals;
            }
            
            if (oldElement.type == "endDropMultiCell")
            {
                return ElementTypes.EndGoalsBigDrop;
            }
            
            //Проверка на фейерверки
            if (!string.IsNullOrEmpty(oldElement.type) && !string.IsNullOrEmpty(oldElement.sub))
            {
                // ToString on the enum gives the member name, so the sub must contain Fireworks
                // with exactly this casing.
                if (oldElement.sub.Contains(ElementTypes.Fireworks.ToString()))
                {
                    return ElementTypes.Fireworks;
                }
            }

            //Проверка на часики
            if (!string.IsNullOrEmpty(oldElement.type) && !string.IsNullOrEmpty(oldElement.sub))
            {
                // Same name-based match for Clock; it is tried after Fireworks, so a sub
                // containing both names gives Fireworks.
                if (oldElement.sub.Contains(ElementTypes.Clock.ToString()))
                {
                    return ElementTypes.Clock;
                }
            }

            return ElementTypes.None;
        }
    }
}
