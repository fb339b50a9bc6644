// Stand-in for Unity's 2D physics: Collider2D, BoxCollider2D, Rigidbody2D, RaycastHit2D, ForceMode2D,
// Physics2D. Axis-aligned boxes (rotation ignored), no collision solver: bodies move by gravity,
// forces and velocity; queries find colliders; overlapping pairs with a trigger get OnTriggerEnter2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public partial class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual Vector2 size2 => Vector2.zero;

        // World box: min and max corners.
        internal (Vector2 min, Vector2 max) Box()
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            var c = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            var h = new Vector2(Math.Abs(size2.x * s.x) / 2, Math.Abs(size2.y * s.y) / 2);
            return (c - h, c + h);
        }

        // In the physics world: enabled, active, and on no body or a simulated one.
        internal bool InWorld()
        {
            var rb = attachedRigidbody;
            return enabled && gameObject.activeInHierarchy && (rb == null || rb.simulated);
        }
    }

    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 size2 => size;
    }

    public partial class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public bool simulated = true;
        Vector2 force;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }

        internal void Step(float dt)
        {
            // Gravity is fixed at (0, -9.81) times gravityScale in this stub, whereas Unity takes
            // it from the Physics2D.gravity setting, which this stub lacks.
            velocity += (new Vector2(0, -9.81f * gravityScale) + force / mass) * dt;
            force = Vector2.zero;
            var p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class Physics2D
    {
        public static bool queriesHitTriggers = true;
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        public static bool Simulate(float step)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
                if (rb.simulated) rb.Step(step);

            var cols = Object.FindObjectsOfType<Collider2D>().Where(c => c.InWorld()).ToArray();
            var now = new HashSet<(int, int)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (!(a.isTrigger || b.isTrigger) || (ra == null && rb == null) || ra == rb) continue;
                    if (!Overlap(a.Box(), b.Box())) continue;
                    var key = (Math.Min(a.GetInstanceID(), b.GetInstanceID()), Math.Max(a.GetInstanceID(), b.GetInstanceID()));
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in entered)
            {
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
            return true;
        }

        static bool Overlap((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        // Colliders that queries see on the layers of the mask.
        static IEnumerable<Collider2D> Candidates(int layerMask) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.InWorld() && (queriesHitTriggers || !c.isTrigger)
                && (layerMask & (1 << c.gameObject.layer)) != 0);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = BoxCastAll(origin, Vector2.zero, 0, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default;
        }

        // The box swept along the direction: a ray against each collider grown by half the box.
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            var d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Candidates(layerMask))
            {
                var (min, max) = c.Box();
                min -= size / 2; max += size / 2;
                float enter = 0, exit = distance;
                if (!Slab(origin.x, d.x, min.x, max.x, ref enter, ref exit) ||
                    !Slab(origin.y, d.y, min.y, max.y, ref enter, ref exit)) continue;
                hits.Add(new RaycastHit2D { collider = c, distance = enter, point = origin + d * enter });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Candidates(layerMask).Where(c =>
            {
                var (min, max) = c.Box();
                float dx = Math.Clamp(point.x, min.x, max.x) - point.x, dy = Math.Clamp(point.y, min.y, max.y) - point.y;
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask) =>
            Candidates(layerMask).Where(c => Overlap(c.Box(), (point - size / 2, point + size / 2))).ToArray();
    }
}
