/*
 * Projectile view that spawns, flies to a TargetLocation and hits, with durations and flight-time
 * calculation.
 */
using UnityEngine;

public interface IRemainingMovesProjectileView
{
    float SpawnDuration { get; }
    float HitDuration { get; }

    void Spawn(Vector3 position);
    void Fly(TargetLocation location);
    void Hit();

    float CalculateFlyDuration(Vector3 initialPosition, Vector3 targetPosition);
}
