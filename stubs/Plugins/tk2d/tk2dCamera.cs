// Stands in for 2D Toolkit's tk2dCamera: holds the camera settings and zoom factor scripts read
// and change. Nothing is drawn.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public tk2dCameraSettings CameraSettings = new tk2dCameraSettings();
    public float ZoomFactor = 1f;
}

public class tk2dCameraSettings
{
    public float orthographicSize;
}
