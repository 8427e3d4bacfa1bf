/*
 * Maps one legacy level element, described by its type, sub and color strings, onto a new
 * Data.Element. Convert walks a fixed, ordered chain of string tests and hands the first match to
 * a private builder. The builders read colors with a case-insensitive Enum.Parse and numeric
 * suffixes with Int32.Parse, so malformed text throws instead of falling through. Input that
 * matches no test yields null. The class keeps no state besides constants, so calls can come in
 * any order.
 */
using Match2.Data;
using Match2.Legacy;
using System;

namespace Match2.Converter
{
    public class ElementConverter : IElementConverter
    {
        /// <summary>
        /// Keys compared against the legacy type or sub strings. Values ending in an underscore are
        /// prefixes: the builder for that element strips the prefix from sub and parses what
        /// remains as an integer.
        /// </summary>
        public const string CELL = "cell";
        public const string EMPTY_CELL = "emptyCell";
        public const string MULTI_CELL = "multiCells";
        public const string BIG_DROP_ELEMENT = "BigDropElement_";
        public const string BIG_CAKE = "BigCake_";
        public const string BOX_OF_SWEETS = "BoxOfSweets_";
        public const string GOALS = "goals";
        public const string OBSTACLE = "obstacle";
        public const string GENERATOR = "generator";
        public const string BEACH_BALL = "BeachBall";
        public const string BRICK = "Brick_";
        public const string BUBBLE = "Bubble";
        public const string FISHING_CUPCAKE = "FishingCupcake";
        public const string CHERRY = "Cherry";
        public const string SPONGE_CAKE = "SpongeCake_";
        public const string SPONGE_CAKE_EMPTY = "SpongeCakeEmpty_";
        public const string CHOCOLATE = "Chocolate";
        public const string JELLY = "Jelly_";
        public const string COLOR_EGG = "ColorEgg";
        public const string UFO = "ufo";
        public const string PEARL = "Pearl";
        public const string END_GOALS = "endGoals";
        public const string END_DROP_MULTICELL = "endDropMultiCell";
        public const string LINE_VERT = "lineVert";
        public const string LINE_HOR = "lineHor";
        public const string COLOR_BOMB = "colorBomb";
        public const string BOMB = "bomb";
        public const string CLOCK = "Clock_";
        public const string GENERATOR_AIM = "Aim";
        public const string TELEPORT_IN = "teleportIn";
        public const string TELEPORT_OUT = "teleportOut";
        /// <summary>
        /// This prefix contains BOX_OF_SWEETS as a substring, so Convert must test it before
        /// BOX_OF_SWEETS, or every same box would be built as a plain box.
        /// </summary>
        public const string SAME_BOX_OF_SWEETS = "SameBoxOfSweets_";
        public const string COLORED_CRATE = "ColoredCrate_";
        public const string FIREWORKS = "Fireworks_";
        /// <summary>
        /// Same text as BUBBLE; the two are told apart only by the type being generator rather than
        /// obstacle.
        /// </summary>
        public const string GENERATOR_BUBBLE = "Bubble";
        public const string WALL = "wall";
        public const string DETONATOR = "detonator";
        public const string ADDITIONALMOVES = "additionalMoves";

        public ElementConverter()
        {
        }

