// Stand-in for Unity's physics: Collider, BoxCollider, SphereCollider, CharacterController, Rigidbody, Physics and
// RaycastHit (engine stand-in; plain, draws nothing). Shapes are axis-aligned boxes (a box collider, a character controller's
// capsule by its bounding box) and spheres, placed by the transform's world position and scale; rotation is ignored.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Gives colliders world shapes as axis-aligned boxes or spheres, and answers raycasts, sphere
    /// overlaps and floor searches by testing every live collider of every active object on each
    /// call. CharacterController.Move and TriggerPass both run Triggers, which keeps overlapping
    /// pairs in touching and sends OnTriggerEnter once for each pair that starts to overlap.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The world shape: a box (half extents, radius < 0) or a sphere (radius); false for a collider without a shape.
        internal virtual bool Shape(out Vector3 center, out Vector3 half, out float radius)
        {
            center = half = Vector3.zero;
            radius = -1f;
            return false;
        }

        internal bool Live => !destroyed && enabled && go.inScene && go.activeInHierarchy && Shape(out _, out _, out _);

        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool Shape(out Vector3 c, out Vector3 half, out float radius)
        {
            c = transform.TransformPoint(center);
            half = Abs(Vector3.Scale(transform.lossyScale, size)) * 0.5f;
            radius = -1f;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override bool Shape(out Vector3 c, out Vector3 half, out float r)
        {
            Vector3 s = Abs(transform.lossyScale);
            c = transform.TransformPoint(center);
            r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
            half = new Vector3(r, r, r);
            return true;
        }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float stepOffset { get; set; } = 0.3f;

        internal override bool Shape(out Vector3 c, out Vector3 half, out float r)
        {
            Vector3 s = Abs(transform.lossyScale);
            c = transform.TransformPoint(center);
            float hr = radius * Math.Max(s.x, s.z);
            half = new Vector3(hr, Math.Max(height * 0.5f, radius) * s.y, hr);
            r = -1f;
            return true;
        }

        // On the ground plane (y <= 0) or standing on a non-trigger collider.
        public bool isGrounded
        {
            get
            {
                // Grounding is worked out afresh on each read, from the ground plane and a floor
                // within 0.1 of the bottom; Unity's isGrounded instead reports whether the last
                // Move touched the ground.
                if (transform.position.y <= 0f) return true;
                Shape(out Vector3 c, out Vector3 half, out _);
                return Physics.Floor(this, c, half, 0.1f, 0.1f).HasValue;
            }
        }

        // Moves the transform; a downward move stops on the ground plane or on the top of a non-trigger collider below.
        // Entering a trigger sends OnTriggerEnter to both objects.
        public CollisionFlags Move(Vector3 motion)
        {
            // Only Below is ever set, and sideways or upward motion passes straight through
            // colliders; Unity's controller slides along them and also reports Sides and Above.
            CollisionFlags flags = CollisionFlags.None;
            Vector3 before = transform.position;
            transform.position = before + motion;
            if (motion.y < 0f)
            {
                Shape(out Vector3 c, out Vector3 half, out _);
                float? top = Physics.Floor(this, c, half, 1e-4f, -motion.y + 1e-4f);
                if (top.HasValue)
                {
                    transform.position += new Vector3(0f, top.Value - (c.y - half.y), 0f);
                    flags |= CollisionFlags.Below;
                }
                else if (before.y >= 0f && transform.position.y < 0f)
                {
                    transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
                    flags |= CollisionFlags.Below;
                }
            }
            Physics.Triggers(go);
            return flags;
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// The flag is only stored and nothing here moves a body, whereas a non-kinematic Unity
        /// Rigidbody is pulled by gravity in each physics step.
        /// </summary>
        public bool useGravity { get; set; } = true;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> All()
        {
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Collider col && col.Live) yield return col;
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        // Nearest first.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            if (d == Vector3.zero) return hits.ToArray();
            // Every live collider is tested whatever its layer; Unity's Raycast without a mask
            // skips the Ignore Raycast layer.
            foreach (Collider c in All())
            {
                c.Shape(out Vector3 center, out Vector3 half, out float r);
                float? t = r >= 0f ? RaySphere(origin, d, center, r) : RayBox(origin, d, center - half, center + half);
                if (t.HasValue && t.Value <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = t.Value, point = origin + d * t.Value });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end) => Linecast(start, end, out _);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
            => Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end));

        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, -1);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
            => All().Where(c => (layerMask & (1 << c.go.layer)) != 0 && Overlap(c, position, new Vector3(radius, radius, radius), radius)).ToArray();

        public static bool CheckSphere(Vector3 position, float radius) => OverlapSphere(position, radius).Length > 0;

        static float? RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
        {
            float tmin = float.MinValue, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-8f)
                {
                    if (oi < lo || oi > hi) return null;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return null;
            }
            // A ray that starts inside a collider does not hit it (as in Unity).
            return tmin < 0f ? null : tmin;
        }

        static float? RaySphere(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d), q = Vector3.Dot(m, m) - r * r;
            if (q <= 0f) return null;
            float disc = b * b - q;
            if (b > 0f || disc < 0f) return null;
            return -b - (float)Math.Sqrt(disc);
        }

        // Does collider c overlap the shape (center, half extents, radius < 0 for a box)?
        static bool Overlap(Collider c, Vector3 center, Vector3 half, float radius)
        {
            c.Shape(out Vector3 cc, out Vector3 ch, out float cr);
            if (radius >= 0f && cr >= 0f) return Vector3.Distance(center, cc) <= radius + cr;
            if (radius >= 0f) return BoxDistance(center, cc - ch, cc + ch) <= radius;
            if (cr >= 0f) return BoxDistance(cc, center - half, center + half) <= cr;
            return Math.Abs(center.x - cc.x) <= half.x + ch.x && Math.Abs(center.y - cc.y) <= half.y + ch.y
                && Math.Abs(center.z - cc.z) <= half.z + ch.z;
        }

        static float BoxDistance(Vector3 p, Vector3 min, Vector3 max)
        {
            float dx = Math.Max(Math.Max(min.x - p.x, 0f), p.x - max.x);
            float dy = Math.Max(Math.Max(min.y - p.y, 0f), p.y - max.y);
            float dz = Math.Max(Math.Max(min.z - p.z, 0f), p.z - max.z);
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        // The highest top of a non-trigger collider (not of self's object) under the box (center, half), between below under
        // its bottom and above over it.
        internal static float? Floor(Collider self, Vector3 center, Vector3 half, float below, float above)
        {
            float bottom = center.y - half.y;
            float? best = null;
            foreach (Collider c in All())
            {
                if (c.go == self.go || c.isTrigger) continue;
                c.Shape(out Vector3 cc, out Vector3 ch, out _);
                if (Math.Abs(center.x - cc.x) > half.x + ch.x || Math.Abs(center.z - cc.z) > half.z + ch.z) continue;
                float top = cc.y + ch.y;
                if (top >= bottom - below && top <= bottom + above && (!best.HasValue || top > best))
                    best = top;
            }
            return best;
        }

        // OnTriggerEnter for the pairs of (a collider of mover, another collider) that now overlap, at least one of them a
        // trigger, and did not overlap before; pairs that no longer overlap are forgotten.
        internal static void Triggers(GameObject mover)
        {
            Collider[] own = mover.components.OfType<Collider>().Where(c => c.Live).ToArray();
            // A pair that stops overlapping is dropped without any message; Unity sends
            // OnTriggerExit for it, and OnTriggerStay while it overlaps.
            touching.RemoveWhere(p => (p.Item1.go == mover || p.Item2.go == mover) && (!p.Item1.Live || !p.Item2.Live || !Overlaps(p.Item1, p.Item2)));
            if (own.Length == 0) return;
            Collider[] others = All().Where(c => c.go != mover).ToArray();
            foreach (Collider a in own)
                foreach (Collider b in others)
                {
                    if (!a.isTrigger && !b.isTrigger || touching.Contains((b, a)) || !Overlaps(a, b) || !touching.Add((a, b))) continue;
                    Tell(a.go, b);
                    Tell(b.go, a);
                }
        }

        static bool Overlaps(Collider a, Collider b)
        {
            a.Shape(out Vector3 c, out Vector3 half, out float r);
            return Overlap(b, c, half, r);
        }

        static void Tell(GameObject go, Collider other)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) EngineHost.Send(b, "OnTriggerEnter", other);
        }

        // Before Update: trigger checks for objects with a Rigidbody (moved by their transforms).
        internal static void TriggerPass()
        {
            foreach (GameObject go in EngineHost.objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy && go.components.Any(c => c is Rigidbody)) Triggers(go);
        }
    }
}
