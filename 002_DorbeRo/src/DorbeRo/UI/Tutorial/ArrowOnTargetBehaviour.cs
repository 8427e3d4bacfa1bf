/*
 * Keeps a tutorial arrow on a UI canvas pointing at a TargetProxy. Each frame, Update converts the
 * target's position into canvas space and clamps it into a bounds rect, which is the enclosing
 * RectMask2D's canvas rect or else the canvas area. It records whether clamping moved the point
 * and places the arrow there. With AutoRotate on, the arrow turns toward the target, eased by
 * LerpAngle, and is pushed outward along its facing. Assigning Target starts a delayed fade-in
 * tagged with this component as tween id, then runs Update at once.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Core;

namespace DorbeRo.UI.Tutorial
{
    public sealed class ArrowOnTargetBehaviour : BehaviourComponent
    {
        /// <summary>
        /// Minimum shift, in canvas units, that clamping must cause on either axis before
        /// IsOutOfBounds becomes true.
        /// </summary>
        private const float kOutOfBoundsError = 0.01f;
        /// <summary>
        /// Extra distance the arrow is pushed along its facing direction, in the arrow parent's
        /// local units.
        /// </summary>
        private const float kOffset = 50;
        private const float kAngleOffset = 90;

        [SerializeField]
        private TargetProxy _target;

        [SerializeField]
        private RectTransform _arrow;
        [SerializeField]
        private CanvasGroup _canvasGroup;
        private RectTransform _canvasRectTransform;
        private float _rotationAngle;
        /// <summary>
        /// Used as the LerpAngle factor together with Time.deltaTime; at 10 and 60 fps, each frame
        /// closes about a sixth of the remaining angle.
        /// </summary>
        [SerializeField]
        private float kRotationDuration = 10;
        /// <summary>
        /// Every Target assignment sets this, so the next Update looks up the parent Canvas again;
        /// it is cleared only once a Canvas is found.
        /// </summary>
        private bool _invalidateTarget = true;

        /// <summary>
        /// When false, Update keeps easing toward the angle last given to ArrowRotation instead of
        /// aiming at the target, and GetBounds keeps the full canvas height.
        /// </summary>
        public bool AutoRotate = true;

        public bool IsOutOfBounds { get; private set; }

        public TargetProxy Target
        {
            set
            {
                _invalidateTarget = true;
                _target = Math.Abs(ArrowRotation - -1) < 0.0001 ? null : value;
                // Stops any fade started by an earlier assignment, because AnimateAlpha tags its
                // tween with this component as id.
                DOTween.Kill(this);
                _arrow.gameObject.SetActive(null != _target);
                if (_target == null)
                    return;
                // If the Update call below returns early because no Canvas is found, the arrow
                // stays at this world position.
                _arrow.position = _target.position;
                AnimateAlpha();
                Update();
            }
        }

        public float Value
        {
            get { return _canvasGroup.alpha; }
            set { _canvasGroup.alpha = value; }
        }

        /// <summary>
        /// Kills the fade tween first so that it cannot overwrite this alpha on later frames.
        /// </summary>
        public void ForceSetAlpha(float value)
        {
            DOTween.Kill(this);
            _canvasGroup.alpha = value;
        }

        /// <summary>
        /// The setter also stores the angle in _rotationAngle, so Update's LerpAngle holds it there
        /// while AutoRotate is off; the getter reads eulerAngles z, which Unity reports in the 0 to
        /// 360 range.
        /// </summary>
        public float ArrowRotation
        {
            private get { return _arrow.eulerAngles.z; }
            set
            {
                _arrow.eulerAngles = new Vector3(0, 0, value);
                _rotationAngle = _arrow.eulerAngles.z;
            }
        }

        /// <summary>
        /// Fades from 0 to 1 over 0.5 s after a 0.5 s delay, so the arrow is fully visible one
        /// second after assignment.
        /// </summary>
        private void AnimateAlpha()
        {
            _canvasGroup.alpha = 0;
            var tween = DOTween.To(() => Value, x =>
            {
                Value = x;
            }, 1, 0.5f).SetDelay(0.5f);
            tween.SetId(this);
        }

        private void Update()
        {
            if (_target == null || null == _target.gameObject)
                return;
            // Until a Canvas parent exists, the lookup is retried every frame.
            if (_invalidateTarget && null != GetComponentInParent<Canvas>())
            {
                var canvas = GetComponentInParent<Canvas>();
                _canvasRectTransform = canvas.GetComponent<RectTransform>();
                _invalidateTarget = false;
            }

            // canvas invalid
            if (null == _canvasRectTransform)
                return;

            var targetPosition = _target.position;
            var localPoint = _canvasRectTransform.InverseTransformPoint(targetPosition);
            var bounds = GetBounds(_target);
            var oldLocalPoint = localPoint;
            localPoint.x = Mathf.Clamp(localPoint.x, bounds.xMin, bounds.xMax);
            localPoint.y = Mathf.Clamp(localPoint.y, bounds.yMin, bounds.yMax);
            // Example: a target at local x 700 with bounds xMax 500 is clamped to 500, a 200
            // shift, so IsOutOfBounds is true.
            IsOutOfBounds = Mathf.Abs(oldLocalPoint.x - localPoint.x) >= kOutOfBoundsError ||
                            Mathf.Abs(oldLocalPoint.y - localPoint.y) >= kOutOfBoundsError;

            var globalPoint = _canvasRectTransform.TransformPoint(localPoint);
            // The clamped point goes back to world space and then into the arrow parent's local
            // space, because localPosition is assigned at the end.
            var newPosition = _arrow.parent.worldToLocalMatrix.MultiplyPoint(globalPoint);

            if (AutoRotate)
            {
                // The angle runs from a point at the clamped x and the world height of GetCenter
                // to the unclamped target; the 90 degree offset turns that Atan2 direction into
                // the arrow's z rotation.
                var point = new Vector2(targetPosition.x, targetPosition.y);
                var canvasGlobalPoint = _canvasRectTransform.TransformPoint(GetCenter(bounds));
                var prevPoint = new Vector2(globalPoint.x, canvasGlobalPoint.y);
                var angle = Mathf.Atan2(point.y - prevPoint.y, point.x - prevPoint.x) * Mathf.Rad2Deg;
                _rotationAngle = angle + kAngleOffset;
            }
            // LerpAngle takes the shorter way round, so easing from 350 to 10 passes through 0
            // rather than through 180.
            var rotation = Mathf.LerpAngle(ArrowRotation, _rotationAngle, Time.deltaTime * kRotationDuration);
            _arrow.eulerAngles = new Vector3(0, 0, rotation);

            // (sin, cos) of the rotation gives the push direction: first a quarter of the arrow's
            // height, then kOffset. Example: rotation 0 and height 100 add 25 and then 50 on y.
            var sin = Mathf.Sin(Mathf.PI / 180 * rotation);
            var cos = Mathf.Cos(Mathf.PI / 180 * rotation);
            newPosition.x += sin * _arrow.sizeDelta.y * 0.25f;
            newPosition.y += cos * _arrow.sizeDelta.y * 0.25f;
            var endPosition = newPosition;
            endPosition.x += sin * kOffset;
            endPosition.y += cos * kOffset;
            // Lerp with t 0 returns its first argument, so the arrow ends at endPosition.
            var offset = Vector3.Lerp(endPosition, newPosition, 0.000f);
            _arrow.localPosition = offset;
        }

        /// <summary>
        /// Point halfway across and 80% up the bounds; bounds with y -864 and height 1728 give y
        /// 518.4.
        /// </summary>
        private Vector2 GetCenter(Rect bounds)
        {
            return new Vector2(bounds.x + bounds.width / 2, bounds.y + bounds.height * 0.8f);
        }

        /// <summary>
        /// With a RectMask2D above the target, the mask's canvas rect is used. Otherwise the rect
        /// is canvas-sized, with its height cut to 90% when AutoRotate is on.
        /// </summary>
        private Rect GetBounds(TargetProxy target)
        {
            var bounds = new Rect();

            var canvasSize = _canvasRectTransform.sizeDelta;
            var mask = target.gameObject.GetComponentInParent<RectMask2D>();
            if (mask != null)
            {
                bounds = mask.canvasRect;
            }
            else
            {
                if (AutoRotate)
                {
                    canvasSize.y *= 0.9f;
                }

                // With pivot 0.5 this puts half the size below zero: width 1000 gives x -500, so
                // the rect spans -500 to 500.
                bounds.x = -canvasSize.x - -canvasSize.x * _canvasRectTransform.pivot.x;
                bounds.y = -canvasSize.y - -canvasSize.y * _canvasRectTransform.pivot.y;
                bounds.width = canvasSize.x;
                bounds.height = canvasSize.y;
            }
            return bounds;
        }
    }
}
