/*
 * Animator for remaining-move projectiles. Each target gets a start position, a location, and
 * spawn and hit callbacks. Skip is also available.
 */
using UnityEngine;
using UnityEngine.UI;

public interface IRemainingMovesAnimator : IAnimator
{
    void Init();
    void DeInit();

    void AddTarget(Vector3 initialPosition,
                    TargetLocation location,
                    System.Action onSpawnCallback,
                    System.Action onHitCallback);
    void Skip();
}
