/*
 * Scrolls an orthographic map camera vertically by dragging, with inertia, and clamps it between a
 * bottom and a top limit. OnUpdate runs once per external tick, after the input fields are set. A
 * press that is not over UI starts a drag, and the current point is tracked while dragging. On
 * release the view either fires a click ray for small movements or computes a fling speed. Drag
 * offsets are measured in world units from the drag start position. Every move goes through
 * UpdatePosition's clamp and raises OnPositionChangedEvent.
 */
using System;
using UnityEngine;
using DorbeRo.Utils;

namespace Traveling.UI.Map.Camera
{
    public class MapCameraView : MonoBehaviour
    {
        [SerializeField] private UnityEngine.Camera _camera;
        /// <summary>
        /// This is the minimum vertical world distance of a drag before a fling sets the inertia
        /// speed.
        /// </summary>
        [SerializeField] private float _inertiaDistanceClamp;
        [SerializeField] private float _targetAspect;
        public Action<Vector3> OnPositionChangedEvent = _ => { };
        public Action<Ray> OnClickedEvent = _ => { };

        /// <summary>
        /// This is the screen distance, in pixels, below which a release counts as a click rather
        /// than a drag.
        /// </summary>
        [SerializeField] private float _clickOffset = 10;
        /// <summary>
        /// This amount is subtracted from InertiaSpeed once per update and is not scaled by frame
        /// time.
        /// </summary>
        [SerializeField] private float _inertiaAcceleration = 200;

        public bool Interactable { get; set; }
        
        private bool Dragging { get; set; }

        private Vector3 MinPosition { get; set; }

        private Vector3 MaxPosition { get; set; }

        private Vector3 CameraInitialPoint { get; set; }

        private float InertiaInitialTime { get; set; }

        private Vector2 ScreenInitialPoint { get; set; }
        
        private Vector2 ScreenCurrentPoint { get; set; }

        private Vector3 InertiaDirection { get; set; }

        private float InertiaSpeed { get; set; }

        public Vector3 Position
        {
            get => transform.position;
            set
            {
                // A NaN component is rejected silently: the transform stays where it is and no
                // event fires.
                if (float.IsNaN(value.x) || float.IsNaN(value.y) || float.IsNaN(value.z))
                    return;

                transform.position = value;
                OnPositionChangedEvent(value);
            }
        }

        public Plane[] FrustumPlanes => GeometryUtility.CalculateFrustumPlanes(_camera);

        public Bounds Bounds
        {
            get
            {
                // Uses the screen aspect, not the camera's aspect, and gives the bounds zero
                // depth. Example: size 5 on a 1920×1080 screen gives 10 high by about 17.78 wide.
                float aspect = (float)Screen.width / Screen.height;
                float h = _camera.orthographicSize * 2;
                Bounds bounds = new Bounds(
                    _camera.transform.position,
                    new Vector3(h * aspect, h, 0)
                );

                return bounds;
            }
        }

        public float Height => _camera.pixelHeight;

        public float Width => _camera.pixelWidth;

        public float TargetAspect => _targetAspect;

        public float Aspect
        {
            get => _camera.aspect;
            set => _camera.aspect = value;
        }

        public float OrthoSize
        {
            get => _camera.orthographicSize;
            set => _camera.orthographicSize = value;
        }

        public UnityEngine.Camera Camera => _camera;

        public Vector2 InputPosition { get; set; }

        public bool InputStarted { get; set; }

        public bool InputEnded { get; set; }

        public void OnUpdate()
        {
            UpdateInertiaDirection();
            
            // A press that starts over a UI element never begins a drag.
            if (InputStarted && !EventSystemWrapper.IsPointerOverGameObject())
            {
                CameraInitialPoint = Position;
                ScreenInitialPoint = InputPosition;
                Dragging = true;
                InertiaInitialTime = Time.time;
            }

            if (InputEnded && Dragging)
            {
                Dragging = false;

                // Example: with an offset of 10, a 6-pixel movement counts as a click, but only
                // while interactable. The inertia is still calculated either way.
                if (Vector3.Distance(ScreenInitialPoint, ScreenCurrentPoint) < _clickOffset && Interactable)
                    OnClickedEvent(_camera.ScreenPointToRay(ScreenCurrentPoint));

                CalculateInertia();
            }
            else if (Dragging)
            {
                // The current point is not refreshed on the release frame, so the release uses the
                // last point seen during the drag.
                ScreenCurrentPoint = InputPosition;
            }

            UpdatePositionByTouchPoint();
            UpdateVelocityByInertia();
        }
        
