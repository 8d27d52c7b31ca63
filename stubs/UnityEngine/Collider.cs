// Stand-in for Unity engine: only the members this game calls.
using System;

namespace UnityEngine
{
    // Shapes are taken from the transform (TransformPoint / InverseTransformPoint), so position,
    // rotation and scale of the whole hierarchy count.
    public abstract class Collider : Component
    {
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        public bool isTrigger { get; set; }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(ray, 0f, maxDistance, out hitInfo);
        }

        // A ray (radius 0) or a swept sphere against this shape; false when disabled or inactive.
        internal bool Cast(Ray ray, float radius, float maxDistance, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            if (!mEnabled || !gameObject.activeInHierarchy || ray.direction.sqrMagnitude < 1e-12f) return false;
            float t;
            Vector3 normal;
            if (!CastShape(ray, radius, out t, out normal) || t > maxDistance) return false;
            hitInfo.collider = this;
            hitInfo.distance = t;
            hitInfo.normal = normal;
            hitInfo.point = ray.GetPoint(t) - normal * radius;
            return true;
        }

        internal abstract bool CastShape(Ray ray, float radius, out float distance, out Vector3 normal);

        // The length in world units of one local unit along a local axis.
        internal float AxisScale(Vector3 localAxis)
        {
            return (transform.TransformPoint(localAxis) - transform.TransformPoint(Vector3.zero)).magnitude;
        }

        // Slab test in local space: the map is affine, so the ray parameter stays the world
        // distance. The box grows by the sweep radius along each axis.
        internal bool CastLocalBox(Vector3 center, Vector3 size, Ray ray, float radius, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Transform t = transform;
            Vector3 lo = t.InverseTransformPoint(ray.origin);
            Vector3 ld = t.InverseTransformPoint(ray.origin + ray.direction) - lo;
            Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int hitAxis = -1;
            float hitSign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float scale = AxisScale(axes[i]);
                float half = Math.Abs(Get(size, i)) * 0.5f + (scale > 1e-6f ? radius / scale : 0f);
                float c = Get(center, i), o = Get(lo, i), d = Get(ld, i);
                if (Math.Abs(d) < 1e-12f)
                {
                    if (o < c - half || o > c + half) return false;
                    continue;
                }
                float t1 = (c - half - o) / d;
                float t2 = (c + half - o) / d;
                float sign = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tMin) { tMin = t1; hitAxis = i; hitSign = sign; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (hitAxis < 0 || tMin < 0f) return false;
            Vector3 localNormal = axes[hitAxis] * hitSign;
            // World normal through the inverse transpose of the world-to-local map.
            Vector3 origin = t.InverseTransformPoint(Vector3.zero);
            normal = new Vector3(
                Vector3.Dot(t.InverseTransformPoint(Vector3.right) - origin, localNormal),
                Vector3.Dot(t.InverseTransformPoint(Vector3.up) - origin, localNormal),
                Vector3.Dot(t.InverseTransformPoint(Vector3.forward) - origin, localNormal)).normalized;
            distance = tMin;
            return true;
        }

        private static float Get(Vector3 v, int i) { return i == 0 ? v.x : (i == 1 ? v.y : v.z); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool CastShape(Ray ray, float radius, out float distance, out Vector3 normal)
        {
            return CastLocalBox(center, size, ray, radius, out distance, out normal);
        }
    }

    // The mesh is not read: the shape is the object's unit box.
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override bool CastShape(Ray ray, float radius, out float distance, out Vector3 normal)
        {
            return CastLocalBox(Vector3.zero, Vector3.one, ray, radius, out distance, out normal);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        // 0 = X, 1 = Y, 2 = Z.
        public int direction { get; set; } = 1;

        internal override bool CastShape(Ray ray, float castRadius, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };
            Vector3 axisLocal = axes[direction];
            Vector3 wc = transform.TransformPoint(center);
            Vector3 axisWorld = transform.TransformPoint(center + axisLocal) - wc;
            float axisScale = axisWorld.magnitude;
            if (axisScale < 1e-6f) return false;
            Vector3 u = axisWorld / axisScale;
            float radiusScale = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (i != direction) radiusScale = Math.Max(radiusScale, AxisScale(axes[i]));
            }
            float r = Math.Abs(radius) * radiusScale + castRadius;
            float half = Math.Max(0f, Math.Abs(height) * axisScale * 0.5f - Math.Abs(radius) * radiusScale);
            Vector3 a = wc - u * half;
            Vector3 b = wc + u * half;
            Vector3 o = ray.origin, d = ray.direction;

            // A ray starting inside the capsule does not hit it.
            float s0 = Mathf.Clamp(Vector3.Dot(o - a, u), 0f, 2f * half);
            if ((o - (a + u * s0)).sqrMagnitude <= r * r) return false;

            bool found = false;
            float best = float.PositiveInfinity;

            // The side of the cylinder.
            Vector3 m = o - a;
            float md = Vector3.Dot(m, u), nd = Vector3.Dot(d, u);
            Vector3 mp = m - u * md, np = d - u * nd;
            float qa = Vector3.Dot(np, np);
            if (qa > 1e-12f)
            {
                float qb = Vector3.Dot(mp, np);
                float qc = Vector3.Dot(mp, mp) - r * r;
                float disc = qb * qb - qa * qc;
                if (disc >= 0f)
                {
                    float t = (-qb - (float)Math.Sqrt(disc)) / qa;
                    float s = md + t * nd;
                    if (t >= 0f && s >= 0f && s <= 2f * half)
                    {
                        best = t;
                        normal = (mp + np * t).normalized;
                        found = true;
                    }
                }
            }

            // The two end caps.
            foreach (Vector3 cap in new Vector3[] { a, b })
            {
                Vector3 mc = o - cap;
                float sb = Vector3.Dot(mc, d);
                float sc = Vector3.Dot(mc, mc) - r * r;
                float disc = sb * sb - sc;
                if (disc < 0f) continue;
                float t = -sb - (float)Math.Sqrt(disc);
                if (t >= 0f && t < best)
                {
                    best = t;
                    normal = (o + d * t - cap).normalized;
                    found = true;
                }
            }

            distance = best;
            return found;
        }
    }

    /// <summary>
    /// Unity also declares Force with value 0. It is missing here, so (ForceMode)0 falls to the
    /// default case, which divides by mass and scales by Time.deltaTime as Force does.
    /// </summary>
    public enum ForceMode
    {
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    // Nothing is simulated: forces only change the kept velocity.
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }

        /// <summary>
        /// Velocity changes at once here. Unity gathers added forces and applies them at the next
        /// physics step, so there a velocity read right after AddForce does not yet show the force.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
                default: velocity += force / mass * Time.deltaTime; break;
            }
        }
    }
}