        /// <summary>
        /// The first test that matches wins, so order matters. A cell type becomes a plain cell
        /// whatever its sub, and the emptyCell, lineVert, lineHor, colorBomb and bomb subs are
        /// honoured for any other type. Equality tests need the exact text, while the Contains
        /// tests accept a prefix followed by a number, such as Brick_2. Input matching no test
        /// returns null rather than throwing.
        /// </summary>
        public Data.Element Convert(LegacyElement.TypeName oldElement)
        {
            if (oldElement.type == CELL)
            {
                return ConvertToCellElement(oldElement);
            }
            else if (oldElement.type == EMPTY_CELL || oldElement.sub == EMPTY_CELL)
            {
                return ConvertToDisabledCell();
            }
            else if (oldElement.sub == LINE_VERT)
            {
                return ConvertToLineVertical();
            }
            else if (oldElement.sub == LINE_HOR)
            {
                return ConvertToLineHorizontal();
            }
            else if (oldElement.sub == COLOR_BOMB)
            {
                return ConvertToColorBomb(oldElement);
            }
            else if (oldElement.sub == BOMB)
            {
                return ConvertToBomb();
            }
            else if (oldElement.type == MULTI_CELL && !String.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains(BIG_DROP_ELEMENT))
            {
                return ConvertToBigDropElement(oldElement);
            }
            else if (oldElement.type == MULTI_CELL && !String.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains(BIG_CAKE))
            {
                return ConvertToBigGoalElement(oldElement);
            }
            else if (oldElement.type == MULTI_CELL && !String.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains(SAME_BOX_OF_SWEETS))
            {
                // Must stay ahead of the BoxOfSweets test below, since a sub such as
                // SameBoxOfSweets_0 also contains BoxOfSweets_.
                return ConvertToSameBoxOfSweets(oldElement);
            }
            else if (oldElement.type == MULTI_CELL && !String.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains(BOX_OF_SWEETS))
            {
                return ConvertToBoxOfSweets(oldElement);
            }
            else if (oldElement.type == GOALS)
            {
                return ConvertToDropElement();
            }
            else if (oldElement.type == OBSTACLE && oldElement.sub == BEACH_BALL)
            {
                return ConvertToBeachBall();
            }
            else if (oldElement.type == OBSTACLE && !String.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains(BRICK))
            {
                return ConvertToStaticBlocker(oldElement);
            }
            else if (oldElement.type == OBSTACLE && oldElement.sub == BUBBLE)
            {
                return ConvertToBubble();
            }
            else if (oldElement.type == OBSTACLE && oldElement.sub == FISHING_CUPCAKE)
            {
                return ConvertToColoredBall(oldElement);
            }
            else if (oldElement.type == OBSTACLE && oldElement.sub == CHERRY)
            {
                return ConvertToClayAim();
            }
            else if (oldElement.type == OBSTACLE && !String.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains(SPONGE_CAKE))
            {
                // SpongeCakeEmpty_ does not contain SpongeCake_, so this Clay test never captures
                // the empty variant handled next.
                return ConvertToClay(oldElement);
            }
            else if (oldElement.type == OBSTACLE && !String.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains(SPONGE_CAKE_EMPTY))
            {
                return ConvertToClayEmpty(oldElement);
            }
            else if (oldElement.type == OBSTACLE && oldElement.sub == CHOCOLATE)
            {
                return ConvertToChocolate();
            }
            else if (oldElement.type == OBSTACLE && !String.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains(JELLY))
            {
                return ConvertToCage(oldElement);
            }
            else if (oldElement.type == OBSTACLE && oldElement.sub == COLOR_EGG)
            {
                return ConvertToColoredBall2(oldElement);
            }
            else if (oldElement.type == UFO)
            {
                return ConvertToUfo();
            }
            else if (oldElement.type == OBSTACLE && oldElement.sub == PEARL)
            {
                return ConvertToSuitCase();
            }
            else if (oldElement.type == OBSTACLE && !String.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains(CLOCK))
            {
                return ConvertToClock(oldElement);
            }
            else if (oldElement.type == GENERATOR && oldElement.sub == GENERATOR_AIM)
            {
                return ConvertToGeneratorAim();
            }
            else if (oldElement.type == TELEPORT_IN || oldElement.type == TELEPORT_OUT)
            {
                return ConvertToTeleport(oldElement);
            }
            else if (oldElement.type == OBSTACLE && !String.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains(COLORED_CRATE))
            {
                return ConvertToColoredCrate(oldElement);
            }
            else if (oldElement.type == OBSTACLE && !String.IsNullOrEmpty(oldElement.sub) && oldElement.sub.Contains(FIREWORKS))
            {
                return ConvertToFireworks(oldElement);
            }
            else if (oldElement.type == GENERATOR && oldElement.sub == GENERATOR_BUBBLE)
            {
                // Only reached for a generator type, because an obstacle with sub Bubble was
                // already taken by the Bubble test above.
                return ConvertToGeneratorBubble();
            }
            else if (oldElement.type == WALL)
            {
                return ConvertToWall(oldElement);
            }
            else if (oldElement.type == DETONATOR)
            {
                return ConvertToDetonator(oldElement);
            }
            else if (oldElement.type.Contains(ADDITIONALMOVES))
            {
                // A substring test on the type itself, so a type such as additionalMoves5 matches
                // and carries its count in the type text rather than in sub.
                return ConvertToAdditionalMoves(oldElement);
            }
            else if (oldElement.type == END_GOALS)
            {
                return ConvertToEndGoals();
            }
            else if (oldElement.type == END_DROP_MULTICELL)
            {
                return ConvertToBigDropEndGoals();
            }
            return null;
        }

        private Data.Element ConvertToCellElement(LegacyElement.TypeName oldElement)
        {
            // A null or empty color means ElementColors.Random for cells, whereas the other
            // colored builders fall back to ElementColors.None. Enum.Parse ignores case and throws
            // ArgumentException for a name that ElementColors lacks.
            var color = String.IsNullOrEmpty(oldElement.color) ? ElementColors.Random : (ElementColors)Enum.Parse(typeof(ElementColors), oldElement.color, true);
            return new Data.Element(ElementTypes.Cell, color);
        }

