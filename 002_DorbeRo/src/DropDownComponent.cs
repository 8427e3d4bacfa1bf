/*
 * Game-context component holding an element type, an active flag and a 2D drop point.
 */
using Entitas;
using Match2.Data;
using UnityEngine;

[Game] 
public class DropDownComponent : IComponent
{
    public ElementTypes ElementTypes;
    public bool IsActive;
    public Vector2 DropDownPoint;
}
