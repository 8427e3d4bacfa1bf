/*
 * Drives one pooled projectile that travels from a board element to a goal icon. Show and Hide
 * fire Animator triggers, and their durations are the clip length times a blend factor, so the
 * caller can schedule around them. Fly moves the object along a three-point Catmull-Rom path while
 * a three-step scale tween enlarges it and then settles it at the goal size. CalculateFlyDuration
 * builds the same path, so the time a caller reserves from the same starting position matches the
 * tween time. Init must be called before Show or Hide.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// В префабе object-pool'а обязательно должен быть дочерний объект ContentObject,
/// в котором находятся все необходимые для отображения компоненты.
/// </summary>
public class ElementToGoalProjectileView : MonoBehaviour, IElementToGoalProjectileView
{
    [SerializeField]
    private GameObject _contentObject;
    [SerializeField]
    private BasicAnimationProperty _showAnimationProperty;
    [SerializeField]
    private BasicAnimationProperty _hideAnimationProperty;
    [SerializeField]
    private FlyAnimationProperty _flyAnimationProperty;

    private Animator _animator;

    /// <summary>
    /// Example: a 0.5 s clip with a factor of 0.6 gives 0.3 s.
    /// </summary>
    public float ShowDuration => _showAnimationProperty.Clip.length * _showAnimationProperty.AnimBlendFactor;
    public float HideDuration => _hideAnimationProperty.Clip.length * _hideAnimationProperty.AnimBlendFactor;
    private float FlySpeed => _flyAnimationProperty.FlySpeed;

    public Vector3 Position
    {
        get => transform.position;
        set => transform.position = value;
    }
    /// <summary>
    /// Used by the pool to find the entry that holds this view.
    /// </summary>
    public int GetInstanceId => gameObject.GetInstanceID();
    public Vector3 Scale
    {
        get => transform.localScale;
        set => transform.localScale = value;
    }

    public void Init() => _animator = GetComponent<Animator>();
    public void DeInit() => _animator = null;

    #region Animation
    public void Show() => _animator.SetTrigger(_showAnimationProperty.AnimTrigger);
    public void Hide() => _animator.SetTrigger(_hideAnimationProperty.AnimTrigger);
    public void Fly(GoalLocation targetLocation)
    {
        var sequence = DOTween.Sequence();

        // The path starts from the current Position, so the duration matches CalculateFlyDuration
        // only if the view has not moved since that was called.
        var positionPath = GenerateFlyPath(targetLocation.Position);
        float flyDuration = CalculateFlyDuration(targetLocation.Position);

        var flyTween = transform.DOPath(positionPath,
                                         flyDuration,
                                         PathType.CatmullRom,
                                         PathMode.Full3D);
        // Ease.Unset means the inspector curve is used instead of a preset ease.
        if (_flyAnimationProperty.Ease != Ease.Unset)
        {
            flyTween.SetEase(_flyAnimationProperty.Ease);
        }
        else
        {
            flyTween.SetEase(_flyAnimationProperty.Curve);

        }
        sequence.Join(flyTween);

        var scaleTweenSequence = DOTween.Sequence();
        // Example: with a 1 s flight and both duration factors at 0.4, the view reaches scale
        // times the primary factor in 0.4 s, scale times the secondary factor in the next 0.4 s,
        // and the goal scale in the last 0.2 s.
        scaleTweenSequence.Append(
            transform.DOScale(
                targetLocation.Scale * _flyAnimationProperty.PrimaryScaleSizeFactor,
                flyDuration * _flyAnimationProperty.PrimaryScaleSizeDurationFactor));
        scaleTweenSequence.Append(
            transform.DOScale(
                targetLocation.Scale * _flyAnimationProperty.SecondaryScaleSizeFactor,
                flyDuration * _flyAnimationProperty.SecondaryScaleSizeDurationFactor));
        scaleTweenSequence.Append(
            transform.DOScale(
                targetLocation.Scale,
                flyDuration * (1 - (_flyAnimationProperty.PrimaryScaleSizeDurationFactor + _flyAnimationProperty.SecondaryScaleSizeDurationFactor))));
        // The scale steps run alongside the movement, so both begin together.
        sequence.Join(scaleTweenSequence);
    }

    private Vector3[] GenerateFlyPath(Vector3 targetPosition)
    {
        var path = new List<Vector3>();
        float middlePointOriginHorizontalFactor = _flyAnimationProperty.MiddlePointOrigin;
        float middlePointHeightVerticalFactor = _flyAnimationProperty.MiddlePointHeight;
        path.Add(Position);

        // The middle point sits at a fraction of the horizontal span and dips below the start
        // height. For example, start (0,0), target (10,5), origin 0.5 and height 2 give a middle
        // point of (5,-2).
        float pathMiddleX = Position.x + ((targetPosition.x - Position.x) * middlePointOriginHorizontalFactor);
        float pathMiddleY = Position.y - middlePointHeightVerticalFactor;
        path.Add(new Vector3(pathMiddleX, pathMiddleY, targetPosition.z));
        path.Add(targetPosition);

        // Every point is moved to z = 0, so the flight and its measured length stay on one plane.
        for (int i = 0; i < path.Count; i++)
        {
            Vector3 p = path[i];
            path[i] = new Vector3(p.x, p.y, 0);
        }

        return path.ToArray();
    }
    public float CalculateFlyDuration(Vector3 targetPosition)
    {
        var path = GenerateFlyPath(targetPosition);
        float length = AnimatorUtils.CalculatePathLength(path);

        // Duration grows with path length: 12 units at speed 6 takes 2 s.
        return length / FlySpeed;
    }
    /// <summary>
    /// Turns only the content child on or off; the Animator and transform keep working while it is
    /// hidden.
    /// </summary>
    public void SetContentVisible(bool state) => _contentObject.SetActive(state);
    #endregion

    #region Animation property classes
    [System.Serializable]
    private class BasicAnimationProperty
    {
        [SerializeField]
        private string _animTrigger;
        [SerializeField]
        private AnimationClip _clip;
        [SerializeField, Range(0.01f, 1f)]
        private float _animBlendFactor = 1f;

        public string AnimTrigger => _animTrigger;
        public AnimationClip Clip => _clip;
        public float AnimBlendFactor => _animBlendFactor;
    }
    [System.Serializable]
    private class FlyAnimationProperty
    {
        [SerializeField]
        private AnimationCurve _curve;
        [SerializeField]
        private Ease _ease;
        [SerializeField, Range(0.01f, 500f)]
        private float _flySpeed;
        [SerializeField, Range(0.01f, 1f)]
        private float _middlePointOrigin;
        [SerializeField, Range(0.01f, 10f)]
        private float _middlePointHeight;
        [SerializeField, Range(0.01f, 5f)]
        private float _primaryScaleSizeFactor = 1.5f;
        [SerializeField, Range(0.01f, 1f)]
        private float _primaryScaleSizeDurationFactor = 0.4f;
        [SerializeField, Range(0.01f, 5f)]
        private float _secondaryScaleSizeFactor = 1.5f;
        [SerializeField, Range(0.01f, 1f)]
        private float _secondaryScaleSizeDurationFactor = 0.4f;

        public AnimationCurve Curve => _curve;
        public Ease Ease => _ease;
        public float MiddlePointOrigin => _middlePointOrigin;
        public float MiddlePointHeight => _middlePointHeight;
        public float FlySpeed => _flySpeed;
        public float PrimaryScaleSizeFactor => _primaryScaleSizeFactor;
        public float PrimaryScaleSizeDurationFactor => _primaryScaleSizeDurationFactor;
        public float SecondaryScaleSizeFactor => _secondaryScaleSizeFactor;
        public float SecondaryScaleSizeDurationFactor => _secondaryScaleSizeDurationFactor;
    }
    #endregion
}
