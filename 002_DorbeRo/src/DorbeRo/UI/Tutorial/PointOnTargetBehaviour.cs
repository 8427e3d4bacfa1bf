/*
 * Drives a tutorial spotlight by rewriting a RawImage's uvRect each frame, so that its texture
 * lines up with a TargetProxy on screen and scales with the target's width. Assigning Target
 * records the goal width and the camera choice. Update drops a destroyed target and calls
 * UpdatePoint, which eases position and radius toward their goals, converts them with GetRect and
 * mirrors the result for right-to-left layouts. Clearing the target zeroes both radii, and GetRect
 * turns a zero radius into an empty rect.
 */
using Base.UI.Components;
using Base.Utilities;
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.Tutorial
{
    public class PointOnTargetBehaviour : BehaviourComponent
    {
        private static int kUILayerName;

        public const float kMaskCircleScaleFactor = 0.68f;
        /// <summary>
        /// Multiplied by smoothDeltaTime this exceeds 1 at ordinary frame rates, and Lerp clamps
        /// it, so the position in effect jumps to the target every frame.
        /// </summary>
        private const float kMoveLerp = 10000f;
        /// <summary>
        /// At 60 fps each frame closes about 4/60 of the gap between the current and goal radius.
        /// </summary>
        private const float kSizeLerp = 4f;
        private const float kMinVisibleRectSize = 30f;
        [SerializeField]
        private RawImage _imgTarget;

        private TargetProxy _target;
        private Vector3 _position;
        private float _radius;
        private float _targetRadius;
        private bool _isUseCamera;

        private Camera MainCamera
        {
            get { return null == CameraHelper.WorldCamera ? CameraHelper.UICamera : CameraHelper.WorldCamera; }
        }

        public TargetProxy Target
        {
            get
            {
                return _target;
            }

            set
            {
                _target = value;
                if (_target != null)
                {
                    // Position is seeded only while it is still zero, so a later target starts
                    // from the previous spot.
                    if (_position.Equals(Vector3.zero))
                    {
                        _position = _target.position;
                    }
                    // The goal radius is the target's rect width: RectTransform units for UI
                    // targets, sprite pixels for sprite targets.
                    _targetRadius = _target.Rect.width;
                    _isUseCamera = _target.IsUseUICamera;
                }
                else
                {
                    _targetRadius = 0;
                    _radius = 0;
                }

                UpdatePoint();
            }
        }

        private void Update()
        {
            if (Target != null && !Target.IsAlive)
            {
                Target = null;
            }

            UpdatePoint();
        }

        private void UpdatePoint()
        {
            if (null == MainCamera)
                return;

            if (Target != null)
            {
                _position = Vector3.Lerp(_position, Target.position, Time.smoothDeltaTime * kMoveLerp);
            }

            _radius = Mathf.Lerp(_radius, _targetRadius, Time.smoothDeltaTime * kSizeLerp);
            _imgTarget.uvRect = FixRectForRtl(GetRect(_position, _radius));
        }

        private Rect FixRectForRtl(Rect rect)
        {
            RtlLayout rtl = GetComponent<RtlLayout>();
            if (rtl != null && rtl.isActiveAndEnabled)
            {
                // Mirrors horizontally: x 0.2 with width 0.5 becomes x 0.8 with width -0.5.
                rect.x = 1f - rect.x;
                rect.width = -rect.width;
            }

            return rect;
        }

        private Rect GetRect(Vector3 position, float width)
        {
            // Below 30, an empty rect is returned.
            if (width < kMinVisibleRectSize)
                return new Rect();
            Camera camera = _isUseCamera? CameraHelper.UICamera : MainCamera;
            position = RectTransformUtility.WorldToScreenPoint(camera, position);
            var canvas = _imgTarget.canvas;
            // The uv size grows as the target shrinks. Example: a canvas 1080 pixels wide with
            // scale factor 1 and width 200 gives 1080 * 0.68 / 200 = 3.672.
            float innerSizeInScreenSpace = canvas.pixelRect.width * kMaskCircleScaleFactor / width / canvas.scaleFactor;
            position.x /= canvas.pixelRect.width;
            position.y /= canvas.pixelRect.height;
            // Scaled by the main camera's height-to-width ratio; at 1080x1920, a width of 3.672
            // gives about 6.53.
            float height = innerSizeInScreenSpace * ((float)MainCamera.pixelHeight / MainCamera.pixelWidth);
            // Lerp maps the normalised screen position onto the range 0.5 down to 0.5 - size; a
            // target at screen centre with size 3.672 gives x = 0.5 - 1.836 = -1.336.
            position.x = Mathf.Lerp(0.5f, 0.5f - innerSizeInScreenSpace, position.x);
            position.y = Mathf.Lerp(0.5f, 0.5f - height, position.y);
            return new Rect(position.x, position.y, innerSizeInScreenSpace, height);
        }
    }
}
