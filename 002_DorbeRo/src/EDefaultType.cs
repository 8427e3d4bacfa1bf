/*
 * Selects which transform component to use: position, rotation or scale.
 */
using UnityEngine;

public enum EDefaultType
{
    Position,
    Rotation,
    Scale
}
