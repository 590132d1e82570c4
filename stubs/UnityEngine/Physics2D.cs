// Stand-in for the Unity engine (not Unity's code): plain 2D physics. Bodies move by their
// velocity under gravity; colliders overlap as boxes in world space (no rotation or bounce); a
// body resting on a solid collider slows by the default friction; contacts send the enter, stay
// and exit messages; rays hit the nearest boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        Vector2 v;
        RigidbodyType2D type;
        internal Vector2 force;
        internal bool resting;

        public Vector2 position
        {
            get { return transform.position; }
        }

        public float mass = 1f;
        public float gravityScale = 1f;
        public RigidbodyConstraints2D constraints;

        /// <summary>
        /// A static body keeps still: its velocity stays zero.
        /// </summary>
        public Vector2 velocity
        {
            get { return v; }
            set { v = type == RigidbodyType2D.Static ? Vector2.zero : value; }
        }

        public RigidbodyType2D bodyType
        {
            get { return type; }
            set
            {
                type = value;
                velocity = v;
            }
        }

        /// <summary>
        /// An impulse changes the velocity at once; a force acts over the next physics step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                this.force += force;
            }
        }

        /// <summary>
        /// The motion left once the frozen axes are taken out.
        /// </summary>
        internal Vector2 Free(Vector2 motion)
        {
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
            {
                motion.x = 0;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
            {
                motion.y = 0;
            }
            return motion;
        }

        /// <summary>
        /// Moves the body out of a contact, on its free axes, and stops its motion into it; a
        /// body pushed up rests on the contact.
        /// </summary>
        internal void Push(Vector2 delta)
        {
            delta = Free(delta);
            transform.position += (Vector3)delta;
            resting |= delta.y > 0;
            if (delta.x * v.x < 0)
            {
                v.x = 0;
            }
            if (delta.y * v.y < 0)
            {
                v.y = 0;
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal abstract void Box(out Vector2 min, out Vector2 max);

        internal Rigidbody2D body
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        /// <summary>
        /// The collider's box in world space, scaled by the transform.
        /// </summary>
        internal void WorldBox(out Vector2 min, out Vector2 max)
        {
            Box(out var a, out var b);
            Vector3 scale = transform.lossyScale, position = transform.position;
            Vector2 p = position + Vector3.Scale(a + offset, scale), q = position + Vector3.Scale(b + offset, scale);
            min = new Vector2(Math.Min(p.x, q.x), Math.Min(p.y, q.y));
            max = new Vector2(Math.Max(p.x, q.x), Math.Max(p.y, q.y));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override void Box(out Vector2 min, out Vector2 max)
        {
            min = size * -0.5f;
            max = size * 0.5f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override void Box(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(-radius, -radius);
            max = new Vector2(radius, radius);
        }
    }

    /// <summary>
    /// Overlaps as the box around its points.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        internal override void Box(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(points.Min(p => p.x), points.Min(p => p.y));
            max = new Vector2(points.Max(p => p.x), points.Max(p => p.y));
        }
    }

    /// <summary>
    /// A contact seen from one side: the members describe the other collider.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Physics2D
    {
        /// <summary>
        /// Boxes closer than this are in contact, so a resting body stays touching.
        /// </summary>
        const float ContactOffset = 0.01f;

        /// <summary>
        /// The friction of Unity's default 2D material.
        /// </summary>
        const float Friction = 0.4f;

        static readonly Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>
        /// Unity's default mask for rays: every layer but Ignore Raycast (2).
        /// </summary>
        const int DefaultRaycastLayers = ~(1 << 2);

        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Clear()
        {
            contacts.Clear();
        }

        static List<Collider2D> Colliders()
        {
            return Engine.Live().SelectMany(go => go.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        }

        /// <summary>
        /// Every collider on the mask's layers that the ray enters, triggers included, nearest
        /// first; a ray that starts inside a collider hits it at distance 0.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            foreach (var collider in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                collider.WorldBox(out var min, out var max);
                float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
                if (Slab(origin.x, d.x, min.x, max.x, ref enter, ref leave) && Slab(origin.y, d.y, min.y, max.y, ref enter, ref leave)
                    && leave > Math.Max(enter, 0) && enter <= distance)
                {
                    hits.Add(new RaycastHit2D { collider = collider, distance = Math.Max(enter, 0) });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float leave)
        {
            if (direction == 0)
            {
                return origin > min && origin < max;
            }
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            enter = Math.Max(enter, Math.Min(t1, t2));
            leave = Math.Min(leave, Math.Max(t1, t2));
            return true;
        }

        /// <summary>
        /// One step: bodies move, solid contacts are pushed apart, a body resting on one loses
        /// horizontal speed to friction, then the messages go out, to each collider's object and
        /// to its body's object. Every touching pair gets Stay, a new one Enter first.
        /// </summary>
        internal static void Simulate(float dt)
        {
            var moving = Engine.Live().SelectMany(go => go.components.OfType<Rigidbody2D>()).Where(b => b.bodyType != RigidbodyType2D.Static).ToList();
            foreach (var body in moving)
            {
                Vector2 v = body.velocity;
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    v += (gravity * body.gravityScale + body.force / body.mass) * dt;
                }
                body.force = Vector2.zero;
                v = body.Free(v);
                body.velocity = v;
                body.transform.position += (Vector3)(v * dt);
            }

            var colliders = Colliders();
            var bodies = colliders.ToDictionary(c => c, c => c.body);
            var touching = new Dictionary<(Collider2D, Collider2D), bool>();
            var messages = new List<(string, Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = bodies[a], rb = bodies[b];
                    if ((ra == null && rb == null) || ra == rb || !Touch(a, b, ContactOffset, out _))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger)
                    {
                        Separate(a, ra, b, rb);
                    }
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    touching[pair] = trigger;
                    bool known = contacts.TryGetValue(pair, out bool was);
                    if (known && was != trigger)
                    {
                        messages.Add((Kind(was) + "Exit2D", a, b));
                    }
                    if (!known || was != trigger)
                    {
                        messages.Add((Kind(trigger) + "Enter2D", a, b));
                    }
                    messages.Add((Kind(trigger) + "Stay2D", a, b));
                }
            }
            foreach (var body in moving.Where(b => b.resting))
            {
                body.resting = false;
                Vector2 v = body.velocity;
                float speed = Math.Max(Math.Abs(v.x) + Friction * gravity.y * body.gravityScale * dt, 0);
                body.velocity = new Vector2(Math.Sign(v.x) * speed, v.y);
            }
            foreach (var gone in contacts.Where(c => !touching.ContainsKey(c.Key)))
            {
                messages.Add((Kind(gone.Value) + "Exit2D", gone.Key.Item1, gone.Key.Item2));
            }
            contacts = touching;

            foreach (var (message, a, b) in messages)
            {
                Tell(message, a, b);
                Tell(message, b, a);
            }
        }

        static string Kind(bool trigger)
        {
            return trigger ? "OnTrigger" : "OnCollision";
        }

        /// <summary>
        /// Overlap of the two boxes along each axis; they touch when both are above -slack.
        /// </summary>
        static bool Touch(Collider2D a, Collider2D b, float slack, out Vector2 overlap)
        {
            a.WorldBox(out var minA, out var maxA);
            b.WorldBox(out var minB, out var maxB);
            overlap = new Vector2(Math.Min(maxA.x - minB.x, maxB.x - minA.x), Math.Min(maxA.y - minB.y, maxB.y - minA.y));
            return overlap.x > -slack && overlap.y > -slack;
        }

        /// <summary>
        /// Pushes dynamic bodies out along the shallower axis, each half the way when both move.
        /// </summary>
        static void Separate(Collider2D a, Rigidbody2D ra, Collider2D b, Rigidbody2D rb)
        {
            bool moveA = ra != null && ra.bodyType == RigidbodyType2D.Dynamic;
            bool moveB = rb != null && rb.bodyType == RigidbodyType2D.Dynamic;
            if ((!moveA && !moveB) || !Touch(a, b, 0, out var overlap))
            {
                return;
            }
            Vector3 away = a.transform.position - b.transform.position;
            Vector2 push = overlap.x < overlap.y
                ? new Vector2(away.x < 0 ? -overlap.x : overlap.x, 0)
                : new Vector2(0, away.y < 0 ? -overlap.y : overlap.y);
            if (moveA && moveB)
            {
                push *= 0.5f;
            }
            if (moveA)
            {
                ra.Push(push);
            }
            if (moveB)
            {
                rb.Push(-push);
            }
        }

        static void Tell(string message, Collider2D self, Collider2D other)
        {
            object argument = message.StartsWith("OnTrigger") ? (object)other : new Collision2D { collider = other };
            if (!self)
            {
                return;
            }
            Engine.Message(self.gameObject, message, argument);
            var body = self.body;
            if (body != null && body.gameObject != self.gameObject)
            {
                Engine.Message(body.gameObject, message, argument);
            }
        }
    }
}
