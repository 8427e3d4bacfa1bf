/*
 * Wraps a Unity component that a tutorial effect points at. The arrow and spotlight behaviours get
 * one interface for its world position with z set to zero, its rotation, its size rect and the
 * camera to project with. The RectTransform subclass reports its own rect, asks for the UI camera
 * and returns the rect's centre instead of its pivot. The Transform subclass reports the rect of a
 * SpriteRenderer it finds and asks for the world camera. IsAlive and gameObject use Unity's null
 * comparison, so a destroyed component reads as gone.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.Tutorial
{
    public abstract class TargetProxy
    {
        protected readonly Component _component;

        public bool IsAlive
        {
            get
            {
                return null != _component;
            }
        }

        public virtual Vector3 position {
            get
            {
                var pos = _component.transform.position;
                pos.z = 0;
                return pos;
            }
        }
        public Quaternion rotation { get { return _component.transform.rotation; } }

        public GameObject gameObject { get { return null != _component ? _component.gameObject : null; } }

        public abstract Rect Rect { get; }
        public abstract bool IsUseUICamera { get; }

        /// <summary>
        /// Transform.InverseTransformPoint returns a Vector3, which is narrowed to Vector2 here,
        /// dropping z.
        /// </summary>
        public Vector2 InverseTransformPoint(Vector3 worldPoint)
        {
            return _component.transform.InverseTransformPoint(worldPoint);
        }

        protected TargetProxy(Component component)
        {
            _component = component;
        }
    }

    public sealed class TargetRectTranformProxy : TargetProxy
    {
        public TargetRectTranformProxy(RectTransform transform):base(transform)
        {
        }

        public override bool IsUseUICamera
        {
            get
            {
                return true;
            }
        }

        public override Rect Rect
        {
            get
            {
                // Rect in the RectTransform's own local units.
                return (_component as RectTransform).rect;
            }
        }

        public override Vector3 position
        {
            get
            {
                var transform = _component as RectTransform;
                // Returns zero when the wrapped component is not a RectTransform.
                if (null == transform)
                    return Vector3.zero;
                var offset = Vector3.zero;
                // The offset from pivot to rect centre is added when either pivot axis differs from 0.5.
                if (transform.pivot.x != 0.5f || transform.pivot.y != 0.5f)
                {
                    {
                        // corners[0] is bottom-left and corners[2] top-right in world space.
                        // Example: pivot (0,0) at (100,100) with a 50x20 world size gives centre
                        // (125,110) and offset (25,10).
                        var corners = new Vector3[4];
                        transform.GetWorldCorners(corners);
                        var rect = new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x,
                            corners[2].y - corners[0].y);
                        offset = new Vector3(rect.center.x - transform.position.x, rect.center.y - transform.position.y);
                    }
                }

                return transform.position + offset;
            }
        }
    }

    public sealed class TargetLocationTransformProxy : TargetProxy
    {

        private readonly SpriteRenderer _renderer;

        /// <summary>
        /// Prefers the first SpriteRenderer returned by GetComponentsInChildren, then one on the
        /// transform itself. If neither exists, the renderer stays null and Rect cannot be read.
        /// </summary>
        public TargetLocationTransformProxy(Transform transform):base(transform)
        {
            var renderers = transform.GetComponentsInChildren<SpriteRenderer>();
            _renderer = renderers.Length > 0? renderers[0] : null;
            _renderer = null == _renderer ? transform.GetComponent<SpriteRenderer>() : _renderer;
        }

        public override Rect Rect
        {
            get
            {
                // Sprite rect, measured in texture pixels.
                return _renderer.sprite.rect;
            }
        }

        public override bool IsUseUICamera
        {
            get
            {
                return false;
            }
        }
    }
}
