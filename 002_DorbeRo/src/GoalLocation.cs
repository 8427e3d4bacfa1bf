/*
 * Where and how large a flying view should be when it lands.
 */
using UnityEngine;

public struct GoalLocation
{
    public Vector3 Position { get; set; }
    public Vector3 Scale { get; set; }
    public Vector2 SizeDelta { get; set; }
}
