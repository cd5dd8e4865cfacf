// Stand-in for the Unity engine: SendMouseEvents, which turns mouse button 0 into OnMouseDown, OnMouseDrag,
// OnMouseUpAsButton and OnMouseUp messages to the objects whose colliders are under the pointer: as in Unity, the 3D
// hit and the 2D hit each get their own. Internal; the frame loop runs it once a frame, before FixedUpdate and Update.
using System;
using System.Linq;

namespace UnityEngine
{
    internal static class SendMouseEvents
    {
        static bool wasHeld;
        // Index 0 for the 3D hit, 1 for the 2D hit.
        static readonly GameObject[] pressed = new GameObject[2];

        // As in Unity, the button is compared with the last frame's state: a press and release both set between
        // the same two frames are not seen. A pressed object destroyed or made inactive gets nothing more.
        internal static void Run()
        {
            bool held = Input.GetMouseButton(0);
            bool down = held && !wasHeld, up = !held && wasHeld;
            wasHeld = held;
            GameObject[] hits = down || up ? UnderPointer() : null;
            for (int i = 0; i < 2; i++)
            {
                if (down)
                {
                    pressed[i] = hits[i];
                    Send(pressed[i], "OnMouseDown");
                }
                else if (up)
                {
                    GameObject was = pressed[i];
                    pressed[i] = null;
                    if (was == null) continue;
                    // Unity's order: OnMouseUpAsButton (released over the same object), then OnMouseUp.
                    if (hits[i] == was) Send(was, "OnMouseUpAsButton");
                    Send(was, "OnMouseUp");
                }
                else if (held) Send(pressed[i], "OnMouseDrag");
            }
        }

        internal static void Reset()
        {
            wasHeld = false;
            pressed[0] = pressed[1] = null;
        }

        static void Send(GameObject go, string message)
        {
            if (go != null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }

        // Each enabled camera, highest depth first, casts a ray through the pointer as far as its far clip plane,
        // against the layers it draws; the nearest 3D collider of the first camera with a 3D hit is the 3D hit, and
        // the nearest 2D collider (triggers too) of the first camera with a 2D hit the 2D hit.
        static GameObject[] UnderPointer()
        {
            GameObject[] hits = new GameObject[2];
            foreach (Camera cam in Camera.allCameras.OrderByDescending(c => c.depth))
            {
                Ray ray = cam.ScreenPointToRay(Input.mousePosition);
                float along = Vector3.Dot(ray.direction, cam.transform.forward);
                float far = Mathf.Approximately(along, 0f) ? float.PositiveInfinity : Math.Abs((cam.farClipPlane - cam.nearClipPlane) / along);
                int mask = cam.cullingMask & Physics.DefaultRaycastLayers;
                if (hits[0] == null && Physics.Cast(ray, far, mask, out RaycastHit hit3D))
                    hits[0] = hit3D.collider.gameObject;
                if (hits[1] != null) continue;
                float nearest = far;
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (!go.activeInHierarchy || (mask & (1 << go.layer)) == 0) continue;
                    foreach (Component c in go.components)
                        if (c is Collider2D col && col.enabled && col.Hit(ray, out float d) && d < nearest)
                        {
                            hits[1] = go;
                            nearest = d;
                        }
                }
            }
            return hits;
        }
    }
}
