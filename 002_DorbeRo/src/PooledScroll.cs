/*
 * Scrolls a long data list through a fixed set of child views by recycling them. When the content
 * has moved more than one item past a viewport edge, Check asks the OnNeedChangeItem subscriber to
 * fill the outgoing child with the next or previous data item. It then moves that child to the
 * other end of the sibling order and shifts the content back by one item, so the view does not
 * jump. OnDrag and the inertia coroutine feed Check the content movement since the last check
 * through the shared _previousPosition, and that same delta drives ScrollbarForPool. Initialize
 * must run before ReInitializePool or any drag, because item sizes are read from the first pooled
 * child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#pragma warning disable 1591

public class PooledScroll : ScrollRect
{
    [SerializeField]
    private ScrollbarForPool _horizontalScrollbar;

    [SerializeField]
    private ScrollbarForPool _verticalScrollbar;

    private float _objectWidth;
    private float _objectHeight;

    /// <summary>
    /// Multiplier applied to the average of the last four drag deltas to get the ScrollRect
    /// velocity when a drag ends.
    /// </summary>
    [SerializeField] private float _inertiaPower = 100;

    /// <summary>
    /// Starts as the data index of the last pooled child. Each forward recycle raises it by one and
    /// each backward recycle lowers it by one, and Check derives the requested data indices from
    /// it.
    /// </summary>
    private int _currentObjectIndex;

    /// <summary>
    /// Recycle thresholds, computed on the first drag; a zero _minPoint means they are not computed
    /// yet.
    /// </summary>
    private Vector2 _minPoint;
    private Vector2 _maxPoint;

    /// <summary>
    /// Ring buffer of the last four per-frame drag deltas on the scrolled axis;
    /// _framesSinceDeltaUpdate is the next slot to write and wraps through 0..3.
    /// </summary>
    private float[] _deltaMovements;
    private int _framesSinceDeltaUpdate;

    private List<IPoolObject> _poolObjects = new List<IPoolObject>();

    /// <summary>
    /// itemID is a child slot taken modulo content.childCount, and globalId is the data index. C# %
    /// keeps the sign, so a negative globalId gives a non-positive itemID, e.g. -2 % 5 = -2.
    /// Returning true lets Check recycle the child; returning false leaves content and children as
    /// they are.
    /// </summary>
    public delegate bool NeedChangeItem(int itemID, int globalId);

    private float _xStartOnDrag;

    public event NeedChangeItem OnNeedChangeItem;

    private int _itemCountInData;

    private bool isInitialized = false;

    /// <summary>
    /// Content position on the scrolled axis at the last check, shared by both axes;
    /// ReInitializePool resets it to 0 together with the content.
    /// </summary>
    private float _previousPosition;

    public ScrollbarForPool horizontalScrollbarPool
    {
        get => _horizontalScrollbar;
        set => _horizontalScrollbar = value;
    }

    public ScrollbarForPool verticalScrollbarPool
    {
        get => _verticalScrollbar;
        set => _verticalScrollbar = value;
    }

    public float ObjectWidth
    {
        get
        {
            // Read lazily from the first pooled child's LayoutElement.minWidth, so Initialize must
            // have found at least one child; a minWidth of 0 is read again on every call.
            if (_objectWidth == 0)
            {
                _objectWidth = _poolObjects[0].LayoutElement.minWidth;
            }

            return _objectWidth;
        }
    }

    public float ObjectHeight
    {
        get
        {
            if (_objectHeight == 0)
            {
                _objectHeight = _poolObjects[0].LayoutElement.minHeight;
            }

            return _objectHeight;
        }
    }

    /// <summary>
    /// Runs once only. It takes inactive children too, and the order returned by
    /// GetComponentsInChildren becomes the pool order that ReInitializePool restores.
    /// </summary>
    public void Initialize()
    {
        if (!isInitialized)
        {
            _poolObjects.AddRange(content.GetComponentsInChildren<IPoolObject>(true));
            _currentObjectIndex = _poolObjects.Count - 1;
            isInitialized = true;
        }
    }

    /// <summary>
    /// Resizes content for the new item count, resets child order, position and scrollbars, and
    /// stops any inertia left over.
    /// </summary>
    public void ReInitializePool(int itemCountInData)
    {
        // Cleared first so ScrollRect's inertia does not keep moving the content after the reset.
        velocity = Vector2.zero;

        // Data fits in fewer children than the pool holds, so the content is sized to the data.
        // Example: 3 items, width 100, spacing 10, padding 5+5 gives 10*2 + 300 + 10 = 330. With a
        // pool of 5, dif = 2 hides children 4 and 3.
        if (itemCountInData <= _poolObjects.Count - 1)
        {
            if (horizontal)
            {
                HorizontalOrVerticalLayoutGroup hlg = content.GetComponent<HorizontalOrVerticalLayoutGroup>();
                content.sizeDelta = new Vector2(hlg.spacing * (itemCountInData - 1) +
                                                itemCountInData * ObjectWidth + hlg.padding.left + hlg.padding.right,
                    content.sizeDelta.y);
            }

            if (vertical)
            {
                VerticalLayoutGroup vlg = content.GetComponent<VerticalLayoutGroup>();
                content.sizeDelta = new Vector2(content.sizeDelta.x,
                    vlg.spacing * (itemCountInData - 1) + itemCountInData * ObjectHeight + vlg.padding.bottom +
                    vlg.padding.top);
            }

            int dif = _poolObjects.Count - itemCountInData;

            // Walks from the end so the surplus hidden children are the last ones; child 0 is
            // never touched here. Each child goes back to its own sibling index, undoing the
            // rotation left by recycles, so child 0 ends first.
            for (int i = _poolObjects.Count - 1; i > 0; i--)
            {
                _poolObjects[i].Transform.SetSiblingIndex(i);
                if (dif > 0)
                {
                    dif--;
                    _poolObjects[i].ThisGameObject.SetActive(false);
                }
                else
                {
                    _poolObjects[i].ThisGameObject.SetActive(true);
                }
            }

            _currentObjectIndex = itemCountInData;
        }
        else
        {
            // Otherwise the content always spans the whole pool; the longer data length is reached
            // by recycling, not by content size. Example: 5 children gives 4 spacings + 5 widths +
            // padding.
            if (horizontal)
            {
                HorizontalOrVerticalLayoutGroup hlg = content.GetComponent<HorizontalOrVerticalLayoutGroup>();
                content.sizeDelta =
                    new Vector2(
                        hlg.spacing * (_poolObjects.Count - 1) + _poolObjects.Count * ObjectWidth +
                        hlg.padding.left + hlg.padding.right, content.sizeDelta.y);
            }

            if (vertical)
            {
                VerticalLayoutGroup vlg = content.GetComponent<VerticalLayoutGroup>();
                content.sizeDelta = new Vector2(content.sizeDelta.x,
                    vlg.spacing * (_poolObjects.Count - 1) + _poolObjects.Count * ObjectHeight + vlg.padding.bottom +
                    vlg.padding.top);
            }

            // Restores the pool order, undoing recycles, and shows every child.
            for (int i = 0; i < _poolObjects.Count; i++)
            {
                _poolObjects[i].Transform.SetSiblingIndex(i);
                _poolObjects[i].ThisGameObject.SetActive(true);
            }

            _currentObjectIndex = _poolObjects.Count - 1;
        }

        // Together with _previousPosition = 0 below, the next movement delta is measured from this
        // origin.
        content.anchoredPosition3D = Vector3.zero;

        _itemCountInData = itemCountInData;

        _previousPosition = 0;

        if (horizontalScrollbarPool != null)
        {
            // Example: viewport 400 and 10 items of width 100 give size 0.4 and a travel range of
            // 1000 - 400 = 600 for Move. Spacing and padding are not counted. The images stay
            // hidden until a drag starts.
            horizontalScrollbarPool.size = viewport.rect.size.x / (_itemCountInData * ObjectWidth);

            horizontalScrollbarPool.Initialize(content.anchoredPosition3D.x,
                _itemCountInData * ObjectWidth - viewport.rect.size.x);
            horizontalScrollbarPool.SetImagesActive(false);
        }

        if (verticalScrollbarPool != null)
        {
            verticalScrollbarPool.size = viewport.rect.size.y / (_itemCountInData * ObjectHeight);

            verticalScrollbarPool.Initialize(content.anchoredPosition3D.y,
                _itemCountInData * ObjectHeight - viewport.rect.size.y);
            verticalScrollbarPool.SetImagesActive(false);
        }
    }

    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        // A new touch stops the inertia coroutine and any pending WaitForDisable started from this
        // component, so inertia recycling ends and the scrollbar is not hidden mid-drag.
        StopAllCoroutines();
        base.OnInitializePotentialDrag(eventData);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // A fresh buffer for each drag means inertia uses only this drag's deltas; a drag shorter
        // than four frames leaves zeros that lower the average.
        _deltaMovements = new float[4];
        _framesSinceDeltaUpdate = 0;

        // Thresholds lie one item beyond each viewport edge. They are computed once, so later
        // viewport size changes are not picked up.
        if (_minPoint == Vector2.zero)
        {
            _minPoint = new Vector2(-ObjectWidth, -ObjectHeight);
            _maxPoint = new Vector2(viewport.rect.width + ObjectWidth, viewport.rect.height + ObjectHeight);
        }

        base.OnBeginDrag(eventData);

        if (horizontalScrollbarPool != null)
        {
            horizontalScrollbarPool.SetImagesActive(true);
        }

        if (verticalScrollbarPool != null)
        {
            verticalScrollbarPool.SetImagesActive(true);
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (horizontal)
        {
            // A recycle has just shifted the content by one item. Calling base.OnBeginDrag again
            // records the current pointer and content position as the new drag start, so
            // ScrollRect's drag continues from the shifted position rather than snapping back.
            // This frame's delta is not recorded and base.OnDrag is skipped.
            if (Check(content.anchoredPosition3D.x - _previousPosition))
            {
                _previousPosition = content.anchoredPosition3D.x;
                base.OnBeginDrag(eventData);
                return;
            }

            _previousPosition = content.anchoredPosition3D.x;

            _deltaMovements[_framesSinceDeltaUpdate] = eventData.delta.x;

            if (_framesSinceDeltaUpdate + 1 < _deltaMovements.Length)
            {
                _framesSinceDeltaUpdate++;
            }
            else
            {
                _framesSinceDeltaUpdate = 0;
            }
        }

        if (vertical)
        {
            if (Check(content.anchoredPosition3D.y - _previousPosition))
            {
                _previousPosition = content.anchoredPosition3D.y;
                base.OnBeginDrag(eventData);
                return;
            }

            _previousPosition = content.anchoredPosition3D.y;

            _deltaMovements[_framesSinceDeltaUpdate] = eventData.delta.y;

            if (_framesSinceDeltaUpdate + 1 < _deltaMovements.Length)
            {
                _framesSinceDeltaUpdate++;
            }
            else
            {
                _framesSinceDeltaUpdate = 0;
            }
        }

        base.OnDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        velocity = Vector2.zero;
        // Example: deltas 10, 12, 8 and 10 with power 100 sum to 4000, and dividing by 4 gives a
        // velocity of 1000 on both axes.
        float InertiaMovement = 0;

        for (int i = 0; i < _deltaMovements.Length; ++i)
        {
            InertiaMovement += _deltaMovements[i] * _inertiaPower;
        }

        velocity = new Vector2(velocity.x + InertiaMovement, velocity.y + InertiaMovement);

        velocity /= _deltaMovements.Length;
        float distanceToNearestPosition = float.MaxValue;

        for (int i = 0; i < _poolObjects.Count; i++)
        {
            float distanceToItem =
                _minPoint.x + ObjectWidth * 1.5f - _poolObjects[i].Transform.anchoredPosition.x;

            if (Mathf.Abs(distanceToItem) < Mathf.Abs(distanceToNearestPosition))
            {
                distanceToNearestPosition = distanceToItem;
            }
        }

        // Ending the base drag lets ScrollRect apply and decay the velocity each frame; the
        // coroutine below follows that movement.
        base.OnEndDrag(eventData);
        StartCoroutine(CheckPoolWhileInertiaMovement(eventData));
        if (horizontalScrollbarPool != null)
            StartCoroutine(horizontalScrollbarPool.WaitForDisable());
        if (verticalScrollbarPool != null)
            StartCoroutine(verticalScrollbarPool.WaitForDisable());
    }

    /// <summary>
    /// Passes each frame's content movement to Check, so recycling and the scrollbar keep working
    /// during inertia. Each loop ends once ScrollRect's decay brings that axis's velocity to zero;
    /// the horizontal loop runs before the vertical one.
    /// </summary>
    IEnumerator CheckPoolWhileInertiaMovement(PointerEventData eventData)
    {
        while (velocity.x != 0 && horizontal)
        {
            Check(content.anchoredPosition3D.x - _previousPosition);
            _previousPosition = content.anchoredPosition3D.x;
            yield return null;
        }

        while (velocity.y != 0 && vertical)
        {
            Check(content.anchoredPosition3D.y - _previousPosition);
            _previousPosition = content.anchoredPosition3D.y;
            yield return null;
        }
    }

    /// <summary>
    /// x is the content movement on the scrolled axis since the last check; negative means the
    /// content moved left or down. Returns true only when a child was recycled. When horizontal is
    /// set, only the horizontal branch runs.
    /// </summary>
    private bool Check(float x)
    {
        bool res = false;

        if (horizontal)
        {
            if (horizontalScrollbarPool != null)
                horizontalScrollbarPool.Move(x);

            if (x < 0)
            {
                
                // Forward recycle. Example: pool 5, width 100, current index 4. Once content.x
                // drops below -100, the handler gets itemID 0 and globalId 5. On true, the content
                // moves +100, child 0 becomes last, and the index becomes 5.
                if (content.anchoredPosition.x < _minPoint.x)
                {
                    if (OnNeedChangeItem != null)
                    {
                        res = OnNeedChangeItem((_currentObjectIndex + 1) % content.childCount,
                            _currentObjectIndex + 1);
                    }

                    if (res)
                    {
                        content.anchoredPosition3D = new Vector3(content.anchoredPosition3D.x + ObjectWidth,
                            content.anchoredPosition3D.y,
                            content.anchoredPosition3D.z);
                        content.GetChild(0).SetAsLastSibling();

                        _currentObjectIndex++;
                        return true;
                    }
                }
            }

            if (x > 0)
            {

                // Backward recycle once the content's right edge passes viewport width + one item.
                // From index 5 with a pool of 5, it requests itemID 0 and globalId 0 and moves the
                // last child to the front, bringing the index back to 4.
                if (content.anchoredPosition.x + content.rect.width > _maxPoint.x)
                {
                    if (OnNeedChangeItem != null)
                    {
                        res = OnNeedChangeItem((_currentObjectIndex - _poolObjects.Count) % content.childCount,
                            _currentObjectIndex - _poolObjects.Count);
                    }

                    if (res)
                    {
                        content.anchoredPosition3D = new Vector3(content.anchoredPosition3D.x - ObjectWidth,
                            content.anchoredPosition3D.y,
                            content.anchoredPosition3D.z);
                        content.GetChild(content.childCount - 1).SetAsFirstSibling();
                        _currentObjectIndex--;
                        return true;
                    }
                }
            }
        }
        else if (vertical)
        {
            if (verticalScrollbarPool != null)
                verticalScrollbarPool.Move(x);

            if (x < 0)
            {
                // Content has moved below the lower threshold. It requests the item before the
                // first one shown, using the same arithmetic as the horizontal backward case.
                if (content.anchoredPosition.y < _minPoint.y)
                {
                    if (OnNeedChangeItem != null)
                    {
                        res = OnNeedChangeItem((_currentObjectIndex - _poolObjects.Count) % content.childCount,
                            _currentObjectIndex - _poolObjects.Count);
                    }

                    if (res)
                    {
                        content.anchoredPosition3D = new Vector3(content.anchoredPosition3D.x,
                            content.anchoredPosition3D.y + ObjectHeight,
                            content.anchoredPosition3D.z);
                        // For the vertical axis the sibling moves run the opposite way to the
                        // horizontal ones, and so do the data indices: the last child moves to
                        // the top for the earlier item.
                        content.GetChild(content.childCount - 1).SetAsFirstSibling();
                        _currentObjectIndex--;
                        return true;
                    }
                }
            }

            if (x > 0)
            {
                // Mirrors the horizontal forward case: it requests index + 1 and moves the first
                // child to the end.
                if (content.anchoredPosition.y + content.rect.height > _maxPoint.y)
                {
                    if (OnNeedChangeItem != null)
                    {
                        res = OnNeedChangeItem((_currentObjectIndex + 1) % content.childCount,
                            _currentObjectIndex + 1);
                    }

                    if (res)
                    {
                        content.anchoredPosition3D = new Vector3(content.anchoredPosition3D.x,
                            content.anchoredPosition3D.y - ObjectHeight,
                            content.anchoredPosition3D.z);
                        content.GetChild(0).SetAsLastSibling();
                        _currentObjectIndex++;
                        return true;
                    }
                }
            }
        }

        // Reached when no threshold was crossed, there is no subscriber, or the subscriber
        // declined.
        return false;
    }
}

[Serializable]
public class ScrollbarForPool : Scrollbar
{
    private Image _scrollbarBackImage;
    private Image _handleImage;

    private float _contentSize;
    private float _currentPosition;

    /// <summary>
    /// Caches this object's background Image and the handle's Image, both of which must exist, and
    /// hides them until a drag begins.
    /// </summary>
    protected override void Awake()
    {
        _scrollbarBackImage = GetComponent<Image>();
        _handleImage = handleRect.GetComponent<Image>();

        SetImagesActive(false);
    }
    
    /// <summary>
    /// Started by PooledScroll.OnEndDrag; a new touch on the scroll view stops it before it hides
    /// anything.
    /// </summary>
    public IEnumerator WaitForDisable()
    {
        yield return new WaitForSeconds(1.5f);
        SetImagesActive(false);
    }

    public void SetImagesActive(bool enable)
    {
        _scrollbarBackImage.enabled = enable;
        _handleImage.enabled = enable;
    }

    public void Initialize(float currentPosition, float size)
    {
        _currentPosition = currentPosition;
        _contentSize = size;
    }

    /// <summary>
    /// Accumulates content movement into a position clamped to [-range, 0] and maps it to 0..1.
    /// Example: range 600, Move(-150) from 0 gives -150 and value 0.25; moving right past the start
    /// stays at 0.
    /// </summary>
    public void Move(float x)
    {
        _currentPosition += x;
        _currentPosition = Mathf.Clamp(_currentPosition, -_contentSize, 0);

        value = Mathf.Abs(_currentPosition / _contentSize);
    }
}
