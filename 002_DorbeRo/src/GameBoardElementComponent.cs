/*
 * Component storing the TypeCell value of one board element.
 */
using Entitas;
using UnityEngine;

public class GameBoardElementComponent : IComponent {
    public TypeCell TypeCell;
}
