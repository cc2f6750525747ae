// Stand-in for UnityEngine 2D physics (engine): colliders and rigidbodies as data; each fixed step bodies move by their velocity and
// OnTriggerEnter2D/Stay2D/Exit2D go to overlapping active colliders where either is a trigger; overlap and ray queries.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        internal static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();
        public Rigidbody2D() { all.Add(this); Physics2D.EnsureHooked(); }
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public RigidbodyConstraints2D constraints { get; set; }
        public Vector2 position { get => transform.position; set { var p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); } }
        /// <summary>
        /// Bodies move by velocity alone. Unlike Unity, there is no gravity, drag or collision
        /// response, so dynamic and kinematic bodies move the same way here.
        /// </summary>
        internal void Integrate(float dt)
        {
            if (bodyType == RigidbodyType2D.Static) return;
            var v = velocity;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
            if (v.x != 0 || v.y != 0) transform.position += (Vector3)(v * dt);
            if (angularVelocity != 0 && (constraints & RigidbodyConstraints2D.FreezeRotation) == 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
        }
    }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        /// <summary>
        /// Velocity changes at once here. Unity applies an added force during the next physics
        /// step, so velocity read straight after AddForce there still shows the old value.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
    }

    public class Collider : Component { }

    public abstract class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();
        protected Collider2D() { all.Add(this); Physics2D.EnsureHooked(); }
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;
        internal Vector2 World(Vector2 local, Vector3 scale) => transform.position + transform.rotation * new Vector3(local.x * scale.x, local.y * scale.y, 0);
        internal Vector2 WorldCenter => World(offset, transform.lossyScale);
        // World circle radius, or -1 for shapes tested by their bounds.
        internal virtual float WorldRadius => -1;
        protected virtual Vector2[] LocalCorners => new Vector2[0];
        public Bounds bounds
        {
            get
            {
                var sc = transform.lossyScale;
                float r = WorldRadius;
                if (r >= 0) { var c = WorldCenter; return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(2 * r, 2 * r, 0)); }
                var pts = LocalCorners;
                if (pts == null || pts.Length == 0) { var c = WorldCenter; return new Bounds(new Vector3(c.x, c.y, transform.position.z), Vector3.zero); }
                float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
                foreach (var p in pts)
                {
                    var w = World(p + offset, sc);
                    x0 = Math.Min(x0, w.x); y0 = Math.Min(y0, w.y); x1 = Math.Max(x1, w.x); y1 = Math.Max(y1, w.y);
                }
                return new Bounds(new Vector3((x0 + x1) / 2, (y0 + y1) / 2, transform.position.z), new Vector3(x1 - x0, y1 - y0, 0));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        protected override Vector2[] LocalCorners { get { var h = size / 2; return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }; } }
    }

    // Tested by the bounds of its points.
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        protected override Vector2[] LocalCorners => points;
    }

    /// <summary>
    /// This hit holds only collider, point and distance, while Unity's RaycastHit2D also gives
    /// normal, fraction, rigidbody and transform.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public struct LayerMask
    {
        // Fixed table: the engine's built-in layers and the project's layers (numbers as the code uses them: 8, 10, 11, 21).
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[8] = "PlayerBullet"; names[9] = "Enemy"; names[10] = "Player"; names[11] = "EnemyBullet"; names[12] = "EnemySky";
            names[13] = "EnemyWater"; names[14] = "PlayerSupport"; names[15] = "DPS_Enemy"; names[16] = "FrenceBigBoss6"; names[21] = "PlayerBulletDPS";
        }
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static bool hooked;
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void EnsureHooked()
        {
            if (hooked) return;
            hooked = true;
            FrameLoop.Physics += Step;
        }

        static List<Collider2D> Live(int layerMask)
        {
            Collider2D.all.RemoveAll(c => c == null);
            var list = new List<Collider2D>();
            foreach (var c in Collider2D.all) if (c.Live && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
            return list;
        }

        // Each fixed step (after FixedUpdate): move bodies, then deliver trigger messages.
        static void Step()
        {
            float dt = Time.deltaTime;
            Rigidbody2D.all.RemoveAll(b => b == null);
            foreach (var b in Rigidbody2D.all.ToArray()) if (b != null && b.gameObject.activeInHierarchy) b.Integrate(dt);

            var cols = Live(-1);
            var boxes = new Bounds[cols.Count];
            var order = new int[cols.Count];
            for (int i = 0; i < cols.Count; i++) { boxes[i] = cols[i].bounds; order[i] = i; }
            Array.Sort(order, (p, q) => boxes[p].min.x.CompareTo(boxes[q].min.x));
            var now = new List<(Collider2D, Collider2D)>();
            for (int oi = 0; oi < order.Length; oi++)
            {
                int i = order[oi];
                for (int oj = oi + 1; oj < order.Length && boxes[order[oj]].min.x <= boxes[i].max.x; oj++)
                {
                    int j = order[oj];
                    Collider2D a = cols[i], b = cols[j];
                    // Pairs where neither collider is a trigger are skipped. No
                    // OnCollisionEnter2D/Stay2D/Exit2D messages are sent and nothing is pushed
                    // apart, unlike Unity's solid colliders.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    // No Rigidbody2D is needed for a pair here. Unity sends trigger messages only
                    // when at least one of the two colliders has a Rigidbody2D attached.
                    if (a.gameObject == b.gameObject) continue;
                    if (!Overlap(a, boxes[i], b, boxes[j])) continue;
                    now.Add(a.GetInstanceID() <= b.GetInstanceID() ? (a, b) : (b, a));
                }
            }
            var nowSet = new HashSet<(Collider2D, Collider2D)>(now);
            var ended = new List<(Collider2D, Collider2D)>();
            foreach (var p in touching) if (!nowSet.Contains(p)) ended.Add(p);
            foreach (var p in now)
            {
                bool stay = touching.Contains(p);
                Send(p.Item1, p.Item2, stay ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                touching.Add(p);
            }
            foreach (var p in ended) { touching.Remove(p); Send(p.Item1, p.Item2, "OnTriggerExit2D"); }
        }

        static bool Overlap(Collider2D a, Bounds ab, Collider2D b, Bounds bb)
        {
            float ra = a.WorldRadius, rb = b.WorldRadius;
            if (ra >= 0 && rb >= 0) return (a.WorldCenter - b.WorldCenter).sqrMagnitude <= (ra + rb) * (ra + rb);
            if (ra >= 0) return CircleHitsBox(a.WorldCenter, ra, bb);
            if (rb >= 0) return CircleHitsBox(b.WorldCenter, rb, ab);
            // Two non-circle shapes are compared by their axis-aligned bounds. A rotated box can
            // therefore report overlaps that Unity's exact shape test would not, for example its
            // empty corner regions.
            return ab.min.x <= bb.max.x && ab.max.x >= bb.min.x && ab.min.y <= bb.max.y && ab.max.y >= bb.min.y;
        }
        static bool CircleHitsBox(Vector2 c, float r, Bounds b)
        {
            float x = Mathf.Clamp(c.x, b.min.x, b.max.x) - c.x, y = Mathf.Clamp(c.y, b.min.y, b.max.y) - c.y;
            return x * x + y * y <= r * r;
        }
        internal static bool CircleHits(Collider2D c, Vector2 p, float r)
        {
            float cr = c.WorldRadius;
            return cr >= 0 ? (c.WorldCenter - p).sqrMagnitude <= (cr + r) * (cr + r) : CircleHitsBox(p, r, c.bounds);
        }

        static void Send(Collider2D self, Collider2D other, string message)
        {
            Deliver(self, other, message);
            Deliver(other, self, message);
        }
        // To the collider's object and its rigidbody's object; like the engine, disabled scripts get them too.
        static void Deliver(Collider2D target, Collider2D other, string message)
        {
            if (target == null || other == null) return;
            var go = target.gameObject;
            Invoke(go, other, message);
            var rb = target.attachedRigidbody;
            if (rb != null && rb.gameObject != go) Invoke(rb.gameObject, other, message);
        }
        static void Invoke(GameObject go, Collider2D other, string message)
        {
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                var key = (mb.GetType(), message);
                if (!methods.TryGetValue(key, out var m))
                {
                    for (var t = mb.GetType(); t != null && m == null; t = t.BaseType)
                        m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(Collider2D) }, null)
                            ?? t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    methods[key] = m;
                }
                if (m == null) continue;
                try { m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { other } : null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            Collider2D best = null; float bestD = float.MaxValue;
            foreach (var c in Live(layerMask))
            {
                if (!CircleHits(c, point, radius)) continue;
                float d = (c.WorldCenter - point).sqrMagnitude;
                if (d < bestD) { bestD = d; best = c; }
            }
            return best;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(origin, direction, distance, layerMask);
            return all.Length > 0 ? all[0] : default(RaycastHit2D);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            var dir = direction.normalized;
            if (dir == Vector2.zero) return hits.ToArray();
            foreach (var c in Live(layerMask))
            {
                float t; Vector2 n;
                if (!Ray(c, origin, dir, out t, out n) || t > distance) continue;
                hits.Add(new RaycastHit2D { collider = c, point = origin + dir * t, distance = t });
            }
            hits.Sort((p, q) => p.distance.CompareTo(q.distance));
            return hits.ToArray();
        }

        // Entry distance along a unit ray; a ray starting inside hits at distance 0.
        static bool Ray(Collider2D c, Vector2 o, Vector2 d, out float t, out Vector2 n)
        {
            t = 0; n = -d;
            float r = c.WorldRadius;
            if (r >= 0)
            {
                var m = o - c.WorldCenter;
                float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r;
                if (cc <= 0) return true;
                if (b > 0) return false;
                float disc = b * b - cc;
                if (disc < 0) return false;
                t = -b - (float)Math.Sqrt(disc);
                n = (o + d * t - c.WorldCenter).normalized;
                return true;
            }
            var bb = c.bounds;
            float tmin = 0, tmax = float.MaxValue;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y, lo = axis == 0 ? bb.min.x : bb.min.y, hi = axis == 0 ? bb.max.x : bb.max.y;
                if (Math.Abs(da) < 1e-8f) { if (oa < lo || oa > hi) return false; continue; }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                var na = axis == 0 ? new Vector2(-Math.Sign(da), 0) : new Vector2(0, -Math.Sign(da));
                if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; n = na; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }
    }
}
