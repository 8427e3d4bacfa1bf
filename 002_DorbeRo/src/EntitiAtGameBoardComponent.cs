/*
 * Unique component listing board entities and cells, with generated self-events on change;
 * PositionCell and Cell give each cell an X/Y position and a type.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Event(EventTarget.Self), Unique]
public class EntitiAtGameBoardComponent : IComponent {
    public List<GameEntity> Item;
    public List<Cell> Cell;
}

public class PositionCell {
    public int X;
    public int Y;
}

public class Cell {
    public PositionCell Position;
    public TypeCell TypeCell{ get; set; }
}
