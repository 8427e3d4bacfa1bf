/*
 * Component storing a teleport type, a teleport index and a grid position for an entity.
 */
using Entitas;
using UnityEngine;
using Match2.Data;

public class TeleportComponent : IComponent
{
    public TeleportType Type;
    public int TeleportIndex;
    public Vector2Int Position;
}
