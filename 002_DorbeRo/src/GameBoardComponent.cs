/*
 * Unique component describing the board: column and row counts, item width and height, and two
 * field corner positions.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Unique]
public class GameBoardComponent : IComponent {
    public int Columns;
    public int Rows;
    public float WidthItem;
    public float HeightItem;
    public Vector2 LeftUpPosField;
    public Vector2 RightDownPosField;
}
