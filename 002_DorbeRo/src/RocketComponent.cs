/*
 * Game-context component holding a rocket's active flag, its direction, and its born and current
 * 2D positions.
 */
using Entitas;
using UnityEngine;

[Game] 
public class RocketComponent : IComponent  
{
    public bool IsActive;
    public Direction Direction;
    public Vector2 BornPosition;
    public Vector2 NowPosition;
}