        private Data.Element ConvertToDisabledCell()
        {
            return new Data.Element(ElementTypes.DisabledCellPassable);
        }

        private Data.Element ConvertToLineVertical()
        {
            return new Data.Element(ElementTypes.LineVert);
        }

        private Data.Element ConvertToLineHorizontal()
        {
            return new Data.Element(ElementTypes.LineHor);
        }

        private Data.Element ConvertToBomb()
        {
            return new Data.Element(ElementTypes.Bomb);
        }

        private Data.Element ConvertToColorBomb(LegacyElement.TypeName oldElement)
        {
            var color = String.IsNullOrEmpty(oldElement.color) ? ElementColors.None : (ElementColors)Enum.Parse(typeof(ElementColors), oldElement.color, true);
            return new Data.Element(ElementTypes.ColorBomb, color);
        }

        private Data.Element ConvertToBigDropElement(LegacyElement.TypeName oldElement)
        {
            // Replace strips the prefix: BigDropElement_0 leaves 0 and BigDropElement_3 leaves 3.
            // Text that is not an integer makes Int32.Parse throw FormatException.
            var value = oldElement.sub.Replace(BIG_DROP_ELEMENT, String.Empty);
            var i = Int32.Parse(value);
            // Only suffix 0 yields the real element, with secondColumn and secondRow both 2. Every
            // other suffix yields an ElementTypes.None element with zeroed fields. BigCake,
            // BoxOfSweets and SameBoxOfSweets follow the same rule.
            if(i == 0)
            {
                return new Match2.Data.Element(ElementTypes.BigDropElement, countValue: i, secondColumn: 2, secondRow: 2);
            }
            else
            {
                return new Match2.Data.Element(ElementTypes.None, countValue: 0, secondColumn: 0, secondRow: 0);
            }
        }

        private Data.Element ConvertToBigGoalElement(LegacyElement.TypeName oldElement)
        {
            var value = oldElement.sub.Replace(BIG_CAKE, String.Empty);
            var i = Int32.Parse(value);
            if (i == 0)
            {
                // countValue parses the same text again, so inside this branch it is always 0.
                return new Match2.Data.Element(ElementTypes.BigGoal, countValue: Int32.Parse(value), secondColumn: 2, secondRow: 2);
            }
            else
            {
                return new Match2.Data.Element(ElementTypes.None, countValue: 0, secondColumn: 0, secondRow: 0);
            }
        }

        private Data.Element ConvertToBoxOfSweets(LegacyElement.TypeName oldElement)
        {
            var value = oldElement.sub.Replace(BOX_OF_SWEETS, String.Empty);
            var i = Int32.Parse(value);
            if (i == 0)
            {
                return new Match2.Data.Element(ElementTypes.BoxOfSweets, countValue: Int32.Parse(value), secondColumn: 2, secondRow: 2);
            }
            else
            {
                return new Match2.Data.Element(ElementTypes.None, countValue: 0, secondColumn: 0, secondRow: 0);
            }
        }

        private Data.Element ConvertToDropElement()
        {
            return new Data.Element(ElementTypes.DropElement);
        }

        private Data.Element ConvertToBeachBall()
        {
            return new Data.Element(ElementTypes.Ball);
        }

        private Data.Element ConvertToStaticBlocker(LegacyElement.TypeName oldElement)
        {
            var value = oldElement.sub.Replace(BRICK, String.Empty);
            // For example, Brick_2 gives a StaticBlocker with countValue 2.
            return new Data.Element(ElementTypes.StaticBlocker, countValue: Int32.Parse(value));
        }

        private Data.Element ConvertToBubble()
        {
            return new Data.Element(ElementTypes.Bubble);
        }

        private Data.Element ConvertToColoredBall(LegacyElement.TypeName oldElement)
        {
            // A missing color leaves ElementColors.None here, not Random as for cells.
            var color = String.IsNullOrEmpty(oldElement.color) ? ElementColors.None : (ElementColors)Enum.Parse(typeof(ElementColors), oldElement.color, true);
            return new Data.Element(ElementTypes.ColoredBall, color);
        }

        private Data.Element ConvertToClayEmpty(LegacyElement.TypeName oldElement)
        {
            // For example, SpongeCakeEmpty_1 gives a ClayEmpty with countValue 1.
            var value = oldElement.sub.Replace(SPONGE_CAKE_EMPTY, String.Empty);
            return new Data.Element(ElementTypes.ClayEmpty, countValue: Int32.Parse(value));
        }

