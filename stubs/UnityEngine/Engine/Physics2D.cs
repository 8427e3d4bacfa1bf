// Stand-in for Unity's 2D physics (Unity engine): Collider2D, BoxCollider2D, CircleCollider2D, Rigidbody2D, RaycastHit2D and Physics2D; nothing moves by itself, and the queries test the enabled colliders of the active scene objects by their shapes in world space.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public virtual Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.zero);
        public virtual bool OverlapPoint(Vector2 point) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(offset), Vector3.zero);
                var h = size * 0.5f;
                for (int i = 0; i < 4; i++)
                    b.Encapsulate(transform.TransformPoint(offset + new Vector2((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y)));
                return b;
            }
        }
        public override bool OverlapPoint(Vector2 point)
        {
            var local = (Vector2)transform.InverseTransformPoint(point) - offset;
            return Mathf.Abs(local.x) <= size.x * 0.5f && Mathf.Abs(local.y) <= size.y * 0.5f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        private float WorldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        public override Bounds bounds => new Bounds(transform.TransformPoint(offset), new Vector3(WorldRadius * 2f, WorldRadius * 2f, 0f));
        public override bool OverlapPoint(Vector2 point) => ((Vector2)transform.TransformPoint(offset) - point).magnitude <= WorldRadius;
    }

    /// <summary>
    /// Keeps drag and rotation only; no velocity or forces act, whereas Unity's physics step moves
    /// the body.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        public float drag { get; set; }
        private float _rotation;
        /// <summary>The body's angle in degrees about z, not wrapped (as in Unity); the transform turns with it.</summary>
        public float rotation
        {
            get => _rotation;
            set { _rotation = value; var e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;

        private static IEnumerable<Collider2D> Colliders(int layerMask) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger));

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

        /// <summary>The colliders along the ray, nearest first; a zero direction finds the colliders holding the origin.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            bool still = direction.sqrMagnitude < 1e-12f;
            var dir = still ? Vector2.zero : direction.normalized;
            foreach (var c in Colliders(layerMask))
            {
                if (c.OverlapPoint(origin))
                {
                    if (queriesStartInColliders) hits.Add(new RaycastHit2D { collider = c, point = origin, normal = -dir, distance = 0f });
                    continue;
                }
                if (still) continue;
                var b = c.bounds;
                b.extents = new Vector3(b.extents.x, b.extents.y, 1f);
                var ray = new Ray(new Vector3(origin.x, origin.y, b.center.z), new Vector3(dir.x, dir.y, 0f));
                if (!b.IntersectRay(ray, out float d) || d > distance) continue;
                // March on from the box entry to the shape itself (a circle sits inside its box).
                float step = Mathf.Max(Mathf.Max(b.size.x, b.size.y) / 64f, 1e-4f);
                for (float t = d; t <= Mathf.Min(distance, d + b.size.magnitude); t += step)
                {
                    var p = origin + dir * t;
                    // The normal is the reversed ray direction, not the surface normal Unity
                    // gives, and the point may lie up to one step inside the shape.
                    if (c.OverlapPoint(p)) { hits.Add(new RaycastHit2D { collider = c, point = p, normal = -dir, distance = t, fraction = float.IsInfinity(distance) ? 0f : t / distance }); break; }
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => Colliders(layerMask).FirstOrDefault(c => c.OverlapPoint(point));
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) => Colliders(layerMask).Where(c => c.OverlapPoint(point)).ToArray();
    }

    /// <summary>A 3D collider: it keeps its settings; 3D physics is not simulated.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
}
