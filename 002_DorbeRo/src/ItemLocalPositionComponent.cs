/*
 * Component holding a local 2D position; [EntityIndex] lets entities be looked up by this value,
 * and several may share one value.
 */
using Entitas;
using UnityEngine;
using Entitas.CodeGeneration.Attributes;

public class ItemLocalPositionComponent : IComponent
{
    [EntityIndex]
    public Vector2 Value;
}
