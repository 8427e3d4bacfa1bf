// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity engine): no device; the player drives it with Input.Tap, which the next frame sees as a press (touch Began, mouse button down) and the frame after as the release.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public static class Input
    {
        private static readonly Queue<Vector2> _pendingTaps = new Queue<Vector2>();
        private static Touch? _touch;
        private static Vector3 _mousePosition;

        static Input() { FrameLoop.FrameEnded += Advance; }

        /// <summary>
        /// A tap at a screen point (pixels, origin bottom left): the next frame sees the press
        /// (touch Began, mouse button 0 down), the frame after it the release (touch Ended, mouse button 0 up).
        /// Taps given before the last one is over wait their turn; a point off the screen is no touch.
        /// </summary>
        public static void Tap(Vector2 screenPosition)
        {
            // A touch comes from the screen alone: a point off it reaches nothing.
            if (screenPosition.x < 0 || screenPosition.y < 0 || screenPosition.x > Screen.width || screenPosition.y > Screen.height) return;
            _pendingTaps.Enqueue(screenPosition);
            if (_touch == null) BeginNext();
        }

        private static void BeginNext()
        {
            if (_pendingTaps.Count == 0) return;
            var p = _pendingTaps.Dequeue();
            _mousePosition = new Vector3(p.x, p.y, 0f);
            _touch = new Touch { fingerId = 0, position = p, rawPosition = p, tapCount = 1, phase = TouchPhase.Began };
        }

        private static void Advance()
        {
            if (_touch == null) return;
            var t = _touch.Value;
            if (t.phase == TouchPhase.Began)
            {
                t.phase = TouchPhase.Ended;
                t.deltaTime = Time.deltaTime;
                _touch = t;
            }
            else
            {
                _touch = null;
                BeginNext();
            }
        }

        private static bool Pressed => _touch != null && _touch.Value.phase != TouchPhase.Ended && _touch.Value.phase != TouchPhase.Canceled;

        public static bool touchSupported => Application.isMobilePlatform;
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool mousePresent => true;

        public static int touchCount => _touch == null ? 0 : 1;
        public static Touch[] touches => _touch == null ? new Touch[0] : new[] { _touch.Value };
        public static Touch GetTouch(int index)
        {
            if (_touch == null || index != 0) throw new System.ArgumentException("Index out of bounds.");
            return _touch.Value;
        }

        public static Vector3 mousePosition => _mousePosition;
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static bool GetMouseButton(int button) => button == 0 && Pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && _touch != null && _touch.Value.phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && _touch != null && _touch.Value.phase == TouchPhase.Ended;

        /// <summary>There is no keyboard: only the mouse button counts as a key.</summary>
        public static bool anyKey => Pressed;
        public static bool anyKeyDown => GetMouseButtonDown(0);
        public static bool GetKey(KeyCode key) => key == KeyCode.Mouse0 && GetMouseButton(0);
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Mouse0 && GetMouseButtonDown(0);
        public static bool GetKeyUp(KeyCode key) => key == KeyCode.Mouse0 && GetMouseButtonUp(0);
        public static bool GetKey(string name) => false;
        public static bool GetKeyDown(string name) => false;
        public static bool GetKeyUp(string name) => false;
        public static bool GetButton(string buttonName) => false;
        public static bool GetButtonDown(string buttonName) => false;
        public static float GetAxis(string axisName) => 0f;
    }
}
