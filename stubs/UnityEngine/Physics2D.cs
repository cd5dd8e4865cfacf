// Stand-in for the Unity engine: 2D physics (Physics2D, Rigidbody2D, Collider2D and its shapes, Collision2D).
// There is no simulation: bodies hold what scripts set, forces change velocity as one physics step would,
// and collisions arrive as OnCollisionEnter2D/OnTriggerEnter2D messages a host or test sends. The shapes only
// answer the ray test of mouse messages (OnMouseDown...); Physics2D has no queries.
namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
    }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }

    public class Rigidbody2D : Component
    {
        public float mass { get; set; } = 1f;
        // Rotational inertia; Unity derives it from the colliders, here it stays as set (default 1).
        public float inertia { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }  // degrees per second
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
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        // Where the ray crosses the plane z = the transform's z, when that point is inside the shape. The shape
        // (offset, size, radius, points) is scaled by the world scale and turned with the transform.
        internal bool Hit(Ray ray, out float distance)
        {
            distance = 0f;
            if (System.Math.Abs(ray.direction.z) < 1e-6f) return false;
            distance = (transform.position.z - ray.origin.z) / ray.direction.z;
            if (distance < 0f) return false;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (ray.GetPoint(distance) - transform.position);
            Vector2 scale = transform.lossyScale;
            return Contains((Vector2)local - Vector2.Scale(offset, scale), scale);
        }

        // p is relative to the scaled offset.
        internal virtual bool Contains(Vector2 p, Vector2 scale) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override bool Contains(Vector2 p, Vector2 scale)
        {
            return System.Math.Abs(p.x) <= System.Math.Abs(size.x * scale.x) * 0.5f
                && System.Math.Abs(p.y) <= System.Math.Abs(size.y * scale.y) * 0.5f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        // As in Unity, the radius grows with the larger of the two scales.
        internal override bool Contains(Vector2 p, Vector2 scale)
        {
            return p.magnitude <= radius * System.Math.Max(System.Math.Abs(scale.x), System.Math.Abs(scale.y));
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        // The outline in local units; with fewer than three points nothing is inside.
        public Vector2[] points { get; set; } = new Vector2[0];

        internal override bool Contains(Vector2 p, Vector2 scale)
        {
            if (points == null || points.Length < 3) return false;
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = Vector2.Scale(points[i], scale), b = Vector2.Scale(points[j], scale);
                if ((a.y > p.y) != (b.y > p.y) && p.x < a.x + (p.y - a.y) * (b.x - a.x) / (b.y - a.y)) inside = !inside;
            }
            return inside;
        }
    }

    // What OnCollisionEnter2D receives. A host or test builds one for the collider that was hit
    // and sends it with GameObject.SendMessage("OnCollisionEnter2D", collision).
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
