// Stand-in for the Unity engine: 2D physics (Physics2D, Rigidbody2D, Collider2D and its shapes, Collision2D).
// Plain: each fixed step a body that has been set going moves by its velocity and gravity, and a new touch of
// its collider with another sends OnCollisionEnter2D (OnTriggerEnter2D when either is a trigger) to both. There
// is no collision response or resting contact: bodies pass through one another, and a body at rest stays put.
// The shapes answer the ray test of mouse messages (OnMouseDown...) too; Physics2D has no queries.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        // The pairs of colliders that touched in the last step.
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // One fixed step, after the scripts' FixedUpdate: the moving bodies move, then each of their enabled
        // colliders is tested against every other enabled collider of an active object, as the moving collider's
        // centre inside the other's shape grown by its own radius.
        internal static void Step(float dt)
        {
            var colliders = new List<Collider2D>();
            var moving = new List<Rigidbody2D>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Rigidbody2D b && b.going && b.simulated && !b.isKinematic) moving.Add(b);
                    if (c is Collider2D col && col.enabled && (col.attachedRigidbody == null || col.attachedRigidbody.simulated)) colliders.Add(col);
                }
            }
            foreach (Rigidbody2D b in moving) b.Move(dt);
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            foreach (Collider2D a in colliders)
            {
                if (!moving.Contains(a.GetComponent<Rigidbody2D>())) continue;
                Vector2 centre = a.transform.position + a.transform.rotation * (Vector3)Vector2.Scale(a.offset, a.transform.lossyScale);
                foreach (Collider2D o in colliders)
                {
                    if (o.gameObject == a.gameObject || !o.Overlaps(centre, a.Reach)) continue;
                    var pair = a.GetInstanceID() < o.GetInstanceID() ? (a, o) : (o, a);
                    if (now.Add(pair) && !touching.Contains(pair)) entered.Add(pair);
                }
            }
            touching = now;
            foreach (var (a, o) in entered)
            {
                Touch(a, o);
                Touch(o, a);
            }
        }

        static void Touch(Collider2D self, Collider2D other)
        {
            if (self.isTrigger || other.isTrigger) Engine.Send(self.gameObject, "OnTriggerEnter2D", other);
            else Engine.Send(self.gameObject, "OnCollisionEnter2D", new Collision2D(other, Velocity(other) - Velocity(self)) { otherCollider = self });
        }

        static Vector2 Velocity(Collider2D c) => c.attachedRigidbody != null ? c.attachedRigidbody.velocity : Vector2.zero;

        internal static void Reset() { touching.Clear(); }
    }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }

    public class Rigidbody2D : Component
    {
        public float mass { get; set; } = 1f;
        // Rotational inertia; Unity derives it from the colliders, here it stays as set (default 1).
        public float inertia { get; set; } = 1f;
        Vector2 v;
        float w;
        // Set going: by a force, a torque or a velocity that a script gives it.
        internal bool going;

        public Vector2 velocity { get => v; set { v = value; going = true; } }
        public float angularVelocity { get => w; set { w = value; going = true; } }  // degrees per second
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;
        public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;

        // A force acts over one fixed step; an impulse changes the momentum at once. Kinematic bodies ignore both.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            velocity = velocity + force * (Step(mode) / mass);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            angularVelocity += torque * Step(mode) / inertia * Mathf.Rad2Deg;
        }

        // The force at a point also turns the body about its centre (the transform's position).
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            Vector2 r = position - (Vector2)transform.position;
            AddForce(force, mode);
            AddTorque(r.x * force.y - r.y * force.x, mode);
        }

        static float Step(ForceMode2D mode) => mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime;

        internal void Move(float dt)
        {
            v = v + Physics2D.gravity * (gravityScale * dt);
            transform.position = transform.position + (Vector3)(v * dt);
            transform.Rotate(0f, 0f, w * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        // Where the ray crosses the plane z = the transform's z, when that point is inside the shape.
        internal bool Hit(Ray ray, out float distance)
        {
            distance = 0f;
            if (System.Math.Abs(ray.direction.z) < 1e-6f) return false;
            distance = (transform.position.z - ray.origin.z) / ray.direction.z;
            return distance >= 0f && Overlaps(ray.GetPoint(distance), 0f);
        }

        // Whether the point (x, y) is inside the shape grown by grow. The shape (offset, size, radius, points) is
        // scaled by the world scale and turned with the transform.
        internal bool Overlaps(Vector2 point, float grow)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (new Vector3(point.x, point.y, transform.position.z) - transform.position);
            Vector2 scale = transform.lossyScale;
            return Contains((Vector2)local - Vector2.Scale(offset, scale), scale, grow);
        }

        // How far the shape reaches from its centre when it moves into another: a circle's scaled radius.
        internal virtual float Reach => 0f;

        // p is relative to the scaled offset.
        internal virtual bool Contains(Vector2 p, Vector2 scale, float grow) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override bool Contains(Vector2 p, Vector2 scale, float grow)
        {
            return System.Math.Abs(p.x) <= System.Math.Abs(size.x * scale.x) * 0.5f + grow
                && System.Math.Abs(p.y) <= System.Math.Abs(size.y * scale.y) * 0.5f + grow;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        // As in Unity, the radius grows with the larger of the two scales.
        internal override float Reach => radius * System.Math.Max(System.Math.Abs(transform.lossyScale.x), System.Math.Abs(transform.lossyScale.y));

        internal override bool Contains(Vector2 p, Vector2 scale, float grow) => p.magnitude <= Reach + grow;
    }

    public class PolygonCollider2D : Collider2D
    {
        // The outline in local units; with fewer than three points nothing is inside. Grown, the points within
        // grow of an edge are inside too.
        public Vector2[] points { get; set; } = new Vector2[0];

        internal override bool Contains(Vector2 p, Vector2 scale, float grow)
        {
            if (points == null || points.Length < 3) return false;
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = Vector2.Scale(points[i], scale), b = Vector2.Scale(points[j], scale);
                if ((a.y > p.y) != (b.y > p.y) && p.x < a.x + (p.y - a.y) * (b.x - a.x) / (b.y - a.y)) inside = !inside;
                Vector2 ab = b - a;
                if (grow > 0f && (a + ab * (ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude) : 0f) - p).magnitude <= grow) return true;
            }
            return inside;
        }
    }

    // What OnCollisionEnter2D receives: the other object's collider and how fast the two meet.
    public class Collision2D
    {
        public Collision2D() { }

        public Collision2D(Collider2D collider, Vector2 relativeVelocity)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
        }

        public Collider2D collider { get; set; }       // the other object's collider
        public Collider2D otherCollider { get; set; }  // the receiving object's collider
        public Vector2 relativeVelocity { get; set; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
    }
}
