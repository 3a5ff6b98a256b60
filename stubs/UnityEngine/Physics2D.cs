// Stand-in for Unity's 2D physics (UnityEngine): colliders as world-space shapes, rigidbodies moved by velocity,
// trigger and collision messages from overlapping pairs, dynamic bodies pushed out of solid colliders, raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        /// <summary>Host: the inspector's linear drag and body type.</summary>
        public float drag;
        public bool isKinematic;
        internal Vector2? target;

        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public void MovePosition(Vector2 position) => target = position;
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += mode == ForceMode2D.Impulse ? force / mass : force * (Time.fixedDeltaTime / mass);
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        private Vector2 shapeOffset;

        public Vector2 offset
        {
            get => shapeOffset;
            set
            {
                shapeOffset = value;
                Physics2D.Forget(this);
            }
        }

        internal Vector2 center => transform.TransformPoint(shapeOffset);
        internal Vector2 scale => new Vector2(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
        internal abstract Vector2 halfExtents { get; }
        internal virtual float circleRadius => -1;
        internal Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        public int GetContacts(ContactFilter2D filter, Collider2D[] results) =>
            Fill(results, Physics2D.Touching(this).Where(c => filter.useTriggers || !c.isTrigger && !isTrigger));

        public int OverlapCollider(ContactFilter2D filter, Collider2D[] results) =>
            Fill(results, Physics2D.Live().Where(c => c != this && (filter.useTriggers || !c.isTrigger) && Physics2D.Overlap(this, c)));

        private static int Fill(Collider2D[] results, IEnumerable<Collider2D> found)
        {
            int n = 0;
            var element = results.GetType().GetElementType();
            foreach (var c in found)
                if (n < results.Length && element.IsInstanceOfType(c)) results[n++] = c;
            return n;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 halfExtents => new Vector2(size.x * scale.x / 2, size.y * scale.y / 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float circleRadius => radius * Mathf.Max(scale.x, scale.y);
        internal override Vector2 halfExtents => new Vector2(circleRadius, circleRadius);
    }

    public class PolygonCollider2D : Collider2D
    {
        private static readonly Vector2[][] square = { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };
        private Vector2[][] paths;

        /// <summary>The closed paths in the world, from the outline of the sprite beside it, as Unity traces the art.</summary>
        internal Vector2[][] World => (paths ??= GetComponent<SpriteRenderer>()?.sprite?.outline ?? square)
            .Select(path => path.Select(p => (Vector2)transform.TransformPoint(p)).ToArray()).ToArray();

        /// <summary>The reach of the paths from the collider's center, which the bounds tests pair it with.</summary>
        internal override Vector2 halfExtents
        {
            get
            {
                var all = World.SelectMany(p => p).ToArray();
                Vector2 c = center;
                return new Vector2(all.Max(p => Mathf.Abs(p.x - c.x)), all.Max(p => Mathf.Abs(p.y - c.y)));
            }
        }

        /// <summary>Whether the box lies inside the shape (inside an odd number of paths) or an edge crosses it.</summary>
        internal bool Touches(Vector2 center, Vector2 half)
        {
            bool inside = false;
            foreach (var path in World)
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    Vector2 a = path[j], b = path[i];
                    if (a.y > center.y != b.y > center.y && center.x < a.x + (center.y - a.y) / (b.y - a.y) * (b.x - a.x)) inside = !inside;
                    if (Crosses(a - center, b - center, half)) return true;
                }
            return inside;
        }

        /// <summary>Whether the segment a-b meets the box of half extents h around the origin (clipped axis by axis).</summary>
        private static bool Crosses(Vector2 a, Vector2 b, Vector2 h)
        {
            float t0 = 0, t1 = 1;
            for (int axis = 0; axis < 2; axis++)
            {
                float p = axis == 0 ? a.x : a.y, d = axis == 0 ? b.x - a.x : b.y - a.y, r = axis == 0 ? h.x : h.y;
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (Mathf.Abs(p) > r) return false;
                    continue;
                }
                float u = (-r - p) / d, v = (r - p) / d;
                t0 = Mathf.Max(t0, Mathf.Min(u, v));
                t1 = Mathf.Min(t1, Mathf.Max(u, v));
                if (t0 > t1) return false;
            }
            return true;
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) => collider = other;
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public static class Physics2D
    {
        private static readonly List<string> namedLayers = new List<string>();
        private static Dictionary<(Collider2D, Collider2D), bool> pairs = new Dictionary<(Collider2D, Collider2D), bool>(), ended = new Dictionary<(Collider2D, Collider2D), bool>();
        private static Collider2D[] walls = new Collider2D[0];

        /// <summary>Host: the index of a project layer, made on first use.</summary>
        public static int Layer(string name)
        {
            if (!namedLayers.Contains(name)) namedLayers.Add(name);
            return 8 + namedLayers.IndexOf(name);
        }

        internal static void Reset()
        {
            pairs.Clear();
            ended.Clear();
        }

        /// <summary>A collider whose shape changes ends its contacts as Unity does: exit at the next step, then enter again if still touching.</summary>
        internal static void Forget(Collider2D c)
        {
            foreach (var pair in pairs.Where(p => p.Key.Item1 == c || p.Key.Item2 == c)) ended[pair.Key] = pair.Value;
            pairs = pairs.Where(p => p.Key.Item1 != c && p.Key.Item2 != c).ToDictionary(p => p.Key, p => p.Value);
        }

        /// <summary>The shortest way out of the walls (solid, without a body, tagged "Collision": what the NavMesh is baked around) from a point
        /// inside one (a ray from it meets the wall at once), past the side of its bounds; zero outside them.</summary>
        internal static Vector2 OutOfWalls(Vector2 point)
        {
            var wall = walls.FirstOrDefault(c => c.isActiveAndEnabled && RayDistance(point, Vector2.right, c) == 0);
            return wall is null ? Vector2.zero : BoxPush(point - wall.center, wall.halfExtents) * 1.01f;
        }

        /// <summary>A tree that is destroyed leaves its pairs: exit messages to both sides, as Unity's callbacks on disable.</summary>
        internal static void Leave(GameObject go)
        {
            bool In(Collider2D c) { for (var t = c.transform; t != null; t = t.parent) if (t == go.transform) return true; return false; }
            foreach (var pair in pairs.Where(p => In(p.Key.Item1) || In(p.Key.Item2)).ToArray())
            {
                pairs.Remove(pair.Key);
                Notify(pair.Key, pair.Value, "Exit");
            }
        }

        internal static IEnumerable<Collider2D> Live() => Engine.behaviours.OfType<Collider2D>().Where(c => c.isActiveAndEnabled).ToArray();
        internal static IEnumerable<Collider2D> Touching(Collider2D c) => pairs.Keys.Where(k => k.Item1 == c || k.Item2 == c).Select(k => k.Item1 == c ? k.Item2 : k.Item1);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            var dir = direction.normalized;
            float best = distance;
            foreach (var c in Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                var t = RayDistance(origin, dir, c);
                if (t >= 0 && t <= best)
                {
                    best = t;
                    hit.collider = c;
                    hit.point = origin + dir * t;
                }
            }
            return hit;
        }

        private static float RayDistance(Vector2 origin, Vector2 dir, Collider2D c)
        {
            Vector2 center = c.center;
            if (c.circleRadius >= 0)
            {
                var m = origin - center;
                float b = m.x * dir.x + m.y * dir.y, q = m.x * m.x + m.y * m.y - c.circleRadius * c.circleRadius;
                if (q <= 0) return 0;
                float disc = b * b - q;
                return b > 0 || disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
            }
            var half = c.halfExtents;
            float tMin = 0, tMax = float.MaxValue;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                float lo = (axis == 0 ? center.x - half.x : center.y - half.y), hi = (axis == 0 ? center.x + half.x : center.y + half.y);
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi) return -1;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
                if (tMin > tMax) return -1;
            }
            return tMin;
        }

        internal static bool Overlap(Collider2D a, Collider2D b) => Separation(a, b, out _);

        /// <summary>Whether the shapes overlap, and the shortest push that moves a out of b.</summary>
        private static bool Separation(Collider2D a, Collider2D b, out Vector2 push)
        {
            push = Vector2.zero;
            Vector2 ca = a.center, cb = b.center, d = ca - cb;
            float ra = a.circleRadius, rb = b.circleRadius;
            if (a is PolygonCollider2D || b is PolygonCollider2D)
                return a is PolygonCollider2D pa ? pa.Touches(cb, b.halfExtents) : ((PolygonCollider2D)b).Touches(ca, a.halfExtents);
            if (ra >= 0 && rb >= 0)
            {
                float dist = d.magnitude, depth = ra + rb - dist;
                if (depth <= 0) return false;
                push = (dist > 1e-6f ? d / dist : Vector2.up) * depth;
                return true;
            }
            if (ra >= 0 || rb >= 0)
            {
                var circle = ra >= 0 ? a : b;
                var box = ra >= 0 ? b : a;
                Vector2 cc = circle.center, bc = box.center, h = box.halfExtents;
                var closest = new Vector2(Mathf.Clamp(cc.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(cc.y, bc.y - h.y, bc.y + h.y));
                var away = cc - closest;
                float r = circle.circleRadius, dist = away.magnitude;
                if (dist >= r) return false;
                push = dist > 1e-6f ? away / dist * (r - dist) : BoxPush(cc - bc, new Vector2(h.x + r, h.y + r));
                if (circle != a) push = -push;
                return true;
            }
            Vector2 ha = a.halfExtents, hb = b.halfExtents;
            var reach = new Vector2(ha.x + hb.x, ha.y + hb.y);
            if (Mathf.Abs(d.x) >= reach.x || Mathf.Abs(d.y) >= reach.y) return false;
            push = BoxPush(d, reach);
            return true;
        }

        private static Vector2 BoxPush(Vector2 d, Vector2 reach)
        {
            float px = reach.x - Mathf.Abs(d.x), py = reach.y - Mathf.Abs(d.y);
            return px < py ? new Vector2(d.x < 0 ? -px : px, 0) : new Vector2(0, d.y < 0 ? -py : py);
        }

        internal static void Simulate()
        {
            var colliders = Live().ToArray();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            walls = colliders.Where((c, i) => bodies[i] is null && !c.isTrigger && c.tag == "Collision").ToArray();
            foreach (var body in bodies.Where(b => b != null).Distinct())
            {
                body.position = body.target ?? body.position + body.velocity * Time.fixedDeltaTime;
                body.target = null;
                body.velocity *= Mathf.Max(0, 1 - body.drag * Time.fixedDeltaTime);
            }
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            // Each shape's bounds once a step: pairs whose bounds are a unit apart (more than any push in a step) are not looked at further.
            var centers = colliders.Select(c => c.center).ToArray();
            var halves = colliders.Select(c => c.halfExtents).ToArray();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ba = bodies[i], bb = bodies[j];
                    if (ba is null && bb is null || ba == bb) continue;
                    if (Mathf.Abs(centers[i].x - centers[j].x) > halves[i].x + halves[j].x + 1 || Mathf.Abs(centers[i].y - centers[j].y) > halves[i].y + halves[j].y + 1) continue;
                    if (!Separation(a, b, out var push)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    now[(a, b)] = trigger;
                    if (trigger) continue;
                    bool pushA = ba != null && !ba.isKinematic, pushB = bb != null && !bb.isKinematic;
                    float share = pushA && pushB ? 0.5f : 1f;
                    if (pushA) ba.position += push * share;
                    if (pushB) bb.position -= push * share;
                }
            var before = pairs;
            pairs = now;
            var left = ended;
            ended = new Dictionary<(Collider2D, Collider2D), bool>();
            foreach (var pair in left)
                Notify(pair.Key, pair.Value, "Exit");
            foreach (var pair in now)
                Notify(pair.Key, pair.Value, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
            foreach (var pair in before.Where(p => !now.ContainsKey(p.Key)))
                Notify(pair.Key, pair.Value, "Exit");
        }

        private static void Notify((Collider2D, Collider2D) pair, bool trigger, string phase)
        {
            if (!trigger && phase == "Stay") return;
            var (a, b) = pair;
            Deliver(a, b, trigger, phase);
            Deliver(b, a, trigger, phase);
        }

        private static void Deliver(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (self.destroyed || self.gameObject.destroyed || !self.gameObject.activeInHierarchy) return;
            var message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            object arg = trigger ? other : new Collision2D(other);
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (!mb.destroyed) Engine.Send(mb, message, arg);
        }
    }
}
