/*
 * Plays a staggered projectile animation for each registered target, built from DOTween sequences.
 * Callers register targets with AddTarget and then call Animate. Animate builds one per-target
 * sequence (spawn, spawn callback, fly, hit, hit callback) and inserts each into a main sequence,
 * offset by the target's index. IsAnimating turns true in Animate and false when the main sequence
 * completes or when Skip runs. Views are taken from a queue that Init fills, or newly created when
 * the queue is empty, and the views handed out are tracked for Skip to destroy.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class RemainingMovesAnimator : MonoBehaviour, IRemainingMovesAnimator
{
    private const float MIN_ANIMATION_DURATION = 0.01f;
 
    [SerializeField]
    private GameObject _projectileViewPrototype;

    [SerializeField]
    private int _initialPoolSize = 20;

    [SerializeField]
    private float _mainAnimationDurationBlendingFactor = 1f;

    [Range(MIN_ANIMATION_DURATION, 1f)]
    [SerializeField]
    private float _projectilesAnimationsBlendingFactor = 1f;
    private Sequence _mainSequence;
    
    /// <summary>
    /// Holds the same sequence as _mainSequence but is not cleared by AnimationDuration, so Skip
    /// can still kill the sequence after the duration has been read.
    /// </summary>
    private Sequence _mainSequenceTemp;

    private readonly Queue<IRemainingMovesProjectileView> _viewsPool = new Queue<IRemainingMovesProjectileView>();
    private readonly List<TargetData> _targetsData = new List<TargetData>();

    public static IRemainingMovesAnimator Instance { get; private set; }
    /// <summary>
    /// Returns the main sequence length scaled by the blending factor, e.g. 2s × 0.8 = 1.6s.
    /// Reading it clears _mainSequence, so a second read returns 0 until Animate runs again.
    /// </summary>
    public float AnimationDuration
    {
        get
        {
            var duration = _mainSequence != null
                ? _mainSequence.Duration() * _mainAnimationDurationBlendingFactor
                : 0;
            _mainSequence = null;
            return duration;
        }
    }
    public bool IsAnimating { get; private set; }
    private List<IRemainingMovesProjectileView> _activeInstances = new List<IRemainingMovesProjectileView>();
    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    public void Init()
    {
        // Pre-creates _initialPoolSize hidden views and queues them, so the first Animate calls
        // need not instantiate.
        for (var i = 0; i < _initialPoolSize; i++)
        {
            RetrieveViewInstance(CreateViewInstance());
        }
    }

    public void DeInit()
    {
        // Empties the queue and the target list only. It neither destroys the pooled GameObjects
        // nor stops running sequences.
        _viewsPool.Clear();
        _targetsData.Clear();
    }

    public void AddTarget(Vector3 initialPosition, TargetLocation location, Action onSpawnCallback, Action onHitCallback)
    {
        _targetsData.Add(new TargetData(initialPosition, location, onSpawnCallback, onHitCallback));
    }

    public void Skip()
    {
        _mainSequence?.Kill();
        
        if (_mainSequenceTemp != null)
        {
            _mainSequenceTemp.Kill();
            DOTween.Kill(_mainSequenceTemp);
        }

        // Tweens on each view and its transform are killed before its GameObject is destroyed, so
        // none of them keeps driving a destroyed object.
        foreach (var repeatingDeal in _activeInstances)
        {
            if (repeatingDeal != null)
            {
                // The cast requires every projectile view implementation to be a MonoBehaviour.
                var inst = (MonoBehaviour)repeatingDeal;

                inst.DOKill();
                inst.gameObject.transform.DOKill();
                
                Destroy(((MonoBehaviour)repeatingDeal).gameObject);
            }
            
        }
        _activeInstances.Clear();
        IsAnimating = false;
    }

    public void Animate()
    {
        IsAnimating = true;
        _mainSequence = DOTween.Sequence();
        // _targetsData is not cleared here, so a later Animate call also replays every target
        // added earlier.
        for (var i = 0; i < _targetsData.Count; i++)
        {
            var targetData = _targetsData[i];
            var projectile = GetViewInstance();

            // Steps are appended in order, so each target's hit callback comes after its fly and
            // hit steps.
            var trialSequence = DOTween.Sequence();
            trialSequence.Append(AnimatorUtils.GenerateContiniousDelayedCallSequence(MIN_ANIMATION_DURATION,
                projectile.SpawnDuration, () => { projectile.Spawn(targetData.InitialPosition); }));
            trialSequence.Append(
                AnimatorUtils.GenerateContiniousDelayedCallSequence(MIN_ANIMATION_DURATION, MIN_ANIMATION_DURATION,
                    () => { targetData.RaiseOnSpawnCallback(); }));
            trialSequence.Append(AnimatorUtils.GenerateContiniousDelayedCallSequence(MIN_ANIMATION_DURATION,
                projectile.CalculateFlyDuration(targetData.InitialPosition, targetData.Location.Position),
                () => { projectile.Fly(targetData.Location); }));
            trialSequence.Append(AnimatorUtils.GenerateContiniousDelayedCallSequence(MIN_ANIMATION_DURATION,
                projectile.HitDuration,
                () => { projectile.Hit(); }));
            trialSequence.Append(
                AnimatorUtils.GenerateContiniousDelayedCallSequence(MIN_ANIMATION_DURATION, MIN_ANIMATION_DURATION,
                    () => { targetData.RaiseOnHitCallback(); }));

            // Staggers start times by index: with a factor of 0.5, three targets start at 0, 0.5
            // and 1.0 seconds.
            _mainSequence.Insert(i * _projectilesAnimationsBlendingFactor, trialSequence);
        }

        _mainSequence.OnComplete(() => { IsAnimating = false; });
        _mainSequenceTemp = _mainSequence;
    }

    private IRemainingMovesProjectileView GetViewInstance()
    {
        IRemainingMovesProjectileView view;
        // When the queue is empty a new instance is created rather than failing. Either way the
        // view is recorded as active.
        if (_viewsPool.Count == 0)
        {
            view = CreateViewInstance();
            
        }
        else
            
        {
            view = _viewsPool.Dequeue();
            
        }
        _activeInstances.Add(view);
        return view; 
    }

    private void RetrieveViewInstance(IRemainingMovesProjectileView view)
    {
        _viewsPool.Enqueue(view);
    }

    private IRemainingMovesProjectileView CreateViewInstance()
    {
        // The copy starts inactive and is reparented under this object at its local origin, so it
        // stays hidden until spawned.
        var projectileViewGO = Instantiate(_projectileViewPrototype);
        projectileViewGO.SetActive(false);
        projectileViewGO.transform.SetParent(transform);
        projectileViewGO.transform.localPosition = Vector3.zero;
        return projectileViewGO.GetComponent<IRemainingMovesProjectileView>();
    }
    
    /// <summary>
    /// Nulls each callback after raising it, so each one fires at most once per target even if its
    /// step runs again.
    /// </summary>
    private class TargetData
    {
        public TargetData(Vector3 initialPosition, TargetLocation location, Action onSpawnCallback, Action onHitCallback)
        {
            InitialPosition = initialPosition;
            Location = location;
            OnSpawnCallback = onSpawnCallback;
            OnHitCallback = onHitCallback;
        }

        public Vector3 InitialPosition { get; private set; }
        public TargetLocation Location { get; private set; }
        public Action OnSpawnCallback { get; private set; }
        public Action OnHitCallback { get; private set; }

        public void RaiseOnSpawnCallback()
        {
            if (OnSpawnCallback != null)
                OnSpawnCallback();
            OnSpawnCallback = null;
        }

        public void RaiseOnHitCallback()
        {
            if (OnHitCallback != null)
                OnHitCallback();
            OnHitCallback = null;
        }
    }
}
