/*
 * Turns UI drag events into a swipe event that carries true for rightward movement and false for
 * leftward movement. It fires on every drag frame whose horizontal delta is larger than one unit
 * in either direction, not once per gesture.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Base.UI
{
    public class SwipeComponent : MonoBehaviour, IEventSystemHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        private readonly OneListener<bool> _swipe = new OneListener<bool>();

        public event Action<bool> SWIPE
        {
            add { _swipe.Add(value); }
            remove { _swipe.Remove(value); }
        }

        private const float LeftDelta = 1f;

        public void OnBeginDrag(PointerEventData eventData)
        {
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (eventData.dragging)
            {
                // The delta is per frame, so a slow drag that moves one unit or less each frame
                // never fires.
                if (Math.Abs(eventData.delta.x) > LeftDelta)
                {
                    _swipe.Invoke(eventData.delta.x > 0);
                }
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
