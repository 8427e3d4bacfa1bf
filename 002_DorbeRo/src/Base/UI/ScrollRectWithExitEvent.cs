/*
 * Extends ScrollRect with begin-drag, end-drag and exit events. OnBeginDrag records the start
 * screen position and whether the drag began below a band of _offset units at the rect's top.
 * While a drag is tracked, OnDrag calls OnDraggedOut in two cases: when a drag begun below the
 * band passes the exit boundary for _direction, or when a drag begun inside the band moves upward
 * on screen. Tracking then stops until the next drag. OnDraggedOut raises ON_EXIT only if the
 * pointer has moved from the start in the configured direction.
 */
using System;
using Base.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Base.UI
{
    public class ScrollRectWithExitEvent : ScrollRect, IPointerExitHandler
    {
        public enum ExitDirection
        {
            Up,
            Down,
            Left,
            Right,
        }

        private readonly OneListener<Vector3> _onExit = new OneListener<Vector3>();
        public event Action<Vector3> ON_EXIT {
            add => _onExit.Add(value);
            remove => _onExit.Remove(value);
        }

        private ExitDirection _direction;

        private readonly OneListener _onBeginDrag = new OneListener();
        public event Action ON_BEGIN_DRAG {
            add => _onBeginDrag.Add(value);
            remove => _onBeginDrag.Remove(value);
        }

        private readonly OneListener _onEndDrag = new OneListener();
        public event Action ON_END_DRAG {
            add => _onEndDrag.Add(value);
            remove => _onEndDrag.Remove(value);
        }
    
        private bool _isDragging;
        private Vector2 _startPointerPosition;
        private RectTransform _currentRect;
        private bool _dragWasStartInAvailableArea;
        /// <summary>
        /// Depth of the top band and distance of the exit boundaries, in the rect's local units.
        /// </summary>
        private float _offset = 110f;

        protected override void OnEnable()
        {
            base.OnEnable();
            _currentRect = this.GetComponent<RectTransform>();
            // Clears tracking so a drag interrupted by disabling does not carry over into the next
            // enable.
            _isDragging = false;
        }
    
        public void OnPointerExit(PointerEventData eventData)
        {
        }
    
        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            // Converts the screen point into the rect's local space through the UI camera, so it
            // can be compared with rect bounds.
            RectTransformUtility.ScreenPointToLocalPointInRectangle (_currentRect, eventData.position, CameraHelper.UICamera, out var localPoint);
            _isDragging                 = true;
            _startPointerPosition       = eventData.position;
            // Example: with rect yMax 400, drags starting below local y 290 count as in the
            // available area.
            _dragWasStartInAvailableArea = localPoint.y < _currentRect.rect.yMax - _offset;
            _onBeginDrag.Invoke();
        }
    
        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            _isDragging = false;
            _onEndDrag.Invoke();
        }
    
        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            if(_isDragging)
            {
                // The first branch uses the boundary test; the second fires as soon as a drag
                // begun in the top band moves up at all.
                if ((_dragWasStartInAvailableArea && IsPointerExit(eventData.position)) ||
                    (!_dragWasStartInAvailableArea && eventData.position.y > _startPointerPosition.y))
                {
                    OnDraggedOut(eventData);
                    // Tracking stops here, so at most one exit is reported per drag even if the
                    // direction check below fails.
                    _isDragging = false;
                }
            }
        }
    
        protected void OnDraggedOut(PointerEventData eventData)
        {
            var check = false;
            switch (_direction)
            {
                case ExitDirection.Up:
                    // Compares screen positions, so Up means a larger screen y than where the drag
                    // started.
                    check = eventData.position.y > _startPointerPosition.y;
                    break;
                case ExitDirection.Down:
                    check = eventData.position.y < _startPointerPosition.y;
                    break;
                case ExitDirection.Left:
                    check = eventData.position.x < _startPointerPosition.x;
                    break;
                case ExitDirection.Right:
                    check = eventData.position.x > _startPointerPosition.x;
                    break;
            }

            if (check)
            {
                _onExit.Invoke(eventData.position);
            }
        }

        private bool IsPointerExit(Vector3 position)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle (_currentRect, position, CameraHelper.UICamera, out var localPoint);
            switch (_direction)
            {
                case ExitDirection.Up:
                    // Example for Up: with yMax 400, any local y above 290 counts as out; the
                    // other cases measure against their own edge shifted by the same 110.
                    return localPoint.y > _currentRect.rect.yMax - _offset;
                case ExitDirection.Down:
                    return localPoint.y < _currentRect.rect.yMin - _offset;
                case ExitDirection.Left:
                    return localPoint.x > _currentRect.rect.xMax - _offset;
                case ExitDirection.Right:
                    return localPoint.x < _currentRect.rect.xMin - _offset;
                default:
                    return false;
            }
        }
    }
}
