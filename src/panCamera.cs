/*
 * Moves the main camera rig each frame. It handles scripted glides requested through
 * setPositionForCamera, two-finger pinch zoom on the tk2dCamera's orthographic size, pointer-drag
 * panning, scroll-wheel movement along z, and a follow mode toward targetPosition and targetZoom.
 * Update runs the glide first, then returns early unless both the local enabled flag and
 * gm.enablePan are set. After that it handles touch, mouse and wheel input, clamps x, y and z, and
 * finally narrows the x range in bands by depth. Any handled input refreshes gm.noInputTimeStart.
 * Pinch and wheel act only while GameManager.Instance.playerId is positive.
 */
using UnityEngine;

public class panCamera : MonoBehaviour
{
    public Vector3 lastPosition;
    public float speed = 0.03f;
    public bool enabled;
    public float smoothSpeed;

    private bool following;
    public float targetZoom;
    public Vector2 targetPosition;
    public float lastDistance = 0;
    public Transform centerTransform;
    public tk2dCamera mainTk;
    private bool zooming;
    public GameManager gm;
    public float firstDistance;
    private bool goToObject;
    private bool isDraging;
    private float lerpMoveSpeed;
    private Vector3 cameraTarget;
    void Start()
    {
        following = false;
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        targetZoom = 1;
        mainTk = Camera.main.GetComponent<tk2dCamera>();
    }

