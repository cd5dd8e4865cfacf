// Stand-in for the Unity engine: 3D geometry and physics (Ray, Plane, RaycastHit, Physics, Collider, BoxCollider).
// There is no simulation; Physics.Raycast hits the nearest BoxCollider on the ray (other kinds are never hit).
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            dir = direction.normalized;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get => dir; set => dir = value.normalized; }

        public Vector3 GetPoint(float distance) => origin + dir * distance;
    }

    public struct Plane
    {
        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Dot(normal, inPoint);
        }

        public Vector3 normal { get; set; }
        public float distance { get; set; }

        // enter is the distance along the ray to the plane; false when the ray is parallel or points away.
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Dot(ray.direction, normal);
            float toPlane = -Dot(ray.origin, normal) - distance;
            if (System.Math.Abs(along) < 1e-6f)
            {
                enter = 0f;
                return false;
            }
            enter = toPlane / along;
            return enter > 0f;
        }

        static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        // Unity's Physics.DefaultRaycastLayers: every layer but 2, "Ignore Raycast".
        internal const int DefaultRaycastLayers = ~(1 << 2);

        // Triggers are hit too (Unity's queriesHitTriggers is true by default).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Cast(ray, float.PositiveInfinity, DefaultRaycastLayers, out hitInfo);
        }

        // The nearest enabled collider of an active object in layerMask, within maxDistance of the ray's origin.
        internal static bool Cast(Ray ray, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.components)
                    if (c is Collider col && col.enabled && col.Hit(ray, out float d) && d <= maxDistance && (!found || d < hitInfo.distance))
                    {
                        hitInfo = new RaycastHit { collider = col, point = ray.GetPoint(d), distance = d };
                        found = true;
                    }
            }
            return found;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // Where the ray enters the collider; a ray starting inside it does not hit it, as in Unity.
        internal virtual bool Hit(Ray ray, out float distance)
        {
            distance = 0f;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        // The box turns with the transform and is scaled by its world scale.
        internal override bool Hit(Ray ray, out float distance)
        {
            distance = 0f;
            Vector3 scale = transform.lossyScale;
            Quaternion toBox = Quaternion.Inverse(transform.rotation);
            Vector3 from = toBox * (ray.origin - transform.position) - Vector3.Scale(center, scale);
            Vector3 dir = toBox * ray.direction;
            Vector3 half = Vector3.Scale(size, scale) * 0.5f;
            float[] o = { from.x, from.y, from.z }, d = { dir.x, dir.y, dir.z }, h = { half.x, half.y, half.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float e = System.Math.Abs(h[i]);
                if (System.Math.Abs(d[i]) < 1e-9f)
                {
                    if (System.Math.Abs(o[i]) > e) return false;
                    continue;
                }
                float t1 = (-e - o[i]) / d[i], t2 = (e - o[i]) / d[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            if (near > far || near < 0f) return false;
            distance = near;
            return true;
        }
    }
}
