// Stand-in for the Unity engine (UnityEngine.Physics): ray casts against axis-aligned 3D box colliders, no bodies.
using System;

namespace UnityEngine
{
    public abstract class Collider : Behaviour
    {
        protected Collider()
        {
            Live<Collider>.Add(this);
        }

        internal abstract bool Span(Ray ray, out float tIn, out float tOut);
    }

    // World box = the transform's position plus center, scaled by lossyScale; rotation is ignored.
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override bool Span(Ray ray, out float tIn, out float tOut)
        {
            Vector3 p = transform.position;
            Vector3 s = transform.lossyScale;
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            bool across = Physics.Slab(o.x, d.x, p.x + center.x * s.x, Math.Abs(size.x * s.x) / 2f, out float x1, out float x2);
            across &= Physics.Slab(o.y, d.y, p.y + center.y * s.y, Math.Abs(size.y * s.y) / 2f, out float y1, out float y2);
            across &= Physics.Slab(o.z, d.z, p.z + center.z * s.z, Math.Abs(size.z * s.z) / 2f, out float z1, out float z2);
            tIn = Math.Max(x1, Math.Max(y1, z1));
            tOut = Math.Min(x2, Math.Min(y2, z2));
            return across && tIn <= tOut;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Vector3 point { get; set; }

        public float distance { get; set; }
    }

    public static class Physics
    {
        // The nearest box the ray enters; a box around the ray's origin is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            foreach (Collider collider in Live<Collider>.All())
            {
                if (collider.Span(ray, out float tIn, out float tOut) && tIn >= 0f && (hitInfo.collider == null || tIn < hitInfo.distance))
                {
                    Vector3 o = ray.origin;
                    Vector3 d = ray.direction;
                    hitInfo = new RaycastHit { collider = collider, distance = tIn, point = new Vector3(o.x + d.x * tIn, o.y + d.y * tIn, o.z + d.z * tIn) };
                }
            }
            return hitInfo.collider != null;
        }

        // Where the line o + d t crosses the slab centre ± half along one axis (t1 <= t2); false when it runs
        // beside it.
        internal static bool Slab(float o, float d, float centre, float half, out float t1, out float t2)
        {
            if (d == 0f)
            {
                t1 = float.NegativeInfinity;
                t2 = float.PositiveInfinity;
                return Math.Abs(o - centre) < half;
            }
            t1 = (centre - Math.Sign(d) * half - o) / d;
            t2 = (centre + Math.Sign(d) * half - o) / d;
            return true;
        }
    }
}
