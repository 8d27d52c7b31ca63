// Stand-in for Unity engine: only the members this game calls.
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        // A 2D ray (infinite length) against this shape; from inside, the hit is at distance 0.
        internal bool Cast(Vector2 origin, Vector2 direction, out RaycastHit2D hit)
        {
            // Unlike Unity's public Collider2D.Cast, which sweeps this collider's own shape along
            // a direction, this tests a ray against the shape.
            hit = new RaycastHit2D();
            if (!enabled || !gameObject.activeInHierarchy) return false;
            float t;
            Vector2 normal;
            Vector2 dir = direction.sqrMagnitude > 1e-12f ? direction / direction.magnitude : Vector2.zero;
            if (!CastShape(origin, dir, out t, out normal)) return false;
            hit.collider = this;
            hit.distance = t;
            hit.point = origin + dir * t;
            hit.normal = normal;
            return true;
        }

        internal abstract bool CastShape(Vector2 origin, Vector2 direction, out float distance, out Vector2 normal);
    }

    // Host side: a box shape for 2D hits (offset and size in local units).
    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset { get; set; } = Vector2.zero;
        public Vector2 size { get; set; } = Vector2.one;

        internal override bool CastShape(Vector2 origin, Vector2 direction, out float distance, out Vector2 normal)
        {
            distance = 0f;
            normal = -direction;
            float z = transform.position.z;
            Vector3 lo = transform.InverseTransformPoint(new Vector3(origin.x, origin.y, z));
            Vector3 ld = transform.InverseTransformPoint(new Vector3(origin.x + direction.x, origin.y + direction.y, z)) - lo;
            float hx = Math.Abs(size.x) * 0.5f, hy = Math.Abs(size.y) * 0.5f;
            float cx = offset.x, cy = offset.y;
            if (lo.x >= cx - hx && lo.x <= cx + hx && lo.y >= cy - hy && lo.y <= cy + hy) return true;
            if (direction.sqrMagnitude < 1e-12f) return false;

            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            float[] o = { lo.x, lo.y }, d = { ld.x, ld.y }, c = { cx, cy }, h = { hx, hy };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < c[i] - h[i] || o[i] > c[i] + h[i]) return false;
                    continue;
                }
                float t1 = (c[i] - h[i] - o[i]) / d[i];
                float t2 = (c[i] + h[i] - o[i]) / d[i];
                float s = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
                if (t1 > tMin) { tMin = t1; axis = i; sign = s; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (axis < 0 || tMin < 0f) return false;
            Vector3 localNormal = axis == 0 ? new Vector3(sign, 0f, 0f) : new Vector3(0f, sign, 0f);
            Vector3 worldNormal = transform.TransformPoint(localNormal) - transform.TransformPoint(Vector3.zero);
            normal = new Vector2(worldNormal.x, worldNormal.y);
            if (normal.sqrMagnitude > 1e-12f) normal = normal / normal.magnitude;
            distance = tMin;
            return true;
        }
    }
}
