// Engine stand-in (plain): 2D physics with axis-aligned boxes. Bodies fall and are pushed out of
// solid colliders that have no body or a kinematic one; colliders that begin to overlap send trigger or collision
// messages; the casts, as the scripts call them, are overlap tests.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        /// <summary>A kinematic body moves by its velocity alone and is not pushed; other bodies stand on it.</summary>
        public bool isKinematic;
        public float angularVelocity;
        [NonSerialized] internal Vector2 force;
        [NonSerialized] internal float torque;

        /// <summary>A force applied over the next fixed step, with mass 1.</summary>
        public void AddForce(Vector2 f) => force += f;
        public void AddTorque(float t) => torque += t;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }

        internal virtual Vector2 Size => Vector2.zero;
        internal Vector2 Centre => transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, offset);
        /// <summary>Half the size of the axis-aligned box around the turned box.</summary>
        internal Vector2 Half
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, Size) / 2;
                Vector3 a = transform.rotation * s, b = transform.rotation * new Vector3(s.x, -s.y, 0);
                return new Vector2(Math.Max(Math.Abs(a.x), Math.Abs(b.x)), Math.Max(Math.Abs(a.y), Math.Abs(b.y)));
            }
        }
        internal bool Live => enabled && gameObject.activeInHierarchy && !destroyed;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float Touch = 1e-4f;
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            var live = Engine.colliders.Where(c => c.Live).Select(c => (collider: c, body: c.attachedRigidbody)).ToList();
            var solids = live.Where(x => !x.collider.isTrigger && (x.body == null || x.body.isKinematic)).Select(x => x.collider).ToList();
            foreach (var rb in Engine.bodies.ToList())
            {
                if (!rb.gameObject.activeInHierarchy) continue;
                if (!rb.isKinematic) rb.velocity += (gravity * rb.gravityScale + rb.force) * dt;
                rb.angularVelocity += rb.torque * dt;
                rb.force = Vector2.zero;
                rb.torque = 0;
                rb.transform.position += (Vector3)(rb.velocity * dt);
                if (rb.angularVelocity != 0) rb.transform.eulerAngles += new Vector3(0, 0, rb.angularVelocity * dt);
                if (rb.isKinematic) continue;
                // Dynamic bodies are pushed out only of solids that have no body or a kinematic
                // one, so in this stub two dynamic bodies pass through each other, unlike Unity,
                // where they collide.
                foreach (var own in live.Where(x => x.body == rb && !x.collider.isTrigger))
                    foreach (var s in solids) PushOut(rb, own.collider, s);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var (a, ra) = live[i];
                    var (b, rbb) = live[j];
                    // A kinematic body touching a collider with no body still gets
                    // OnCollisionEnter2D here; Unity, by default, sends no collision messages for
                    // that pair.
                    if (ra == null && rbb == null || ra == rbb || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b))) Enter(a, b, ra, rbb);
                }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void PushOut(Rigidbody2D rb, Collider2D own, Collider2D solid)
        {
            Vector2 d = own.Centre - solid.Centre, reach = own.Half + solid.Half;
            float px = reach.x - Math.Abs(d.x), py = reach.y - Math.Abs(d.y);
            if (px <= 0 || py <= 0) return;
            if (py <= px)
            {
                float sign = d.y >= 0 ? 1 : -1;
                rb.transform.position += new Vector3(0, sign * py, 0);
                if (rb.velocity.y * sign < 0) rb.velocity.y = 0;
            }
            else
            {
                float sign = d.x >= 0 ? 1 : -1;
                rb.transform.position += new Vector3(sign * px, 0, 0);
                if (rb.velocity.x * sign < 0) rb.velocity.x = 0;
            }
        }

        /// <summary>
        /// Only Enter messages are sent in this stub; Unity also sends the matching Stay and Exit
        /// messages while colliders keep touching and when they part.
        /// </summary>
        static void Enter(Collider2D a, Collider2D b, Rigidbody2D ra, Rigidbody2D rbb)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach (var (self, other, body) in new[] { (a, b, ra), (b, a, rbb) })
            {
                if (!self.Live || !other.Live) return;
                object arg = trigger ? other : new Collision2D { collider = other };
                string message = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
                Engine.SendToObject(self.gameObject, message, arg);
                if (body != null && body.gameObject != self.gameObject) Engine.SendToObject(body.gameObject, message, arg);
            }
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 d = a.Centre - b.Centre, reach = a.Half + b.Half;
            return Math.Abs(d.x) <= reach.x + Touch && Math.Abs(d.y) <= reach.y + Touch;
        }

        static IEnumerable<Collider2D> Hits(int layerMask, Func<Collider2D, bool> test) =>
            Engine.colliders.Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0 && test(c)).ToList();

        static bool InCircle(Collider2D c, Vector2 centre, float radius)
        {
            Vector2 d = centre - c.Centre, h = c.Half;
            var nearest = new Vector2(Math.Clamp(d.x, -h.x, h.x), Math.Clamp(d.y, -h.y, h.y));
            return (d - nearest).magnitude <= radius + Touch;
        }

        // The scripts cast with zero distance or zero direction, so each cast tests the shape where it stands.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            new RaycastHit2D { collider = Hits(layerMask, c => InCircle(c, origin, 0)).FirstOrDefault() };

        /// <summary>
        /// The angle argument is ignored, so the box tested is always axis-aligned, unlike Unity,
        /// which turns the box by that angle.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) =>
            new RaycastHit2D
            {
                collider = Hits(layerMask, c =>
                {
                    Vector2 d = origin - c.Centre, reach = c.Half + size / 2;
                    return Math.Abs(d.x) <= reach.x + Touch && Math.Abs(d.y) <= reach.y + Touch;
                }).FirstOrDefault()
            };

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            CircleCastAll(origin, radius, direction, distance, layerMask).FirstOrDefault();

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            Hits(layerMask, c => InCircle(c, origin, radius)).Select(c => new RaycastHit2D { collider = c }).ToArray();
    }
}