        private Data.Element ConvertToClay(LegacyElement.TypeName oldElement)
        {
            var value = oldElement.sub.Replace(SPONGE_CAKE, String.Empty);
            // For example, SpongeCake_2 gives a Clay with countValue 2.
            return new Data.Element(ElementTypes.Clay, countValue: Int32.Parse(value));
        }

        private Data.Element ConvertToClayAim()
        {
            return new Data.Element(ElementTypes.ClayAim);
        }

        private Data.Element ConvertToChocolate()
        {
            return new Data.Element(ElementTypes.Chocolate);
        }

        private Data.Element ConvertToCage(LegacyElement.TypeName oldElement)
        {
            var value = oldElement.sub.Replace(JELLY, String.Empty);
            // The Jelly_ prefix is stripped, so Jelly_2 gives a Cage with countValue 2.
            return new Data.Element(ElementTypes.Cage, countValue: Int32.Parse(value));
        }

        private Data.Element ConvertToColoredBall2(LegacyElement.TypeName oldElement)
        {
            var color = String.IsNullOrEmpty(oldElement.color) ? ElementColors.None : (ElementColors)Enum.Parse(typeof(ElementColors), oldElement.color, true);
            return new Data.Element(ElementTypes.ColoredBall2, color);
        }

        private Data.Element ConvertToUfo()
        {
            return new Data.Element(ElementTypes.Ufo);
        }

        private Data.Element ConvertToSuitCase()
        {
            return new Data.Element(ElementTypes.SuitCase);
        }

        private Data.Element ConvertToClock(LegacyElement.TypeName oldElement)
        {
            var value = oldElement.sub.Replace(CLOCK, String.Empty);
            // The number after Clock_ becomes the countValue, so Clock_5 gives 5.
            return new Data.Element(ElementTypes.Clock, countValue: Int32.Parse(value));
        }

        private Data.Element ConvertToGeneratorAim()
        {
            return new Data.Element(ElementTypes.Generator);
        }

        private Data.Element ConvertToGeneratorBubble()
        {
            return new Data.Element(ElementTypes.GeneratorBubble);
        }

        private Data.Element ConvertToTeleport(LegacyElement.TypeName oldElement)
        {
            // The element is TeleportOut only when the type is exactly teleportOut and TeleportIn
            // otherwise. The whole sub must be an integer: sub 4 gives TeleportIndex 4, and a null
            // sub makes Int32.Parse throw ArgumentNullException.
            var element = new Data.Element(ElementTypes.Teleport)
            {
                TeleportType = oldElement.type == TELEPORT_OUT ? Match2.Data.TeleportType.TeleportOut : Match2.Data.TeleportType.TeleportIn,
                TeleportIndex = Int32.Parse(oldElement.sub)
            };
            return element;
        }

        private Data.Element ConvertToSameBoxOfSweets(LegacyElement.TypeName oldElement)
        {
            // The color is parsed before the index check, so an unknown color name throws even for
            // parts that would become None.
            var color = String.IsNullOrEmpty(oldElement.color) ? ElementColors.None : (ElementColors)Enum.Parse(typeof(ElementColors), oldElement.color, true);
            var value = oldElement.sub.Replace(SAME_BOX_OF_SWEETS, String.Empty);
            var i = Int32.Parse(value);
            if (i == 0)
            {
                return new Match2.Data.Element(ElementTypes.SameBoxOfSweets, color, Int32.Parse(value), null, 2, 2);
            }
            else
            {
                return new Match2.Data.Element(ElementTypes.None, countValue: 0, secondColumn: 0, secondRow: 0);
            }
        }

        private Data.Element ConvertToColoredCrate(LegacyElement.TypeName oldElement)
        {
            var color = String.IsNullOrEmpty(oldElement.color) ? ElementColors.None : (ElementColors)Enum.Parse(typeof(ElementColors), oldElement.color, true);
            var value = oldElement.sub.Replace(COLORED_CRATE, String.Empty);
            // ColoredCrate_3 gives count 3 alongside the parsed color, or alongside None when
            // color is empty.
            return new Data.Element(ElementTypes.ColoredCrate, color, Int32.Parse(value));
        }

        private Data.Element ConvertToFireworks(LegacyElement.TypeName oldElement)
        {
            var value = oldElement.sub.Replace(FIREWORKS, String.Empty);
            // The number after Fireworks_ becomes the countValue, so Fireworks_4 gives 4.
            return new Data.Element(ElementTypes.Fireworks, countValue: Int32.Parse(value));
        }

