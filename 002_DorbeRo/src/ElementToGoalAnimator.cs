/*
 * Collects matched board elements into a queue and, when Animate runs, builds one DOTween timeline
 * in which a pooled projectile view appears at each element and flies to the top-panel goal with
 * the same type and color. AddToQueue snapshots each element's position and world-scaled size.
 * Animate turns the queue into two index-aligned lists, one of views and one of goal locations,
 * schedules staggered show and fly sub-sequences, and then clears the queue. Each view goes back
 * to the pool from its hide callback. The static Instance is set in Awake, and AnimationDuration
 * reports the last built timeline once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class ElementToGoalAnimator : MonoBehaviour, IElementToGoalAnimator, IAnimator
{
    /// <summary>
    /// Passed as the first argument of every GenerateContiniousDelayedCallSequence call below, next
    /// to the duration of that show, fly or hide step.
    /// </summary>
    private const float ElementSpawnDuration = 0.01f;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and after
    /// it is destroyed.
    /// </summary>
    public static IElementToGoalAnimator Instance { get; private set; }
    [SerializeField]
    private GameObject _gameCanvas;
    [SerializeField]
    private GoalProperty[] _goalProperties;
    [SerializeField, Range(0.01f, 1f)]
    private float _flyElementsBlendingFactor;
    [SerializeField, Range(0.01f, 1f)]
    private float _showElementsBlendingFactor;
    [SerializeField]
    private float _mainAnimationDurationBlendingFactor = 0.1f;

    /// <summary>
    /// Read only by AnimationDuration, which clears it after reading.
    /// </summary>
    private Sequence _lastPlayedSequence;

    /// <summary>
    /// Grows on demand; entries are never removed, only switched between busy and free.
    /// </summary>
    private readonly List<ElementPoolData> _elementsPool = new List<ElementPoolData>();
    private readonly Queue<ElementData> _cellsToAnimate = new Queue<ElementData>();

    private Vector3 CanvasScale => _gameCanvas.transform.localScale;
    public float AnimationDuration
    {
        get
        {
            // Example: a 2 s timeline with a factor of 0.1 reports 0.2. Because the reference is
            // cleared, a second read before the next Animate returns 0.
            var duration = (_lastPlayedSequence != null ? _lastPlayedSequence.Duration(false) : 0) * _mainAnimationDurationBlendingFactor;
            _lastPlayedSequence = null;
            return duration;
        }
    }

    /// <summary>
    /// Becomes false when an element is queued or when Animate finds an empty queue, and becomes
    /// true only from the timeline's OnComplete.
    /// </summary>
    public bool IsAnimating { get; private set; }

    private void Awake() => Instance = this;

    private void OnDestroy() => Instance = null;

    public void AddToQueue(ElementBehaviour element)
    {
        IsAnimating = false;
        try
        {
            // The canvas scale is read at this moment, so each entry keeps the element's position
            // and size as they were when it was queued.
            _cellsToAnimate.Enqueue(new ElementData(element, CanvasScale));
        }
        catch { }
    }

    public void Animate()
    {
        // With an empty queue no timeline is built, and _lastPlayedSequence keeps whatever it
        // held.
        if (_cellsToAnimate.Count == 0)
        {
            IsAnimating = false;
            return;
        }

        // This call and the next one both skip elements without a matching goal property, using
        // the same test in the same queue order. That keeps view i paired with goal i, so changing
        // one filter without the other would send views to the wrong goals.
        IEnumerable<IElementToGoalProjectileView> viewsToAnimate = GenerateViewsToAnimate(_cellsToAnimate);
        IEnumerable<GoalLocation> goalsTransforms = GetGoalsTransforms(_cellsToAnimate);
        AnimateViews(viewsToAnimate, goalsTransforms);

        // Both helpers return filled lists, so clearing the queue here does not empty them.
        _cellsToAnimate.Clear();
    }

    private IEnumerable<IElementToGoalProjectileView> GenerateViewsToAnimate(IEnumerable<ElementData> elements)
    {
        var viewsToAnimate = new List<IElementToGoalProjectileView>();

        foreach (var element in elements)
        {
            var goalProperty = _goalProperties.FirstOrDefault(p =>
                                                              p.Type == element.Type &&
                                                              p.Color == element.Color);
            if (goalProperty == null)
            {
                continue;
            }

            var view = GetElementInstance(element, goalProperty);
            viewsToAnimate.Add(view);
        }

        return viewsToAnimate;
    }

    private IEnumerable<GoalLocation> GetGoalsTransforms(IEnumerable<ElementData> elements)
    {
        var goalsTransforms = new List<GoalLocation>();
        foreach (var element in elements)
        {
            if (!_goalProperties.Any(p => p.Type == element.Type && p.Color == element.Color))
            {
                continue;
            }

            var goalLocation = GetGoalLocation(element);
            Vector2 sizeDelta = goalLocation.SizeDelta;
            // Converting the goal icon's rect size to world scale lets the view end its flight at
            // the icon's size.
            Vector3 sizeDeltaConvertedToWorldScale = AnimatorUtils.ConvertCanvasToWorldScale(sizeDelta, CanvasScale);
            goalLocation.Scale = sizeDeltaConvertedToWorldScale;
            goalsTransforms.Add(goalLocation);
        }

        return goalsTransforms;
    }

    private void AnimateViews(IEnumerable<IElementToGoalProjectileView> views,
                              IEnumerable<GoalLocation> goalTransforms)
    {
        var generalSequence = DOTween.Sequence();
        var showAnimationSequence = DOTween.Sequence();
        var flyAnimationSequence = DOTween.Sequence();
        // When there are two or more views and all share one position, the content of every view
        // is hidden. A single view always has its content shown.
        bool viewsOnTheSameSpot = views.All(v => v.Position == views.First().Position) && (views.Count() > 1);
        for (int i = 0; i < views.Count(); i++)
        {
            var view = views.ElementAt(i);
            var goalLocation = goalTransforms.ElementAt(i);

            var showAnimationForViewSequence = DOTween.Sequence();
            view.SetContentVisible(!viewsOnTheSameSpot);
            showAnimationForViewSequence
                .Append(
                    AnimatorUtils.GenerateContiniousDelayedCallSequence(
                        ElementSpawnDuration,
                        view.ShowDuration,
                        () => view.Show()));
            // Each view's show sub-sequence is inserted at its stagger offset, so the shows
            // overlap instead of running one after another.
            showAnimationSequence.Insert(
                i * _showElementsBlendingFactor,
                showAnimationForViewSequence);

            var flyAnimationForViewSequence = DOTween.Sequence();
            float flyDuration = view.CalculateFlyDuration(goalLocation.Position);
            flyAnimationForViewSequence
                .Append(
                    AnimatorUtils.GenerateContiniousDelayedCallSequence(
                        ElementSpawnDuration,
                        flyDuration,
                        () => view.Fly(goalLocation)));
            flyAnimationForViewSequence
                .Append(
                    AnimatorUtils.GenerateContiniousDelayedCallSequence(
                        ElementSpawnDuration,
                        view.HideDuration,
                        () =>
                        {
                            view.Hide();
                            // The view is marked free right after Hide is triggered; it stays
                            // active under this object until GetElementInstance reuses it.
                            RetrieveViewToElementsPool(view);
                        }));
            flyAnimationSequence
                .Insert(
                i * _flyElementsBlendingFactor,
                flyAnimationForViewSequence);
        }

        // Join starts the fly sequence at the same time as the show sequence, so showing and
        // flying run in parallel, and the timeline lasts as long as the longer of the two.
        generalSequence
            .Append(showAnimationSequence)
            .Join(flyAnimationSequence)
            .OnComplete(() => IsAnimating = true);

        _lastPlayedSequence = generalSequence;
    }

    private void RetrieveViewToElementsPool(IElementToGoalProjectileView view)
    {
        // Views are matched by GameObject instance id; a view not found in the pool is ignored.
        var viewInPool = _elementsPool.FirstOrDefault(i => i.View.GetInstanceId == view.GetInstanceId);
        if (viewInPool != null)
        {
            viewInPool.IsFree = true;
        }
    }

    private IElementToGoalProjectileView GetElementInstance(ElementData element,
                                                            GoalProperty goalProperty)
    {
        // Only a free view with matching type and color is reused. Otherwise a new instance is
        // created and registered as already busy.
        var elementData = _elementsPool.FirstOrDefault(i => i.Type == goalProperty.Type &&
                                                            i.Color == goalProperty.Color &&
                                                            i.IsFree);
        IElementToGoalProjectileView view = null;
        if (elementData == null)
        {
            view = CreateElementInstance(goalProperty.Prototype);
            _elementsPool.Add(new ElementPoolData
            {
                Type = goalProperty.Type,
                Color = goalProperty.Color,
                View = view,
                IsFree = false
            });
        }
        else
        {
            view = elementData.View;
            elementData.IsFree = false;
        }

        // z is forced to 0, which matches the flattened fly path built by the view.
        view.Position = new Vector3(element.Position.x, element.Position.y, 0);
        view.Scale = element.Scale;

        return view;
    }

    private IElementToGoalProjectileView CreateElementInstance(GameObject prototype)
    {
        var instance = Instantiate(prototype);
        instance.transform.SetParent(transform);

        var view = instance.GetComponent<IElementToGoalProjectileView>();
        // Init has to run before Show or Hide, because those use the Animator that Init fetches.
        view.Init();

        return view;
    }

    private GoalLocation GetGoalLocation(ElementData element)
    {
        var topPanel = TopPanelUI.Instance;

        // FindIndex returns -1 when no goal matches, and ElementAtOrDefault then yields null,
        // which selects the fallbacks below.
        int goalIndex = MatchManager.Instance.goals.FindIndex(g => string.Equals(g.type, element.Type) &&
                                                                   string.Equals(g.color, element.Color));
        var goalItem = topPanel.Goals.ElementAtOrDefault(goalIndex);

        var goalsRootRectTransform = topPanel.GoalsRoot;

        Vector3 position = goalItem != null ? goalItem.item.transform.position : goalsRootRectTransform.position;
        // Without a goal item, the flight ends at the goals root with a 100 by 100 size.
        Vector2 goalSizeDelta = goalItem != null ? goalItem.ItemRectTransform.sizeDelta : new Vector2(100f, 100f);
        return new GoalLocation
        {
            Position = position,
            SizeDelta = goalSizeDelta
        };
    }

    /// <summary>
    /// Snapshot of a queued element, taken when it is queued so that it no longer depends on the
    /// element itself.
    /// </summary>
    private class ElementData
    {
        public ElementData(ElementBehaviour element, Vector3 canvasScale)
        {
            Type = element.typeElement.type;
            Color = element.typeElement.color;
            Position = element.transform.position;
            Scale = AnimatorUtils.ConvertCanvasToWorldScale(element.rTRansform.sizeDelta, canvasScale);
        }

        public string Type { get; set; }
        public string Color { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 Scale { get; set; }
    }

    [System.Serializable]
    private class GoalProperty
    {
        [SerializeField]
        private string _type;
        [SerializeField]
        private string _color;
        [SerializeField]
        private GameObject _prototype;

        public string Type => _type;
        public string Color => _color;
        public GameObject Prototype => _prototype;
    }

    private class ElementPoolData
    {
        public string Type { get; set; }
        public string Color { get; set; }
        public IElementToGoalProjectileView View { get; set; }
        public bool IsFree { get; set; }
    }
}
