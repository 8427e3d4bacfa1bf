// Stand-in for UnityEngine.Plane and GeometryUtility (Unity engine): a plane as normal and distance; a camera's six frustum planes and the box-against-frustum test, with real math.
namespace UnityEngine
{
    public struct Plane
    {
        private Vector3 m_Normal;
        private float m_Distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_Normal = inNormal.normalized;
            m_Distance = -Vector3.Dot(m_Normal, inPoint);
        }
        public Plane(Vector3 inNormal, float d) { m_Normal = inNormal.normalized; m_Distance = d; }

        public Vector3 normal { get => m_Normal; set => m_Normal = value; }
        public float distance { get => m_Distance; set => m_Distance = value; }

        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(m_Normal, point) + m_Distance;
        public bool GetSide(Vector3 point) => GetDistanceToPoint(point) > 0f;
        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, m_Normal);
            float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
            if (Mathf.Approximately(vdot, 0f)) { enter = 0f; return false; }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }

    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near, far; each normal points into the frustum.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Vector3 C(float x, float y, float z) => camera.ViewportToWorldPoint(new Vector3(x, y, z));
            float n = camera.nearClipPlane, f = camera.farClipPlane;
            Vector3 nbl = C(0, 0, n), nbr = C(1, 0, n), ntl = C(0, 1, n), ntr = C(1, 1, n);
            Vector3 fbl = C(0, 0, f), fbr = C(1, 0, f), ftl = C(0, 1, f);
            var forward = camera.transform.forward;
            var inside = C(0.5f, 0.5f, (n + f) * 0.5f);
            return new[]
            {
                FromPoints(nbl, fbl, ntl, inside),
                FromPoints(nbr, ntr, fbr, inside),
                FromPoints(nbl, nbr, fbl, inside),
                FromPoints(ntl, ftl, ntr, inside),
                new Plane(forward, nbl),
                new Plane(-forward, fbl),
            };
        }

        private static Plane FromPoints(Vector3 a, Vector3 b, Vector3 c, Vector3 inside)
        {
            var plane = new Plane(Vector3.Cross(b - a, c - a), a);
            return plane.GetDistanceToPoint(inside) < 0f ? new Plane(-plane.normal, a) : plane;
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (var p in planes)
            {
                var n = p.normal;
                var farthest = new Vector3(n.x >= 0 ? bounds.max.x : bounds.min.x, n.y >= 0 ? bounds.max.y : bounds.min.y, n.z >= 0 ? bounds.max.z : bounds.min.z);
                if (p.GetDistanceToPoint(farthest) < 0f) return false;
            }
            return true;
        }
    }
}
