/*
 * Input-context component carrying one touch position as a Vector2.
 */
using Entitas;
using UnityEngine;

[Input]
public class TouchPositionComponent : IComponent
{
    public Vector2 position;
}
