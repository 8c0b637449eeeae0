// Stand-in for the Unity engine (UnityEngine.Physics2D): ray and circle casts against axis-aligned 2D colliders, no bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // World shape = the transform's position plus offset, scaled by lossyScale; rotation is ignored.
    public abstract class Collider2D : Behaviour
    {
        protected Collider2D()
        {
            Live<Collider2D>.Add(this);
        }

        public Vector2 offset { get; set; }

        protected void Centre(out float cx, out float cy)
        {
            Vector3 p = transform.position;
            Vector3 s = transform.lossyScale;
            cx = p.x + offset.x * s.x;
            cy = p.y + offset.y * s.y;
        }

        // Where the line o + d t (d of length 1) enters and leaves the shape grown by r, and the normal where it enters.
        internal abstract bool Span(float ox, float oy, float dx, float dy, float r, out float tIn, out float tOut, out float nx, out float ny);

        // The point of the shape nearest to (px, py).
        internal abstract void Closest(ref float px, ref float py);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        private void Bounds(out float cx, out float cy, out float hx, out float hy)
        {
            Centre(out cx, out cy);
            Vector3 s = transform.lossyScale;
            hx = Math.Abs(size.x * s.x) / 2f;
            hy = Math.Abs(size.y * s.y) / 2f;
        }

        internal override bool Span(float ox, float oy, float dx, float dy, float r, out float tIn, out float tOut, out float nx, out float ny)
        {
            Bounds(out float cx, out float cy, out float hx, out float hy);
            bool across = Physics.Slab(ox, dx, cx, hx + r, out float x1, out float x2);
            across &= Physics.Slab(oy, dy, cy, hy + r, out float y1, out float y2);
            tIn = Math.Max(x1, y1);
            tOut = Math.Min(x2, y2);
            nx = x1 > y1 ? -Math.Sign(dx) : 0f;
            ny = x1 > y1 ? 0f : -Math.Sign(dy);
            return across && tIn <= tOut;
        }

        internal override void Closest(ref float px, ref float py)
        {
            Bounds(out float cx, out float cy, out float hx, out float hy);
            px = Math.Clamp(px, cx - hx, cx + hx);
            py = Math.Clamp(py, cy - hy, cy + hy);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        private float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal override bool Span(float ox, float oy, float dx, float dy, float r, out float tIn, out float tOut, out float nx, out float ny)
        {
            Centre(out float cx, out float cy);
            float grown = WorldRadius + r;
            float mx = ox - cx;
            float my = oy - cy;
            float b = mx * dx + my * dy;
            float disc = b * b - (mx * mx + my * my - grown * grown);
            float root = MathF.Sqrt(Math.Max(disc, 0f));
            tIn = -b - root;
            tOut = -b + root;
            nx = (mx + dx * tIn) / grown;
            ny = (my + dy * tIn) / grown;
            return disc >= 0f;
        }

        internal override void Closest(ref float px, ref float py)
        {
            Centre(out float cx, out float cy);
            float ex = px - cx;
            float ey = py - cy;
            float length = MathF.Sqrt(ex * ex + ey * ey);
            if (length > WorldRadius)
            {
                px = cx + ex / length * WorldRadius;
                py = cy + ey / length * WorldRadius;
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Vector2 point { get; set; }

        // The normal of the face crossed.
        public Vector2 normal { get; set; }

        public float distance { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The default mask of -1 takes every layer, unlike Unity, whose default mask skips the
        /// Ignore Raycast layer.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            return Casts(origin, 0f, direction, distance, layerMask).FirstOrDefault();
        }

        // Every collider crossed, nearest first.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            return Casts(origin, 0f, direction, distance, layerMask).ToArray();
        }

        // The first collider the circle touches while moving; point is on that collider's surface.
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            return Casts(origin, radius, direction, distance, layerMask).FirstOrDefault();
        }

        // A cast that starts inside a collider hits it at distance 0: a ray's normal is against its direction,
        // a circle's is the normal of the face it came in through.
        private static IEnumerable<RaycastHit2D> Casts(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            float length = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float dx = length > 0f ? direction.x / length : 0f;
            float dy = length > 0f ? direction.y / length : 0f;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D collider in Live<Collider2D>.All())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0
                    || !collider.Span(origin.x, origin.y, dx, dy, radius, out float tIn, out float tOut, out float nx, out float ny)
                    || tOut <= 0f || tIn > distance)
                {
                    continue;
                }
                float t = Math.Max(tIn, 0f);
                float px = origin.x + dx * t;
                float py = origin.y + dy * t;
                collider.Closest(ref px, ref py);
                hits.Add(new RaycastHit2D
                {
                    collider = collider,
                    point = new Vector2(px, py),
                    normal = tIn < 0f && radius == 0f ? new Vector2(-dx, -dy) : new Vector2(nx, ny),
                    distance = t,
                });
            }
            return hits.OrderBy(h => h.distance);
        }
    }
}
