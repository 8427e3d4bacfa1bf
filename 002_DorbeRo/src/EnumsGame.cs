/// <summary>
/// Holds the game's enumerations as nested types; other files in the document use them as field
/// types, for example ColorConditions and TypeColors in the color options read through JSON.
/// </summary>
public class EnumsGame
{
    public enum ColorConditions
    {
        /// <summary>
        /// Lowercase none is the first member with value 0, so an unset ColorConditions field
        /// equals none.
        /// </summary>
        none,
        Moves,
        Cubes,
        Goals,
    }

    public enum MultiCellType
    {
        None,
        BigCake,
        MultiBigCake,
        ColoredMultiBigCake,
        BigDropElement,
    }

    public enum TypeColors
    {
        /// <summary>
        /// rnd is pinned to -1 so the real colors count from zero: blue is 0 and yellow is 5.
        /// </summary>
        rnd = -1,
        blue,
        green,
        orange,
        purple,
        red,
        yellow
    }

    public enum TypeGrop
    {
        cell,
        goals_goals,
        obstacle_Crystal,
        obstacle_BeachBall,
        obstacle_FishingCupcake,
        color_1,
        color_2,
        color_3,
        color_4,
        color_5,
        color_6,
        obstacle_ColorEgg,
        bigDrop_0,
        bigDrop_1,
        none
    }

    public enum TypeItem
    {
        color,
        booster,
        cell,
        remove,
        goals,
        endGoals,
        emptyCell,
        obstacle,
        dropItem,
        dropItemCell,
        teleportIn,
        teleportOut,
        teleportNum,
        /// <summary>
        /// none sits in the middle here with value 13, and later members follow it; inserting an
        /// entry anywhere shifts the numbers of all members after it.
        /// </summary>
        none,
        multiCells,
        endDropMultiCell,
        colorGroup,
    }

    /// <summary>
    /// Список препятствий
    /// </summary>
    public enum TypeObstacle
    {
        BeachBall,
        Bubble,
        Brick,
        Jelly,
        Chocolate,
        Crystal,
        FishingCupcake,
        SpongeCake,
        SpongeCakeEmpty,
        Cherry,
        ColorEgg,
    }

    /// <summary>
    /// Содержит в себе тип усиленных фишек
    /// </summary>
    public enum TypePowerUP
    {
        lineHor,
        lineVert,
        bomb,
        colorBomb,
        line
    }

    public enum TypeRemove
    {
        all,
        booster,
        cell,
        goals,
        endGoals,
        emptyCell,
        obstacle,
        dropItem,
        dropItemCell,
        dropTeleport,
        groupColor,
        multiCells,
        endDropMultiCell,
        colorGroup,
    }
}