    /// <summary>
    /// Starts a glide toward target. speed is the fraction of the remaining gap covered each frame;
    /// isDrag true keeps a held mouse button from cancelling the glide.
    /// </summary>
    public void setPositionForCamera(Vector3 target, float speed,bool isDrag)
    {
        goToObject = true;
        lerpMoveSpeed = speed;
        cameraTarget = target;
        isDraging = isDrag;
    }
    /// <summary>
    /// Casts a ray through the screen point and returns where it meets the plane z = const. If the
    /// ray runs parallel to the plane, Raycast leaves distance at 0 and the ray origin is returned.
    /// </summary>
    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }


    private float minX, maxX;
    private Vector2 centerOfTouch;
    void Update()
    {
        
        // Lerp with a fixed fraction per frame closes the gap geometrically. Example: speed 0.1
        // and a gap of 100 leave 90 after one frame and 81 after two. The rate depends on frame
        // rate.
        if (goToObject)
        {
            Vector3 targ;
            targ = new Vector3();
            targ.x = Mathf.Lerp(Camera.main.transform.position.x, cameraTarget.x, lerpMoveSpeed);
            targ.y = Mathf.Lerp(Camera.main.transform.position.y, cameraTarget.y, lerpMoveSpeed);
            targ.z = Mathf.Lerp(Camera.main.transform.position.z, cameraTarget.z, lerpMoveSpeed);
            Camera.main.transform.position = new Vector3(targ.x, targ.y, targ.z);

            int touchCount = 0;
            if (!isDraging)
            {
                // A non-drag glide gives way as soon as the user presses the mouse.
                if (Input.GetMouseButton(0))
                {
                    goToObject = false;
                }
            }
            
        }
        // Runs every frame, so a glide also ends once it gets within 5 units of its target.
        float distanceBetween = Vector3.Distance(cameraTarget, Camera.main.transform.position);
        if (distanceBetween<5)
        {
            goToObject = false;
        }

        if (!enabled)
        {
            return;
        }

        if (!gm.enablePan)
        {
            return;
        }

        // On the first frame of a pinch only, stores the world point under the midpoint of the two
        // touches; zooming stays true until all fingers lift, so this anchor is kept for the whole
        // gesture.
        if (Input.touchCount >= 2 && !zooming && GameManager.Instance.playerId>0)
        {
            Debug.Log(GameManager.Instance.playerId + ":::::");
            Vector2 touchOnePrevPos, touchTwoPrevPos;
            touchOnePrevPos = Input.GetTouch(0).position;
            touchTwoPrevPos = Input.GetTouch(1).position;
            touchOnePrevPos = (Vector2)Camera.main.ScreenToViewportPoint(touchOnePrevPos);
            touchTwoPrevPos = (Vector2)Camera.main.ScreenToViewportPoint(touchTwoPrevPos);
            centerOfTouch = (touchTwoPrevPos + touchOnePrevPos) / 2;
            centerOfTouch = (Vector2)Camera.main.ViewportToWorldPoint(centerOfTouch);
            gm.noInputTimeStart = Time.time;
            zooming = true;

        }
        if (Input.touchCount >= 2 && GameManager.Instance.playerId > 0)
        {

            zooming = true;
            gm.noInputTimeStart = Time.time;
            Vector2 touchZeroFirstPos = Input.GetTouch(0).position;
            Vector2 touchOneFirstPos = Input.GetTouch(1).position;
            touchZeroFirstPos = (Vector2)Camera.main.ScreenToViewportPoint(touchZeroFirstPos);
            touchOneFirstPos = (Vector2)Camera.main.ScreenToViewportPoint(touchOneFirstPos);
            Vector2 targetPos;
            // Aims to bring centerTransform over the pinch centre by shifting the camera by their
            // current offset, and eases 4.1·deltaTime of the way there each frame.
            targetPos = new Vector2(centerOfTouch.x - (centerTransform.position.x - this.transform.position.x), centerOfTouch.y - (centerTransform.position.y - this.transform.position.y));
            Vector3 camPos;
            camPos = new Vector3(targetPos.x, targetPos.y, this.transform.position.z);
            this.transform.position = Vector3.Lerp(this.transform.position, camPos, 4.1f * Time.deltaTime);
            // Finger spread in viewport units, about 0 to 1.4, so the zoom rate does not depend on
            // screen resolution.
            float distance = Vector2.Distance(touchZeroFirstPos, touchOneFirstPos);

            // Seeding with the current spread makes the first pinch frame change nothing.
            if (lastDistance == 0)
            {
                lastDistance = distance;
            }
            // Fingers moving apart make distance exceed lastDistance and shrink the orthographic
            // size, which zooms in. Example: deltaTime 0.016 and a spread gain of 0.01 reduce the
            // size by 0.64.
            mainTk.CameraSettings.orthographicSize += 4000 * Time.deltaTime * (lastDistance - distance);

            lastDistance = distance;

        }
        else
        {
            // Reset so the next pinch starts from a fresh spread instead of jumping.
            lastDistance = 0;
            // Drag panning stays blocked until every finger is lifted, so lifting one finger of a
            // pinch does not start a pan.
            if (Input.touchCount == 0)
            {
                zooming = false;

            }
            if (!zooming && !following)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // A press in the bottom 20% of the viewport between x 0.4 and 0.72 (tower
                    // editing), or anywhere in the bottom 20% (test or battle mode), never pans.
                    if (GameManager.Instance.towerEditingMode)
                    {
                        if (Camera.main.ScreenToViewportPoint(Input.mousePosition).y<0.2f)
                        {
                            if (Camera.main.ScreenToViewportPoint(Input.mousePosition).x>0.4f)
                            {
                                if (Camera.main.ScreenToViewportPoint(Input.mousePosition).x<0.72f)
                                {
                                    return;
                                }
                            }
                        }
                    }
                    if (GameManager.Instance.testMode || GameManager.Instance.battleMode)
                    {
                        if (Camera.main.ScreenToViewportPoint(Input.mousePosition).y<0.2f)
                        {
                            return;
                        }
                    }
                    gm.noInputTimeStart = Time.time;
                    // Stores the world point under the pointer on the z = 0 plane as the drag
                    // anchor.
                    lastPosition = GetWorldPositionOnPlane(Input.mousePosition, 0);
                }
                if (Input.GetMouseButton(0))
                {
                    if (GameManager.Instance.towerEditingMode)
                    {
                        if (Camera.main.ScreenToViewportPoint(Input.mousePosition).y < 0.2f)
                        {
                            if (Camera.main.ScreenToViewportPoint(Input.mousePosition).x > 0.4f)
                            {
                                if (Camera.main.ScreenToViewportPoint(Input.mousePosition).x < 0.72f)
                                {
                                    return;
                                }
                            }
                        }
                    }
                    if (GameManager.Instance.testMode || GameManager.Instance.battleMode)
                    {
                        if (Camera.main.ScreenToViewportPoint(Input.mousePosition).y < 0.2f)
                        {
                            return;
                        }
                    }
                    gm.noInputTimeStart = Time.time;
                    // Moves the camera opposite to the pointer's world movement, so the grabbed
                    // point stays under the pointer. The anchor is then sampled again after the
                    // move.
                    Vector3 offset = GetWorldPositionOnPlane(Input.mousePosition, 0) - lastPosition;
                    transform.Translate(-offset.x, -offset.y, 0);
                    lastPosition = GetWorldPositionOnPlane(Input.mousePosition, 0);
                }
            }
        }
        if (GameManager.Instance.playerId>0)
        {
            // Each wheel notch moves the rig 20 units along its local z; the clamp below keeps z
            // within -600 to -100.
            if (Input.GetAxis("Mouse ScrollWheel") > 0f)
            {
                transform.Translate(new Vector3(0f, 0f, 20f));
            }
            if (Input.GetAxis("Mouse ScrollWheel") < 0f)
            {
                transform.Translate(new Vector3(0f, 0f, -20f));
            }

        }
        minX = -380;
        maxX = 714;
        // z is read before it is clamped. The y limits widen and shift with depth. Example: z =
        // -300 allows y from 30 to 299, while z = -600 allows 150 to 398.
        float zoom = this.transform.position.z;
        this.transform.position = new Vector3(Mathf.Clamp(this.transform.position.x, minX, maxX),
            Mathf.Clamp(this.transform.position.y, -0.4f * zoom - 90, -0.33f * zoom + 200),
            Mathf.Clamp(this.transform.position.z, -600, -100));




        // Eases toward targetPosition, shifted by the centerTransform offset, and toward depth
        // targetZoom. It stops once within 1.5 units, before the depth bands below apply.
        if (following)
        {

            gm.noInputTimeStart = Time.time;
            float tsmoothAmt = mainTk.ZoomFactor;
            Vector3 targetPos;
            targetPos = new Vector3(targetPosition.x - (centerTransform.position.x - this.transform.position.x), targetPosition.y - (centerTransform.position.y - this.transform.position.y), targetZoom);
            Vector3 camPos;
            camPos = new Vector3(targetPos.x, targetPos.y, targetZoom);
            this.transform.position = Vector3.Lerp(this.transform.position, camPos, 4.1f * Time.deltaTime);
            if (Vector3.Distance(this.transform.position, targetPos) < 1.5f)
            {
                following = false;

            }

        }
        // The further back the camera sits, the narrower the x range: at z ≤ -580 it is [-200,
        // 450], widening to [-300, 650] up to z = -280. Above that depth only the general [-380,
        // 714] clamp applies.
        if (transform.position.z <= -580)
        {
            if (transform.position.x > 450)
            {
                transform.position = new Vector3(450, transform.position.y, transform.position.z);
            }
            if (transform.position.x < -200)
            {
                transform.position = new Vector3(-200, transform.position.y, transform.position.z);
            }
        }
        else if (transform.position.z <= -500)
        {
            if (transform.position.x > 500)
            {
                transform.position = new Vector3(500, transform.position.y, transform.position.z);
            }
            if (transform.position.x < -200)
            {
                transform.position = new Vector3(-200, transform.position.y, transform.position.z);
            }
        }
        else if (transform.position.z <= -440)
        {
            if (transform.position.x > 550)
            {
                transform.position = new Vector3(550, transform.position.y, transform.position.z);
            }
            if (transform.position.x < -200)
            {
                transform.position = new Vector3(-200, transform.position.y, transform.position.z);
            }
        }
        else if (transform.position.z <= -360)
        {
            if (transform.position.x > 600)
            {
                transform.position = new Vector3(600, transform.position.y, transform.position.z);
            }
            if (transform.position.x < -300)
            {
                transform.position = new Vector3(-300, transform.position.y, transform.position.z);
            }
        }
        else if (transform.position.z <= -280)
        {
            if (transform.position.x > 650)
            {
                transform.position = new Vector3(650, transform.position.y, transform.position.z);
            }
            if (transform.position.x < -300)
            {
                transform.position = new Vector3(-300, transform.position.y, transform.position.z);
            }
        }
    }
}
