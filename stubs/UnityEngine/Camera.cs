// Stand-in for the Unity engine: Camera (real screen/viewport/world projections), Screen and SystemInfo.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;  // the layers it draws (and mouse messages reach); all by default

        // The camera draws to the whole screen.
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                GameObject[] tagged = GameObject.FindGameObjectsWithTag("MainCamera");
                if (tagged == null) return null;
                foreach (GameObject go in tagged)
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        // Every enabled camera, lowest depth first (equal depths keep the order they are found in).
        public static Camera[] allCameras
        {
            get
            {
                Camera[] found = Object.FindObjectsOfType<Camera>() ?? new Camera[0];
                return found.Where(c => c.isActiveAndEnabled).OrderBy(c => c.depth).ToArray();
            }
        }

        // Half the height and half the width of the view at distance z in front of the camera.
        void HalfExtents(float z, out float halfW, out float halfH)
        {
            halfH = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
            halfW = halfH * aspect;
        }

        // The camera looks along its transform's forward; scale does not count.
        Vector3 LocalToWorld(Vector3 local) => transform.position + transform.rotation * local;

        Vector3 WorldToLocal(Vector3 world)
        {
            Quaternion q = transform.rotation;
            return new Quaternion(-q.x, -q.y, -q.z, q.w) * (world - transform.position);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);

        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z);

        // z is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            HalfExtents(p.z, out float halfW, out float halfH);
            return LocalToWorld(new Vector3((p.x * 2f - 1f) * halfW, (p.y * 2f - 1f) * halfH, p.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 local = WorldToLocal(world);
            HalfExtents(local.z, out float halfW, out float halfH);
            return new Vector3((local.x / halfW + 1f) * 0.5f, (local.y / halfH + 1f) * 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));

        public Vector3 WorldToScreenPoint(Vector3 world) => ViewportToScreenPoint(WorldToViewportPoint(world));

        // The ray starts on the near plane; a perspective ray leaves from the camera's position through the point.
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            if (orthographic) return new Ray(near, transform.rotation * new Vector3(0f, 0f, 1f));
            return new Ray(near, near - transform.position);
        }
    }

    // The screen the host shows; width and height may be set by the host (default 1280 x 720).
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = -2;  // Unity's SleepTimeout.SystemSetting
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects => false;
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => Environment.OSVersion.ToString();
    }
}
