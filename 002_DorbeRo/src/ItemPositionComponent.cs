/*
 * Components for an entity's previous and current grid cell; the current cell is a primary index,
 * so no two entities may share it.
 */
using Entitas;
using UnityEngine;
using Entitas.CodeGeneration.Attributes;

public class ItemPreviousPosition : IComponent
{
    public Vector2Int Value;
}

[Event(EventTarget.Self)]
public class ItemPositionComponent : IComponent
{
    [PrimaryEntityIndex]
    public Vector2Int Value;
}
