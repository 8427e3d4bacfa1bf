/*
 * Drives a rectangular highlight by rewriting the uvRect of a RawImage so that its mask texture
 * frames a tracked target. Assigning Target seeds the position and the target size. Each Update
 * follows the target's position and eases the drawn width and height toward the target's size. It
 * then maps the world point to normalized screen space through the chosen camera, and mirrors the
 * rect when an active RtlLayout sits on the same object. A target that stops being alive is
 * dropped, which collapses the highlight.
 */
using Base.UI.Components;
using Base.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DorbeRo.UI.Tutorial
{
    public sealed class PointOnTargetRectBehaviour : Core.BehaviourComponent
    {
        public const float kMaskCircleScaleFactor = 0.76f;
        /// <summary>
        /// Multiplied by smoothDeltaTime to form the lerp t. At 0.016 s per frame that is 160,
        /// which Lerp clamps to 1, so the position effectively snaps to the target each frame.
        /// </summary>
        private const float kMoveLerp = 10000.0f;
        /// <summary>
        /// At 0.016 s per frame the size t is 0.064, so width and height close about 6% of the
        /// remaining gap each frame.
        /// </summary>
        private const float kSizeLerp = 4.0f;
        private const float kMinVisibleRectSize = 30.0f; //smallest size shown
        [SerializeField] private RawImage _imgTarget;

        private TargetProxy _target;
        private Vector3 _position;

        private float _width;
        private float _height;

        private float _targetWidth;
        private float _targetHeight;

        private bool _isUseCamera;

        public Camera MainCamera
        {
            // Falls back to the UI camera when no world camera is set; a null result makes
            // UpdatePoint do nothing.
            get { return null == CameraHelper.WorldCamera ? CameraHelper.UICamera : CameraHelper.WorldCamera; }
        }

        public TargetProxy Target
        {
            set
            {
                _target = value;
                if (_target != null)
                {
                    // Position is seeded only while it is still at zero, so the first target
                    // starts in place instead of sliding in from the world origin.
                    if (_position.Equals(Vector3.zero))
                    {
                        _position = _target.position;
                    }
                    _targetWidth  = _target.Rect.width;
                    _targetHeight = _target.Rect.height;
                    _isUseCamera = _target.IsUseUICamera;
                }
                else
                {
                    // Zeroing both the current and the target sizes makes GetRect return an empty
                    // rect at once, instead of shrinking the hole over several frames.
                    _targetWidth = 0;
                    _targetHeight = 0;
                    _width = 0;
                    _height = 0;
                }
                UpdatePoint();
            }
            get { return _target; }
        }

        private void Update()
        {
            // Clearing through the setter rather than the field runs the size reset there.
            if (Target != null && !Target.IsAlive)
            {
                Target = null;
            }
            UpdatePoint();
        }

        private void UpdatePoint()
        {
            if (null == MainCamera)
            {
                return;
            }

            if (Target != null)
            {
                // Vector2.Lerp drops z, so z is copied from the target on the next line.
                _position = Vector2.Lerp(_position, Target.position, Time.smoothDeltaTime * kMoveLerp);
                _position.z = Target.position.z;
            }

            _width = Mathf.Lerp(_width, _targetWidth, Time.smoothDeltaTime * kSizeLerp);
            _height = Mathf.Lerp(_height, _targetHeight, Time.smoothDeltaTime * kSizeLerp);
            _imgTarget.uvRect = FixRectForRtl(GetRect(_position, _width, _height));
        }

        private Rect FixRectForRtl(Rect rect)
        {
            var layouter = GetComponent<RtlLayout>();
            if (layouter != null && layouter.isActiveAndEnabled)
            {
                // Mirroring x around 1 and negating the width flips the texture horizontally.
                rect.x = 1 - rect.x;
                rect.width = -rect.width;
            }
            return rect;
        }

        private Rect GetRect(Vector3 position, float width, float height)
        {
            // Below the minimum width the highlight is an empty Rect. A cleared target (width 0)
            // always lands here.
            if (width < kMinVisibleRectSize)
            {
                return new Rect();
            }

            // Targets flagged IsUseUICamera are projected with the UI camera even when a world
            // camera exists.
            var camera = _isUseCamera ? CameraHelper.UICamera : MainCamera;
            position = RectTransformUtility.WorldToScreenPoint(camera, position);

            var canvas = _imgTarget.canvas;
            // Example: a 1920-pixel-wide canvas at scale factor 1 with a width of 400 gives a uv
            // width of 1920 * 0.76 / 400 = 3.648.
            var x = canvas.pixelRect.width * kMaskCircleScaleFactor / width / canvas.scaleFactor;
            position.x /= canvas.pixelRect.width;
            position.y /= canvas.pixelRect.height;

            var y = canvas.pixelRect.height * kMaskCircleScaleFactor / height / canvas.scaleFactor;
            // A normalized screen x of 0 maps to 0.5 and a normalized x of 1 maps to 0.5 - x. With
            // x = 3.648, a centered target (0.5) gives -1.324.
            position.x = Mathf.Lerp(0.5f, 0.5f - x, position.x);
            position.y = Mathf.Lerp(0.5f, 0.5f - y, position.y);

            return new Rect(position.x, position.y, x, y);
        }
    }
}
