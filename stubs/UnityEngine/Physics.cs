// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine
{
    // Real geometric queries against the enabled colliders of active objects; the nearest hit
    // wins. Rays starting inside a collider do not hit it, as in Unity.
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Cast(ray, 0f, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(ray, 0f, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray, 0f, out hitInfo, maxDistance, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Linecast(start, end, out hitInfo, DefaultRaycastLayers);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            Vector3 d = end - start;
            return Cast(new Ray(start, d), 0f, out hitInfo, d.magnitude, layerMask);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(ray, radius, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        private static bool Cast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c == null || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                RaycastHit h;
                if (c.Cast(ray, radius, maxDistance, out h) && (!found || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    found = true;
                }
            }
            return found;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // A zero direction tests only the origin point; a hit from inside a collider has
        // distance 0, as in Unity. Among equal distances the first collider found wins.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D best = new RaycastHit2D();
            bool found = false;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c == null || (DefaultRaycastLayers & (1 << c.gameObject.layer)) == 0) continue;
                RaycastHit2D h;
                if (c.Cast(origin, direction, out h) && (!found || h.distance < best.distance))
                {
                    best = h;
                    found = true;
                }
            }
            return best;
        }
    }
}
