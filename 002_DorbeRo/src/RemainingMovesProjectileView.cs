/*
 * Particle projectile with three states. Spawn places and activates it with only the spawn
 * particles on, Fly switches to the fly particles and moves along a path bent by a middle-point
 * offset, and Hit shows only the hit particles. The offset is chosen at random once and cached, so
 * CalculateFlyDuration and the Fly that follows use the same path. Hit clears the offset so the
 * next flight picks a new one.
 */
using DG.Tweening;
using UnityEngine;

public class RemainingMovesProjectileView : MonoBehaviour, IRemainingMovesProjectileView
{
    [SerializeField]
    private ParticleSystem _spawnParticleSystem;
    [SerializeField]
    private ParticleSystem _flyParticleSystem;
    [SerializeField]
    private ParticleSystem _hitParticleSystem;
    [SerializeField]
    private Vector2 _middlePointOriginMin;
    [SerializeField]
    private Vector2 _middlePointOriginMax;
    [SerializeField]
    private float _flySpeed = 5;
    [SerializeField]
    private Ease _flyEase = Ease.Linear;
    [SerializeField]
    private float _showDuration = 0.01f;
    [SerializeField]
    private float _hideDuration = 0.01f;

    private Vector2 _middlePointOrigin;

    private Vector2 MiddlePointOrigin
    {
        get
        {
            // Zero marks an offset that has not been chosen yet; each axis is then picked between
            // its min and max. The Vector3 converts to a Vector2, dropping z.
            if (_middlePointOrigin == Vector2.zero)
            {
                _middlePointOrigin = new Vector3(
                    Random.Range(_middlePointOriginMin.x, _middlePointOriginMax.x),
                    Random.Range(_middlePointOriginMin.y, _middlePointOriginMax.y));
            }

            return _middlePointOrigin;
        }
        set => _middlePointOrigin = value;
    }
    /// <summary>
    /// Fixed inspector values; they are not derived from particle lifetimes.
    /// </summary>
    public float SpawnDuration => _showDuration;
    public float HitDuration => _hideDuration;

    public void Spawn(Vector3 position)
    {
        transform.position = position;
        gameObject.SetActive(true);
        _spawnParticleSystem.gameObject.SetActive(true);
        _flyParticleSystem.gameObject.SetActive(false);
        _hitParticleSystem.gameObject.SetActive(false);
    }

    public void Fly(TargetLocation location)
    {
        _flyParticleSystem.gameObject.SetActive(true);
        _spawnParticleSystem.gameObject.SetActive(false);
        _hitParticleSystem.gameObject.SetActive(false);

        var path = AnimatorUtils.GenerateFlyPathByMiddlePointOrigin(transform.position,
                                                                       location.Position,
                                                                       MiddlePointOrigin);
        // Recomputed from the same cached offset, so this matches an earlier CalculateFlyDuration
        // from the same position.
        float duration = CalculateFlyDuration(transform.position, location.Position);
        transform.DOPath(
            path,
            duration,
            PathType.CatmullRom,
            PathMode.Full3D);
    }

    public void Hit()
    {
        // Clearing the offset makes the next read of MiddlePointOrigin pick a new random bend.
        MiddlePointOrigin = Vector2.zero;
        _hitParticleSystem.gameObject.SetActive(true);
        _spawnParticleSystem.gameObject.SetActive(false);
        _flyParticleSystem.gameObject.SetActive(false);
    }

    public float CalculateFlyDuration(Vector3 initialPosition, Vector3 targetPosition)
    {
        var path = AnimatorUtils.GenerateFlyPathByMiddlePointOrigin(initialPosition, targetPosition, MiddlePointOrigin);
        float length = AnimatorUtils.CalculatePathLength(path);

        // Example: a 10-unit path at the default speed of 5 takes 2 s.
        return length / _flySpeed;
    }
}