        private Data.Element ConvertToEndGoals()
        {
            return new Data.Element(ElementTypes.EndGoals);
        }

        private Data.Element ConvertToBigDropEndGoals()
        {
            return new Data.Element(ElementTypes.EndGoalsBigDrop);
        }

        private Data.Element ConvertToWall(LegacyElement.TypeName oldElement)
        {
            var element = new Data.Element(ElementTypes.Wall);

            int side = 0;
            // TryParse leaves side at 0 when it fails, so a null or non-numeric sub gives 0
            // instead of throwing.
            int.TryParse(oldElement.sub, out side);

            // The wall side is stored in the TeleportIndex field, so sub 3 gives TeleportIndex 3.
            element.TeleportIndex = side;

            return element;
        }

        private Data.Element ConvertToDetonator(LegacyElement.TypeName oldElement)
        {
            var color = String.IsNullOrEmpty(oldElement.color) ? ElementColors.None : (ElementColors)Enum.Parse(typeof(ElementColors), oldElement.color, true);
            // Numbers are read by underscore position in sub: separator 0 holds the child count,
            // separator 1 the id kept in TeleportIndex, and separator 2 the value kept in
            // WallMatchCount. For a sub of x_0_7_4 this gives countChild 0, commanId 7 and walls
            // 4. A number that cannot be found comes back as -1.
            int commanId = GetIntAfterSeparator(oldElement.sub, 1);
            int walls = GetIntAfterSeparator(oldElement.sub, 2);
            int countChild = GetIntAfterSeparator(oldElement.sub, 0);
            // countChild 0 builds the main detonator, with secondColumn and secondRow 2, the id
            // and the wall count. Any other value builds a DetonatorChild that keeps only the
            // color and the id. That includes -1, which a sub with no underscore returns.
            if (countChild == 0)
            {
                return new Data.Element(ElementTypes.Detonator, color, countChild, secondColumn: 2, secondRow: 2) { TeleportIndex = commanId, WallMatchCount = walls };
            }
            else
            {
                return new Data.Element(ElementTypes.DetonatorChild, color) { TeleportIndex = commanId };
            }
        }

        private static Data.Element ConvertToAdditionalMoves(LegacyElement.BaseName oldElement)
        {
            // The pattern requires digits at the very end of type. Without them the method throws
            // NotSupportedException, unlike Convert, which returns null for unknown input.
            if (!global::System.Text.RegularExpressions.Regex.IsMatch(oldElement.type, @"\d+$"))
            {
                throw new NotSupportedException(string.Format("Type {0} don't contains count of moves in the end of type!", oldElement.type));
            }
            // additionalMoves5 gives 5, and additionalMoves12 gives 12. A run of digits beyond the
            // Int32 range makes int.Parse throw OverflowException.
            int countValue = int.Parse(global::System.Text.RegularExpressions.Regex.Match(oldElement.type, @"\d+$").ToString());
            return new Data.Element(ElementTypes.AdditionalMoves) { CountValue = countValue };
        }

        /// <summary>
        /// Returns the integer formed by the digits right after the underscore at zero-based
        /// position searchSeparatorIndex, or -1. value must not be null, since ToCharArray is
        /// called on it before any check.
        /// </summary>
        private int GetIntAfterSeparator(string value, int searchSeparatorIndex)
        {
            var chars = value.ToCharArray();
            var divederCounter = 0;
            for (var i = 0; i < chars.Length; i++)
            {
                if (chars[i].ToString() == "_")
                {
                    // The counter grows only on non-matching underscores. When the target
                    // underscore has no digit after it, the counter stays put and the next
                    // underscore is tried as the target. So asking for index 0 on x__5 returns 5.
                    if (divederCounter == searchSeparatorIndex)
                    {
                        var digits = new global::System.Collections.Generic.List<char>();
                        // Collects only the unbroken run of digits after the underscore, and the
                        // first non-digit ends it. For example, _12a yields 12.
                        for (var j = i + 1; j < chars.Length; j++)
                        {
                            if (Char.IsDigit(chars[j]))
                            {
                                digits.Add(chars[j]);
                            }
                            else
                            {
                                break;
                            }
                        }

                        int number = 0;
                        // An empty run, or one too long for Int32, fails TryParse, and the scan
                        // moves on to later underscores.
                        if (Int32.TryParse(new String(digits.ToArray()), out number))
                        {
                            return number;
                        }
                    }
                    else
                    {
                        divederCounter++;
                    }
                }
            }
            // Returns -1 when the target underscore is never reached, or when no underscore at or
            // after it is followed by digits.
            return -1;
        }
    }
}
