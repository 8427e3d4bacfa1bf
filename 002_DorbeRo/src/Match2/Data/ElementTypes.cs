namespace Match2.Data
{
    /// <summary>
    /// Kind of a board piece, as level files and the board systems name it.
    /// </summary>
    public enum ElementTypes
    {
        None,
        Cell,
        EmptyCell,
        DisabledCellPassable,
        DisabledCellNotPassable,
        Regular,
        Cube,
        LineHor,
        LineVert,
        Bomb,
        ColorBomb,
        Fireworks,
        DropElement,
        BigDropElement,
        EndGoals,
        EndGoalsBigDrop,
        BigGoal,
        Ball,
        ColoredBall,
        ColoredBall2,
        ColoredCrate,
        BoxOfSweets,
        SameBoxOfSweets,
        Bubble,
        Cage,
        Chocolate,
        Clay,
        ClayAim,
        ClayEmpty,
        Clock,
        Detonator,
        DetonatorChild,
        Generator,
        GeneratorBubble,
        StaticBlocker,
        SuitCase,
        SuperCell,
        Teleport,
        Ufo,
        Wall,
        AdditionalMoves
    }

    /// <summary>
    /// Colour of a board piece. Rnd is another name of Random: a colour the board picks.
    /// </summary>
    public enum ElementColors
    {
        None,
        Red,
        Blue,
        Green,
        Purple,
        Yellow,
        Orange,
        Random,
        Rnd = Random,
        FromGroupColor
    }

    /// <summary>
    /// Side of a teleport pair; TeleportIn and TeleportOut are other names of Enter and Exit.
    /// </summary>
    public enum TeleportType
    {
        Enter,
        Exit,
        TeleportIn = Enter,
        TeleportOut = Exit
    }
}
