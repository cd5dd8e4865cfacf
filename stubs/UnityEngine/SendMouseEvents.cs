// Stand-in for the Unity engine: SendMouseEvents, which turns mouse button 0 into OnMouseDown, OnMouseDrag,
// OnMouseUpAsButton and OnMouseUp messages to the object whose collider is under the pointer. Internal; the frame
// loop runs it once a frame, before FixedUpdate and Update.
using System;
using System.Linq;

namespace UnityEngine
{
    internal static class SendMouseEvents
    {
        static bool wasHeld;
        static GameObject pressed;

        // As in Unity, the button is compared with the last frame's state: a press and release both set between
        // the same two frames are not seen. A pressed object destroyed or made inactive gets nothing more.
        internal static void Run()
        {
            bool held = Input.GetMouseButton(0);
            bool down = held && !wasHeld, up = !held && wasHeld;
            wasHeld = held;
            if (down)
            {
                pressed = UnderPointer();
                Send(pressed, "OnMouseDown");
            }
            else if (up)
            {
                GameObject was = pressed;
                pressed = null;
                if (was == null) return;
                // Unity's order: OnMouseUpAsButton (released over the same object), then OnMouseUp.
                if (UnderPointer() == was) Send(was, "OnMouseUpAsButton");
                Send(was, "OnMouseUp");
            }
            else if (held) Send(pressed, "OnMouseDrag");
        }

        internal static void Reset()
        {
            wasHeld = false;
            pressed = null;
        }

        static void Send(GameObject go, string message)
        {
            if (go != null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }

        // Each enabled camera, highest depth first, casts a ray through the pointer as far as its far clip plane,
        // against the layers it draws; the nearest 3D or 2D collider (triggers too) of the first camera with a hit wins.
        static GameObject UnderPointer()
        {
            foreach (Camera cam in Camera.allCameras.OrderByDescending(c => c.depth))
            {
                Ray ray = cam.ScreenPointToRay(Input.mousePosition);
                float along = Vector3.Dot(ray.direction, cam.transform.forward);
                float nearest = Mathf.Approximately(along, 0f) ? float.PositiveInfinity : Math.Abs((cam.farClipPlane - cam.nearClipPlane) / along);
                int mask = cam.cullingMask & Physics.DefaultRaycastLayers;
                GameObject hit = null;
                if (Physics.Cast(ray, nearest, mask, out RaycastHit hit3D))
                {
                    hit = hit3D.collider.gameObject;
                    nearest = hit3D.distance;
                }
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (!go.activeInHierarchy || (mask & (1 << go.layer)) == 0) continue;
                    foreach (Component c in go.components)
                        if (c is Collider2D col && col.enabled && col.Hit(ray, out float d) && d < nearest)
                        {
                            hit = go;
                            nearest = d;
                        }
                }
                if (hit != null) return hit;
            }
            return null;
        }
    }
}
