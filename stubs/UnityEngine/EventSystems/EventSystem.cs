// Stand-in for UnityEngine.EventSystems.EventSystem and its input module (Unity UI): the current event system, the selected object, raycasts through every live raycaster, and the mouse or touch pointer's events sent to the UI object under it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        public static EventSystem current
        {
            get => m_EventSystems.Count > 0 ? m_EventSystems[0] : null;
            set
            {
                // An event system not in the list is ignored silently here; Unity logs an error
                // for it.
                int index = m_EventSystems.IndexOf(value);
                if (index > 0) { m_EventSystems.RemoveAt(index); m_EventSystems.Insert(0, value); }
            }
        }

        [SerializeField] private GameObject m_FirstSelected;
        [SerializeField] private bool m_sendNavigationEvents = true;
        [SerializeField] private int m_DragThreshold = 10;

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;

        public bool sendNavigationEvents { get => m_sendNavigationEvents; set => m_sendNavigationEvents = value; }
        public int pixelDragThreshold { get => m_DragThreshold; set => m_DragThreshold = value; }
        public GameObject firstSelectedGameObject { get => m_FirstSelected; set => m_FirstSelected = value; }
        public GameObject currentSelectedGameObject => m_CurrentSelected;
        public bool alreadySelecting => m_SelectionGuard;
        public bool isFocused => true;

        protected override void OnEnable()
        {
            base.OnEnable();
            m_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            m_EventSystems.Remove(this);
            base.OnDisable();
        }

        protected override void Start()
        {
            base.Start();
            if (m_FirstSelected != null && m_CurrentSelected == null) SetSelectedGameObject(m_FirstSelected);
        }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            if (selected == m_CurrentSelected) { m_SelectionGuard = false; return; }
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
            m_CurrentSelected = selected;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            m_SelectionGuard = false;
        }

        /// <summary>Casts the pointer into every live raycaster; the topmost hit comes first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var module in BaseRaycaster.All.ToList())
                if (module != null && module.IsActive()) module.Raycast(eventData, raycastResults);
            raycastResults.Sort(RaycastComparer);
        }

        private static int RaycastComparer(RaycastResult lhs, RaycastResult rhs)
        {
            if (lhs.module != rhs.module)
            {
                if (lhs.module.sortOrderPriority != rhs.module.sortOrderPriority) return rhs.module.sortOrderPriority.CompareTo(lhs.module.sortOrderPriority);
                if (lhs.module.renderOrderPriority != rhs.module.renderOrderPriority) return rhs.module.renderOrderPriority.CompareTo(lhs.module.renderOrderPriority);
            }
            if (lhs.sortingLayer != rhs.sortingLayer) return rhs.sortingLayer.CompareTo(lhs.sortingLayer);
            if (lhs.sortingOrder != rhs.sortingOrder) return rhs.sortingOrder.CompareTo(lhs.sortingOrder);
            if (lhs.depth != rhs.depth) return rhs.depth.CompareTo(lhs.depth);
            if (lhs.distance != rhs.distance) return lhs.distance.CompareTo(rhs.distance);
            return lhs.index.CompareTo(rhs.index);
        }

        /// <summary>True when the pointer (mouse or first touch) lies over a UI object.</summary>
        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
        /// <summary>
        /// The pointerId is ignored and the mouse position is cast afresh; Unity answers from its
        /// input module's last pointer data for that id.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { pointerId = pointerId, position = Input.mousePosition }, results);
            return results.Count > 0;
        }

        private PointerEventData m_Pointer;

        /// <summary>
        /// The input module's part: a press over a UI object sends it enter and down (and selects it),
        /// moving sends drag events, and the release sends up, click (when released over the same
        /// handler) and end of drag.
        /// </summary>
        protected virtual void Update()
        {
            // Only the left mouse button drives events here; hover without a press, scrolling and
            // keyboard navigation send nothing, unlike Unity's standalone input module.
            if (current != this) return;
            Vector2 position = Input.mousePosition;
            if (Input.GetMouseButtonDown(0)) PointerPress(position);
            else if (m_Pointer != null && Input.GetMouseButton(0)) PointerMove(position);
            if (m_Pointer != null && Input.GetMouseButtonUp(0)) PointerRelease(position);
        }

        private RaycastResult RaycastAt(PointerEventData data)
        {
            var results = new List<RaycastResult>();
            RaycastAll(data, results);
            return results.Count > 0 ? results[0] : default;
        }

        private void PointerPress(Vector2 position)
        {
            var data = m_Pointer = new PointerEventData(this) { pointerId = -1, position = position, pressPosition = position, button = PointerEventData.InputButton.Left };
            var hit = RaycastAt(data);
            var go = hit.gameObject;
            data.pointerCurrentRaycast = data.pointerPressRaycast = hit;
            data.pointerEnter = go;
            if (go == null) { SetSelectedGameObject(null, data); return; }
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerEnterHandler);
            data.eligibleForClick = true;
            data.rawPointerPress = go;
            data.clickCount = 1;
            data.clickTime = Time.unscaledTime;
            var selectHandler = ExecuteEvents.GetEventHandler<ISelectHandler>(go);
            if (selectHandler != m_CurrentSelected) SetSelectedGameObject(selectHandler, data);
            data.pointerPress = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            if (data.pointerDrag != null) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
        }

        private void PointerMove(Vector2 position)
        {
            var data = m_Pointer;
            data.delta = position - data.position;
            data.position = position;
            data.pointerCurrentRaycast = RaycastAt(data);
            if (data.pointerDrag == null) return;
            if (!data.dragging && (!data.useDragThreshold || (position - data.pressPosition).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold))
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
                if (data.pointerPress != data.pointerDrag)
                {
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                    data.rawPointerPress = null;
                }
            }
            if (data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
        }

        private void PointerRelease(Vector2 position)
        {
            var data = m_Pointer;
            m_Pointer = null;
            data.delta = position - data.position;
            data.position = position;
            data.pointerCurrentRaycast = RaycastAt(data);
            var current = data.pointerCurrentRaycast.gameObject;
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(current);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            // No drop event is sent here; Unity's input module sends one to the object under the
            // pointer before end drag.
            if (data.pointerDrag != null && data.dragging)
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            data.dragging = false;
            data.pointerDrag = null;
            if (data.pointerEnter != null) ExecuteEvents.ExecuteHierarchy(data.pointerEnter, data, ExecuteEvents.pointerExitHandler);
            data.pointerEnter = null;
        }

        public override string ToString() => "<b>Selected:</b>" + currentSelectedGameObject;
    }
}
