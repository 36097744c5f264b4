// Stand-in for Unity's 2D physics, kept plain: dynamic bodies integrate gravity and velocity, a move into a
// solid collider without a dynamic body is undone axis by axis, and trigger overlaps send messages. No joints.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public float gravityScale = 1;
        public bool isKinematic;
        public Vector2 velocity;

        /// <summary>
        /// Changes velocity at once in this stub, by force divided by mass times the fixed step;
        /// Unity stores the force and applies it in the next physics step. For example, with mass
        /// 2, a fixed step of 0.02 and force (10,0), velocity gains (0.1,0) here.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force / mass * Time.fixedDeltaTime; }
        internal bool dynamic { get { return !isKinematic && gameObject.activeInHierarchy && !destroyed; } }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class HingeJoint2D : Joint2D
    {
        public Vector2 anchor;
        Vector2 mConnectedAnchor;
        bool mAnchorSet, mAuto = true;

        /// <summary>Until one is set, automatic: where the anchor lies in the connected body's space, as Unity works it out.</summary>
        public Vector2 connectedAnchor
        {
            get { return mAuto && !mAnchorSet && connectedBody != null ? (Vector2)connectedBody.transform.InverseTransformPoint(transform.TransformPoint(anchor)) : mConnectedAnchor; }
            set { mConnectedAnchor = value; mAnchorSet = true; }
        }

        public bool autoConfigureConnectedAnchor
        {
            get { return mAuto; }
            set { if (!value) mConnectedAnchor = connectedAnchor; mAuto = value; }
        }
        public override string Describe() { return "connectedBody=" + (connectedBody == null ? "null" : connectedBody.name) + " anchor=" + anchor + " connectedAnchor=" + connectedAnchor; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>The shape in world space: a polygon (or segment) of points, or a circle.</summary>
        internal abstract Shape Shape();
        public override string Describe() { return isTrigger ? "trigger" : null; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Shape Shape()
        {
            var h = size / 2;
            return new Shape
            {
                points = new Vector2[] {
                    transform.TransformPoint(offset + new Vector2(-h.x, -h.y)), transform.TransformPoint(offset + new Vector2(h.x, -h.y)),
                    transform.TransformPoint(offset + new Vector2(h.x, h.y)), transform.TransformPoint(offset + new Vector2(-h.x, h.y)) }
            };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Shape Shape()
        {
            var s = transform.lossyScale;
            return new Shape { center = transform.TransformPoint(offset), radius = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        Vector2[] _points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        // As in Unity, reading gives a copy; only assigning the array changes the shape.
        public Vector2[] points { get { return (Vector2[])_points.Clone(); } set { _points = value; } }
        internal override Shape Shape()
        {
            // Only the first two points, one segment, make the shape in this stub; Unity's
            // EdgeCollider2D uses every segment of the point list.
            return new Shape { points = _points.Take(2).Select(p => (Vector2)transform.TransformPoint(offset + p)).ToArray() };
        }
    }

    internal class Shape
    {
        internal Vector2[] points;
        internal Vector2 center;
        internal float radius;
        const float Skin = 1e-4f;

        internal bool Overlaps(Shape o)
        {
            if (points == null && o.points == null) return (center - o.center).magnitude < radius + o.radius - Skin;
            if (points == null) return o.Overlaps(this);
            if (o.points == null) return CircleDistance(o.center) < o.radius - Skin;
            return !Separated(this, o) && !Separated(o, this);
        }

        // Distance from a point to the polygon, 0 inside.
        float CircleDistance(Vector2 c)
        {
            if (points.Length > 2 && Inside(c)) return 0;
            float best = float.MaxValue;
            for (int i = 0; i < points.Length; i++)
            {
                Vector2 a = points[i], b = points[(i + 1) % points.Length], ab = b - a;
                float t = ab.magnitude < 1e-6f ? 0 : Mathf.Clamp01(Vector2.Dot(c - a, ab) / Vector2.Dot(ab, ab));
                best = Math.Min(best, (a + ab * t - c).magnitude);
            }
            return best;
        }

        bool Inside(Vector2 c)
        {
            bool pos = false, neg = false;
            for (int i = 0; i < points.Length; i++)
            {
                Vector2 a = points[i], b = points[(i + 1) % points.Length];
                float cross = (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
                if (cross > 0) pos = true; else if (cross < 0) neg = true;
            }
            return !(pos && neg);
        }

        static bool Separated(Shape a, Shape b)
        {
            for (int i = 0; i < a.points.Length; i++)
            {
                var e = a.points[(i + 1) % a.points.Length] - a.points[i];
                var n = new Vector2(-e.y, e.x).normalized;
                if (n == Vector2.zero) continue;
                float amin = a.points.Min(p => Vector2.Dot(p, n)), amax = a.points.Max(p => Vector2.Dot(p, n));
                float bmin = b.points.Min(p => Vector2.Dot(p, n)), bmax = b.points.Max(p => Vector2.Dot(p, n));
                if (amax <= bmin + Skin || bmax <= amin + Skin) return true;
            }
            return false;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>
        /// Only the built-in layer names are known in this stub, so a layer named in the project's
        /// settings gives -1 here, where Unity gives its index.
        /// </summary>
        public static int NameToLayer(string name) { return string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(builtIn, name); }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { touching.Clear(); }

        static List<Collider2D> Colliders()
        {
            return Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            var circle = new Shape { center = point, radius = radius };
            return Colliders().Where(c => c.Shape().Overlaps(circle)).ToArray();
        }

        /// <summary>Sweeps the circle in steps of its radius; zero distance is an overlap at the origin.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance)
        {
            var hits = new List<RaycastHit2D>();
            var colliders = Colliders();
            var dir = direction.normalized;
            int steps = radius > 0 ? (int)Math.Ceiling(distance / radius) : 0;
            for (int i = 0; i <= steps; i++)
            {
                float d = steps == 0 ? 0 : distance * i / steps;
                var circle = new Shape { center = origin + dir * d, radius = radius };
                foreach (var c in colliders)
                    if (!hits.Any(h => h.collider == c) && c.Shape().Overlaps(circle)) hits.Add(new RaycastHit2D { collider = c, distance = d });
            }
            return hits.ToArray();
        }

        internal static void Step(float dt)
        {
            var colliders = Colliders();
            var bodies = Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList();
            foreach (var rb in bodies.Where(b => b.isKinematic)) rb.transform.position += (Vector3)(rb.velocity * dt);
            var walls = colliders.Where(c => !c.isTrigger && (c.attachedRigidbody == null || !c.attachedRigidbody.dynamic))
                .Select(c => (c, c.Shape())).ToList();
            foreach (var rb in bodies.Where(b => !b.isKinematic))
            {
                rb.velocity += gravity * rb.gravityScale * dt;
                var own = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == rb).ToList();
                var move = rb.velocity * dt;
                if (Move(rb, own, walls, new Vector2(move.x, 0))) rb.velocity = new Vector2(0, rb.velocity.y);
                if (Move(rb, own, walls, new Vector2(0, move.y))) rb.velocity = new Vector2(rb.velocity.x, 0);
            }
            Triggers(colliders);
        }

        // Moves the body; undoes the move and answers true where it would overlap a wall.
        static bool Move(Rigidbody2D rb, List<Collider2D> own, List<(Collider2D, Shape)> walls, Vector2 move)
        {
            if (move == Vector2.zero) return false;
            rb.transform.position += (Vector3)move;
            var shapes = own.Select(c => c.Shape()).ToList();
            if (!walls.Any(w => !own.Contains(w.Item1) && shapes.Any(s => s.Overlaps(w.Item2)))) return false;
            rb.transform.position -= (Vector3)move;
            return true;
        }

        static void Triggers(List<Collider2D> colliders)
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            var shapes = colliders.ToDictionary(c => c, c => c.Shape());
            foreach (var a in colliders.Where(c => c.isTrigger))
            {
                foreach (var b in colliders)
                {
                    if (a == b || (b.isTrigger && now.Contains((b, a)))) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    if (shapes[a].Overlaps(shapes[b])) now.Add((a, b));
                }
            }
            foreach (var pair in now) Send(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
                if (pair.Item1 != null && pair.Item2 != null) Send(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Send((Collider2D, Collider2D) pair, string message)
        {
            SendTo(pair.Item1, pair.Item2, message);
            SendTo(pair.Item2, pair.Item1, message);
        }

        // To the collider's object, and to its body's object where that is another one.
        static void SendTo(Collider2D self, Collider2D other, string message)
        {
            if (self == null || other == null) return;
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                foreach (var b in go.GetComponents<MonoBehaviour>())
                    if (!b.destroyed && b.awoken) Messages.Call(b, message, new object[] { other });
        }
    }
}
