// Stand-in for Unity's 2D physics (Unity cannot be had here): box colliders, bodies with gravity
// that land on bodiless solid colliders, overlap queries and trigger messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 Size => new Vector2(0f, 0f);

        internal Vector3 Min => transform.TransformPoint(offset) - Extents;

        internal Vector3 Max => transform.TransformPoint(offset) + Extents;

        Vector3 Extents => Vector3.Scale(transform.WorldSize(), Size) / 2f;

        internal bool Overlaps(Collider2D other)
        {
            return Min.x < other.Max.x && Max.x > other.Min.x && Min.y < other.Max.y && Max.y > other.Min.y;
        }

        internal bool Meets(Vector2 point, float radius)
        {
            Vector3 min = Min, max = Max;
            float dx = point.x - System.Math.Clamp(point.x, min.x, max.x);
            float dy = point.y - System.Math.Clamp(point.y, min.y, max.y);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 Size => size;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool simulated = true;

        /// <summary>
        /// A force for one physics step: force / mass x fixedDeltaTime is added to the velocity.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            velocity.x += force.x / mass * Time.fixedDeltaTime;
            velocity.y += force.y / mass * Time.fixedDeltaTime;
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// The project's layers, as its tag manager names them.
        /// </summary>
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "Ground", "Enemy" };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => System.Array.IndexOf(layers, layerName);

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f;
        static HashSet<(Collider2D trigger, Collider2D solid)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// The enabled solid colliders on the mask's layers, whose body (if any) is simulated, that
        /// meet the circle.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Live().Where(c => !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0 && c.Meets(point, radius)).ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        /// <summary>
        /// Colliders that take part in physics: enabled, not destroyed, on an active object, with a
        /// simulated body or none.
        /// </summary>
        static List<Collider2D> Live()
        {
            return Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider2D>())
                .Where(c => c.enabled && !c.destroyed && (c.GetComponent<Rigidbody2D>()?.simulated ?? true)).ToList();
        }

        /// <summary>
        /// One physics step: gravity and velocity move each simulated body, a body whose solid
        /// collider overlaps a bodiless solid collider is set on top of it, then trigger messages go
        /// out for the pairs that began or stopped overlapping.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider2D> live = Live();
            List<Collider2D> ground = live.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
            foreach (GameObject o in Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList())
            {
                Rigidbody2D body = o.GetComponent<Rigidbody2D>();
                if (body == null || !body.simulated)
                    continue;
                body.velocity.y += Gravity * body.gravityScale * dt;
                o.transform.position = o.transform.position + (Vector3)body.velocity * dt;
                foreach (Collider2D own in live.Where(c => c.gameObject == o && !c.isTrigger))
                {
                    foreach (Collider2D floor in ground.Where(own.Overlaps))
                    {
                        o.transform.position = o.transform.position + new Vector3(0f, floor.Max.y - own.Min.y);
                        if (body.velocity.y < 0f)
                            body.velocity.y = 0f;
                    }
                }
            }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D trigger in live.Where(c => c.isTrigger))
            {
                foreach (Collider2D solid in live.Where(c => !c.isTrigger && c.gameObject != trigger.gameObject && trigger.Overlaps(c)))
                    now.Add((trigger, solid));
            }
            foreach ((Collider2D, Collider2D) pair in now.Where(p => !touching.Contains(p)).ToList())
                Send(pair, "OnTriggerEnter2D");
            foreach ((Collider2D, Collider2D) pair in touching.Where(p => !now.Contains(p)).ToList())
                Send(pair, "OnTriggerExit2D");
            touching = now;
        }

        /// <summary>
        /// The message goes to the scripts of both objects, unless either collider is destroyed.
        /// </summary>
        static void Send((Collider2D trigger, Collider2D solid) pair, string message)
        {
            if (Gone(pair.trigger) || Gone(pair.solid))
                return;
            Engine.Message(pair.trigger.gameObject, message, pair.solid);
            if (!Gone(pair.trigger) && !Gone(pair.solid))
                Engine.Message(pair.solid.gameObject, message, pair.trigger);
        }

        static bool Gone(Collider2D c) => c.destroyed || c.gameObject.destroyed;

        internal static void Reset()
        {
            touching.Clear();
        }
    }
}
