/*
 * Serializable spin settings. Range clamps InterpolateTime to 0–1 in the inspector.
 */
using UnityEngine;
using System;

[Serializable]
public struct TrommelSpinData
{
    public float MaxAnglePerFrame;
    public float RacingDelta;

    [Range(0F, 1F)]
    public float InterpolateTime;
}