        private void UpdateInertiaDirection()
        {
            Vector2 screenInitialPointToWorld = ScreenToWorldPoint(ScreenInitialPoint);
            Vector2 screenCurrentPointToWorld = ScreenToWorldPoint(ScreenCurrentPoint);
            Vector3 distance = screenCurrentPointToWorld - screenInitialPointToWorld;

            // When the drag reverses direction, the timing restarts, so the fling speed reflects
            // only the latest stroke.
            if (Vector3.Dot(InertiaDirection, distance) < 0)
                InertiaInitialTime = Time.time;

            // Only the Y part of the normalized drag is kept, which restricts inertia to vertical
            // motion.
            InertiaDirection = new Vector3(0, distance.normalized.y, 0);
        }

        private void CalculateInertia()
        {
            Vector2 screenInitialPointToWorld = ScreenToWorldPoint(ScreenInitialPoint);
            Vector2 screenCurrentPointToWorld = ScreenToWorldPoint(ScreenCurrentPoint);
            Vector3 distance = screenCurrentPointToWorld - screenInitialPointToWorld;
            float posY = Mathf.Abs(distance.y);
            float time = Time.time;
            float deltaTime = time - InertiaInitialTime;

            // Example: 4 world units in 0.2 s with a clamp of 1 gives a speed of 20. Shorter drags
            // leave InertiaSpeed unchanged.
            if (posY > _inertiaDistanceClamp)
                InertiaSpeed = Mathf.Abs(posY / deltaTime);
        }

        private void UpdateVelocityByInertia()
        {
            // While the view is not interactable, the speed is frozen rather than reset, and it
            // resumes once input returns.
            if(!Interactable)
                return;
            
            if (InertiaSpeed > 0)
            {
                // Example: a speed of 1000 with a step of 200 moves the camera at 800, 600, 400
                // and 200. At 0 it stops moving. Motion runs opposite to InertiaDirection,
                // matching the sign used when dragging.
                InertiaSpeed -= _inertiaAcceleration;

                if (InertiaSpeed > 0)
                    UpdatePosition(Position + InertiaDirection * -(InertiaSpeed * Time.deltaTime));
            }
        }

        private void UpdatePositionByTouchPoint()
        {
            if(!Interactable)
                return;
            
            if (Dragging)
            {
                Vector2 screenInitialPointToWorld = ScreenToWorldPoint(ScreenInitialPoint);
                Vector2 screenCurrentPointToWorld = ScreenToWorldPoint(ScreenCurrentPoint);
                Vector3 distance = screenCurrentPointToWorld - screenInitialPointToWorld;
                // The camera moves opposite to the finger's world offset, so the map content
                // follows the finger.
                Vector3 newPos = CameraInitialPoint + new Vector3(0, -distance.y, 0);

                UpdatePosition(newPos);
            }
        }

        public void UpdatePosition(Vector3 newPosition)
        {
            Position = newPosition.ClampPoint(MinPosition, MaxPosition);
        }

        private Vector3 ScreenToWorldPoint(Vector3 point)
        {
            // The transform is moved to CameraInitialPoint for the conversion, so both drag points
            // share a fixed reference even while the camera moves. Direct transform writes bypass
            // the Position setter, so no event fires.
            Vector3 cachedPosition = Position;
            transform.position = CameraInitialPoint;
            Vector3 screenPosition = _camera.ScreenToWorldPoint(point);
            transform.position = cachedPosition;
            return screenPosition;
        }

        public void SetBottomLimit(Vector3 origin)
        {
            // The camera centre sits one half-height above the origin, putting the origin at the
            // bottom edge of the view.
            MinPosition = new Vector3(origin.x, origin.y + _camera.orthographicSize, Position.z);
        }

        public void SetTopLimit(Vector3 origin)
        {
            int offset = 3;
            // Example: a trunk at y 100 with size 5 gives a maximum y of 98, which lets the view
            // go 3 units past the trunk at the top edge.
            MaxPosition = new Vector3(origin.x, origin.y - _camera.orthographicSize + offset, Position.z);
        }

        /// <summary>
        /// In the editor, the camera falls back to one on the same object and an error is thrown if
        /// there is none. A zero target aspect takes the camera's current aspect.
        /// </summary>
        private void OnValidate()
        {
            if (_camera == null)
            {
                _camera = GetComponent<UnityEngine.Camera>();

                if (_camera == null)
                    throw new NullReferenceException("Missing Map Camera in MapCameraView");
            }

            if (_targetAspect == 0)
            {
                _targetAspect = _camera.aspect;
            }
        }
    }
}
