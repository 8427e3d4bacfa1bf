/*
 * Serializable tween settings for the panel tween helpers: a duration, plus either a preset ease
 * or a custom curve.
 */
using DG.Tweening;
using UnityEngine;

[System.Serializable]
public class AnimationProperty
{
    [SerializeField] private AnimationCurve _curve;

    [SerializeField] private Ease _ease;

    [SerializeField] private float _duration;

    public AnimationCurve Curve => _curve;
    public Ease Ease => _ease;
    public float Duration => _duration;
}
