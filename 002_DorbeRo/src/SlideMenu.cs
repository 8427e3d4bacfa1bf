/*
 * Passes vertical drags from this page container to a ScrollMap and holds an inertia routine that
 * eases the map content within a lower bound. The bound is cached lazily and reset when
 * MapController reports a new episode.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class SlideMenu : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler, IInitializePotentialDragHandler
{

    [Header("Pages params")]
	[SerializeField] private int _startPage;
    [SerializeField] private ScrollMap _mapScroll;
    [SerializeField] private RectTransform _pages;
    private int _currentPage;
    private int _maxPages;

    public delegate void MoveToPageEnded(int pageId);
    public static event MoveToPageEnded OnMoveToPageEnded;

    public delegate void PageChange(int pageId, int currentPage);
    public static event PageChange OnPageChange;
    
    private Vector2 _dragStartPosition;

    /// <summary>
    /// Four-slot buffer that is reset at each vertical drag start.
    /// </summary>
    private float[] _yDeltaMovements;
    private int _framesSinceDeltaUpdate;

    private float _pagesToSelectedButtonRation;

    private float _minForYInertia;

    public float MinForYInertia
    {
        get
        {
            // Zero marks the bound as stale. For example, spacing 10 with 3 children gives
            // childCount 2, epHeight 128*30*2 = 7680, and a bound of -7680 + 960 + 20 = -6700.
            if (_minForYInertia == 0)
            {
                float spacing = Mathf.Abs(_mapScroll.Spasing);
                float childCount = _mapScroll.content.childCount - 1;
                float epHeight = 128 * 30 * childCount;
                _minForYInertia = (-epHeight) + 960 + spacing * childCount;
            }

            return _minForYInertia;
        }
    }

    private int _currentObjectIndex;

    private Vector2 _minPoint;
    private Vector2 _maxPoint;

    private void OnEnable()
    {
        TelreVex.Map.MapController.OnAddedNewEpisode += Calculate;
    }

    private void OnDisable()
    {
        TelreVex.Map.MapController.OnAddedNewEpisode -= Calculate;
    }

    void Start()
    {
        // Single touch keeps one pointer driving the drag.
        Input.multiTouchEnabled = false;
        _currentPage = _startPage;
    }

    private void Calculate()
    {
        _minForYInertia = 0;
    }

    [Header("Scroll params")]
    [SerializeField] private float _maxScrollSpeed = 100;

    private const float TIME_MULTIPLIER_MIN = 1;
    private const float TIME_MULTIPLIER_MAX = 10;

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
        _dragStartPosition = eventData.position;
        // Touching down halts any coroutine that is moving the map.
        _mapScroll.StopAllCoroutines();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // A drag that is wider than it is tall is left unhandled.
        if(Mathf.Abs(eventData.position.x - _dragStartPosition.x) > Mathf.Abs(eventData.position.y - _dragStartPosition.y))
        {
            return;
        }

        // The map scroll takes the drag only on the start page.
        if (_currentPage == _startPage)
        {
            _yDeltaMovements = new float[4];
            _framesSinceDeltaUpdate = 0;

            _mapScroll.enabled = true;
            _mapScroll.OnBeginDrag(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData) { }

    

    public void OnEndDrag(PointerEventData eventData) { }

    /// <summary>
    /// Each frame the velocity is clamped to its starting direction and to _maxScrollSpeed, and the
    /// content y is kept between MinForYInertia and 0. Friction then reduces the velocity, and the
    /// loop stops once its size is 0.05 or less.
    /// </summary>
    private IEnumerator MapScrollInertia(float velocity)
    {
        float timeMultiplier = TIME_MULTIPLIER_MAX;
        bool isDirrectionUp = velocity < 0;

        while (Mathf.Abs(velocity) > 0.05f)
        {
            if(isDirrectionUp)
            {
                velocity = Mathf.Clamp(velocity, -_maxScrollSpeed, 0);
            }
            else
            {
                velocity = Mathf.Clamp(velocity, 0, _maxScrollSpeed);
            }

            _mapScroll.content.anchoredPosition = new Vector2(_mapScroll.content.anchoredPosition.x, Mathf.Clamp(_mapScroll.content.anchoredPosition.y + velocity, MinForYInertia, 0));

            _mapScroll.Check(velocity);

            float decelerationMod = _mapScroll.GetDecelerateBasedOnSpeed(velocity, _maxScrollSpeed);
            float frameFriction = (velocity - velocity * decelerationMod) * Time.deltaTime * ModTimeMultiplier(ref timeMultiplier, TIME_MULTIPLIER_MIN, TIME_MULTIPLIER_MAX);

            velocity -= frameFriction;

            yield return null;
        }
    }

    private float ModTimeMultiplier(ref float current, float min, float max)
    {
        // Starting at 10, the values run 9, about 9.11, then close in on 9.1, where 10 - (x - 1) /
        // 9 equals x.
        current = max - (current - min) / (max - min) * TIME_MULTIPLIER_MIN;

        return current;
    }
}
