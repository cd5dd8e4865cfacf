/*
 * Runs a slingshot-style throw: Start spawns a projectile at Shootingpivot, and the mouse handlers
 * pull it back from the press point, preview its arc and draw two band lines. On release the pull
 * vector becomes the launch force and springBack is set. Update then returns the projectile to
 * Shootingpivot, and on arrival it hands the force to AutoShoot, deducts inventory and schedules a
 * reload two seconds later. The projectile field is shared by all of these and is null between a
 * launch and the next spawn, so input is ignored then. In the early tutorial no drag happens:
 * projectiles are flown along scripted curves by surf instead.
 */
using UnityEngine;
using System.Collections;
using System;

public class DragAndShootKesh : MonoBehaviour {

	public Vector2 basePos;
	/// <summary>
	/// While true, Update calls MoveTowardTarget every frame until the projectile reaches
	/// Shootingpivot and is launched.
	/// </summary>
	public bool springBack;
    public GameObject pivot;
	/// <summary>
	/// Its transform stores the screen-space press position in pixels, not a world point, and drag
	/// offsets are measured from it.
	/// </summary>
	private GameObject newPivot;
	private Vector3 screenPoint;
    public GameObject shootingObject;
	float xForce;
	float yForce;
    public int level;

    private GameObject bullet;
    public float speed_pxpms = 10;
    public Transform Shootingpivot;
    public String weaponName;
    public int weaponIndex;

	public bool isTutorial;

	public GameManager gm;

    /// <summary>
    /// One-frame flags: the mouse handlers set them and Update consumes them to issue a single
    /// camera request.
    /// </summary>
    bool isDrag, isShoot;
    Vector3 cameraTarger;
    Vector3 shootingCameraTraget;
    bool isDragged;
    private Vector3 tempTouchToWorldPosition;
    private GameObject touchpoint1;
    private GameObject touchpoint2;

	void Start () 
    {
        touchpoint1 = GameObject.Find("TouchPoint");
        touchpoint2 = GameObject.Find("TouchPoint (1)");
        // 20 lies outside the 0..1 normalized range OnMouseDown writes, so it marks "no press".
        // OnMouseDrag and OnMouseUp stop while x is within 5 of it.
        touchpoint1.GetComponent<positionHandler>().x = 20;
        touchpoint1.GetComponent<positionHandler>().y = 20;
        touchpoint2.GetComponent<positionHandler>().x = 20;
        touchpoint2.GetComponent<positionHandler>().y = 20;
        // Created here because OnMouseDown writes into it, and it must exist before the first
        // press.
        newPivot = new GameObject();
        shootingCameraTraget = new Vector3(140, 110, -400);
        isDrag = false;
        isShoot = false;
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>() as GameManager;
		basePos = Vector2.zero;
        bullet = Instantiate(shootingObject, Shootingpivot.position, Shootingpivot.rotation) as GameObject;
        bullet.GetComponent<WeaponLevelManager>().UpdatePhysicalStatus((WeaponManager.WeaponType) weaponIndex, level);

        if (weaponIndex == 12)
        {
            // The second CircleCollider2D radius is divided by the x scale so that its scaled
            // world radius equals explosionRadius. For example, explosionRadius 6 at scale 2 gives
            // a local radius of 3. This needs at least two CircleCollider2D components and an
            // exploder.
            bullet.GetComponents<CircleCollider2D>()[1].radius = bullet.GetComponent<exploder>().explosionRadius / bullet.transform.localScale.x;
        }

        // Before GO_TO_CITY the projectile is detached and flown by surf. A second flight starts
        // after 5 s and the tutorial advances after 10 s, with no player input.
        if (isTutorial && TutorialManager.Instance.state < TutorialManager.TutorialState.GO_TO_CITY)
        {
            bullet.transform.SetParent(null);
            StartCoroutine(surf(3f, transform.position, new Vector3(-5, 15, 0)));
            StartCoroutine(makeAnotherBulletTutorial());
            StartCoroutine(TutorialNextState());
        }
        else
        {
            // Parenting makes the localPosition set in OnMouseDrag relative to this thrower.
            // Explosion stays off until launch.
            bullet.transform.SetParent(transform);
            exploder b = bullet.GetComponent<exploder>();
            if (b != null) b.activate = false;
        }
	}
	void OnMouseDown(){

        // Between a launch and the reload there is no projectile, so the press is ignored.
        if (bullet == null) return;

        Camera.main.GetComponent<soundHandler>().runEffect("rope");
        Camera.main.gameObject.GetComponent<panCamera>().enabled = false;

        screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        
        Vector3 touchPos;
        
        touchPos=new Vector3(Input.mousePosition.x, Input.mousePosition.y,pivot.transform.position.z);
        
        
        Vector3 touchToWorldPosition = Camera.main.GetComponent<panCamera>().GetWorldPositionOnPlane(touchPos,0);
        
        // Later drag offsets are computed against this stored screen position.
        newPivot.transform.position = touchPos;

        // Normalized to 0..1, so a press at pixel 480 on a 960-wide screen gives 0.5. Writing it
        // also clears the 20 marker, which lets drag and release proceed.
        touchpoint1.GetComponent<positionHandler>().x = Input.mousePosition.x / Camera.main.pixelWidth;
        touchpoint1.GetComponent<positionHandler>().y = Input.mousePosition.y / Camera.main.pixelHeight;
    }

	void OnMouseDrag()
    {
        if (bullet == null)
        {
            return;
        }
        if (Mathf.Abs(touchpoint1.GetComponent<positionHandler>().x - 20) < 5) return;
        Vector3 touchPos;
        touchPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, newPivot.transform.position.z);

        touchpoint2.GetComponent<positionHandler>().x = Input.mousePosition.x / Camera.main.pixelWidth;
        touchpoint2.GetComponent<positionHandler>().y = Input.mousePosition.y / Camera.main.pixelHeight;


        Vector3 touchToWorldPosition = Camera.main.ScreenToWorldPoint(touchPos);

        // The pixel offset from the press is divided by 10, and its x sign is flipped when the
        // thrower is right of the world origin. For example, a drag of (-200, -100) px gives (-20,
        // -10), length 22.4, which ClampMagnitude shortens to about (-13.4, -6.7). The z is taken
        // from Shootingpivot's world z.
        if (transform.position.x < 0) 
		{
            float x = (-newPivot.transform.position.x + touchPos.x);
            x = x / 10;
            float y = (-newPivot.transform.position.y + touchPos.y);
            y = y / 10;

            Vector3 touchToWorldPosition2 = new Vector3(x, y);
		
			bullet.transform.localPosition = new Vector3(Vector2.ClampMagnitude(new Vector2(touchToWorldPosition2.x, touchToWorldPosition2.y), 15).x,Vector2.ClampMagnitude(new Vector2(touchToWorldPosition2.x, touchToWorldPosition2.y), 15).y, Shootingpivot.transform.position.z);
		}
		else
        {
            float x = (newPivot.transform.position.x - touchPos.x);
            x = x / 10;
            float y = (-newPivot.transform.position.y + touchPos.y);
            y = y / 10;
            Vector3 touchToWorldPosition2 = new Vector3(x, y);
		
			bullet.transform.localPosition = new Vector3(Vector2.ClampMagnitude(new Vector2(touchToWorldPosition2.x, touchToWorldPosition2.y), 15).x,Vector2.ClampMagnitude(new Vector2(touchToWorldPosition2.x, touchToWorldPosition2.y), 15).y, Shootingpivot.transform.position.z);
		}
		// Pivot minus projectile points opposite to the pull and serves as the launch direction
		// for the preview and the release.
		float distY = pivot.transform.position.y - bullet.transform.position.y;
		float distX = pivot.transform.position.x - bullet.transform.position.x;
        if (transform.position.x < 0)
        {
            // The camera x moves with the pull: distX 10 gives -150 - (30 - 20) = -160 on the left
            // side, and 510 - 10 = 500 on the right.
            cameraTarger.x = -150 - (30 - distX * 2);
            cameraTarger.y = 110;
            cameraTarger.z = -400;
        }
        else
        {
            cameraTarger.x = 510 - (30 - distX * 2);
            cameraTarger.y = 110;
            cameraTarger.z = -400;
        }

        // The camera only follows once the pull exceeds 4 units along x.
        if (distX > 4) isDrag = true;
        DrawTraject(pivot.transform.position, new Vector2(distX, distY));
        DrawKesh(); 

    }

    void OnMouseUp()
    {
        if (bullet == null)
        {
            return;
        }
        if (Mathf.Abs(touchpoint1.GetComponent<positionHandler>().x - 20) < 5) return;

        // Restoring the 20 markers means the next drag or release requires a fresh press.
        touchpoint1.GetComponent<positionHandler>().x = 20;
        touchpoint1.GetComponent<positionHandler>().y = 20;
        touchpoint2.GetComponent<positionHandler>().x = 20;
        touchpoint2.GetComponent<positionHandler>().y = 20;
        isDragged = false;
        GetComponent<LineRenderer>().enabled = false;

        Camera.main.gameObject.GetComponent<panCamera>().enabled = true;
        springBack = true;

        // The force is the pull vector rounded to two decimals, so 3.14159 becomes 3.14.
        xForce = pivot.transform.position.x - bullet.transform.position.x;
        yForce = pivot.transform.position.y - bullet.transform.position.y;
        xForce = Mathf.Round(xForce * 100) / 100;
        yForce = Mathf.Round(yForce * 100) / 100;


        // This uses the distance from pivot to this thrower's transform, not to the projectile.
        speed_pxpms = Vector2.Distance(pivot.transform.position, transform.position) * 7;

        isDrag = false;
        // Update reads this once and sends the camera to the fixed shooting view.
        isShoot = true;
        unDrawKesh();
        if (weaponName == "FIRE_ARROW" || weaponName == "FIRE_BOMB" || weaponName == "FIRE_SPARK" || weaponName == "FLAME_THROWER" || weaponName == "FIRE_SPRAY" || weaponName == "SUPER_FIRE_BOMB")
            Camera.main.GetComponent<soundHandler>().runEffect("fireWoosh");
    }

    /// <summary>
    /// Euler-integrates 8 preview points with time step 0.1. Each vertex is placed before stepping,
    /// so the first one is startPos. For example, a pull of (10, 5) becomes velocity (36, 18). With
    /// gravity (0, -9.81) the velocity becomes (36, 17.019) and the next point moves by (3.6,
    /// 1.7019). Gravity comes from the 3D Physics setting, and the preview is visual only.
    /// </summary>
    void DrawTraject(Vector2 startPos, Vector2 startVelocity)
    {
        int segmentCount = 8;
        LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer>();
        lineRenderer.sortingOrder = 12;
        lineRenderer.enabled = true;
        lineRenderer.SetVertexCount(segmentCount);
        Vector2 segVelocity = startVelocity * 3.6f;
        Vector2 segPosition = startPos;
        Vector2 gravity = new Vector2(Physics.gravity.x, Physics.gravity.y);
        for (int i = 0; i < segmentCount; i++)
        {
            lineRenderer.SetPosition(i, new Vector3(segPosition.x, segPosition.y, 0));
            segVelocity = segVelocity + gravity * 0.1f;

            segPosition = segPosition + (segVelocity * 0.1f);
        }
    }

    /// <summary>
    /// Two band lines run from the projectile to points 3 units left and right of Shootingpivot.
    /// Objects named Kesh1 and Kesh2 must exist, because they are looked up on every call.
    /// </summary>
    void DrawKesh()
    {
        LineRenderer line1 = GameObject.Find("Kesh1").GetComponent<LineRenderer>();
        LineRenderer line2 = GameObject.Find("Kesh2").GetComponent<LineRenderer>();
        line1.SetPosition(0, bullet.transform.position);
        line1.SetPosition(1, new Vector2(Shootingpivot.transform.position.x - 3, Shootingpivot.transform.position.y));
        line2.SetPosition(0, bullet.transform.position);
        line2.SetPosition(1, new Vector2(Shootingpivot.transform.position.x + 3, Shootingpivot.transform.position.y));

    }

    /// <summary>
    /// Both lines are collapsed to zero length at the projectile instead of being disabled.
    /// </summary>
    void unDrawKesh()
    {
        LineRenderer line1 = GameObject.Find("Kesh1").GetComponent<LineRenderer>();
        LineRenderer line2 = GameObject.Find("Kesh2").GetComponent<LineRenderer>();
        line1.SetPosition(0, bullet.transform.position);
        line1.SetPosition(1, bullet.transform.position);
        line2.SetPosition(0, bullet.transform.position);
        line2.SetPosition(1, bullet.transform.position);
    }

	void Update()
    {
        if (springBack) MoveTowardTarget(Shootingpivot.position);


        if (isDrag)
        {
            // The drag camera request is sent only while the camera z is above -400.
            if (Camera.main.transform.position.z > -400)
                GameManager.Instance.SetCameraOnDraging(cameraTarger.x, cameraTarger.y, cameraTarger.z, true, 0.01f);
            
            isDrag = false;
        }
        if (isShoot)
        {
            isShoot = false;
            GameManager.Instance.SetCameraOnDraging(shootingCameraTraget.x, shootingCameraTraget.y, shootingCameraTraget.z, false, 0.01f);
        }

    }

	/// <summary>
	/// Moves the projectile at 150 units per second, which is 2.5 units per frame at 60 fps, toward
	/// Target. Within 0.4 it snaps there and launches.
	/// </summary>
	void MoveTowardTarget(Vector2 Target)
    {

		Vector2 pos2 = new Vector2 (transform.position.x, transform.position.y); 

        Vector2 direction = Target - pos2;

        try
        {
            if (Vector2.Distance(bullet.transform.position, Target) > 0.4)
                bullet.transform.position = Vector2.MoveTowards(bullet.transform.position, Target, 150 * Time.deltaTime);
            else
            {
                bullet.transform.position = Target;
                // Launch values are force × 280 × mass, rounded to two places. For example, xForce
                // 3.14 with mass 0.5 gives 439.6.
                float xSpeed = xForce * 280 * bullet.GetComponent<Rigidbody2D>().mass;
                float ySpeed = yForce * 280 * bullet.GetComponent<Rigidbody2D>().mass;
                xSpeed = (float)Math.Round(xSpeed, 2);
                ySpeed = (float)Math.Round(ySpeed, 2);
                // At or before CARD_DONE the tutorial branch detaches the projectile, schedules
                // thrower removal, then returns, skipping inventory and reload.
                if (TutorialManager.Instance.state > TutorialManager.TutorialState.CARD_DONE)
                {
                    bullet.GetComponent<AutoShoot>().xForce = xSpeed;
                    bullet.GetComponent<AutoShoot>().yForce = ySpeed;
                    bullet.GetComponent<AutoShoot>().shooting = true;
                }
                else
                {
                    bullet.GetComponent<AutoShoot>().xForce = xSpeed;
                    bullet.GetComponent<AutoShoot>().yForce = ySpeed;
                    bullet.GetComponent<AutoShoot>().shooting = true;
                    bullet.transform.parent = null;

                    StartCoroutine(nextThrower());
                    StartCoroutine(cameraMove());
                    exploder be = bullet.GetComponent<exploder>();
                    if (be != null) be.activate = true;
                    springBack = false;
                    return;
                }
                springBack = false;
                exploder be2 = bullet.GetComponent<exploder>();
                if (be2 != null) be2.activate = true;

                // Air strike projectiles are stamped with their activation time and given a spin.
                airStrinkeManager air = bullet.GetComponent<airStrinkeManager>();
                if (air != null)
                {
                    air.activate = true;
                    air.timestamp = Time.time;
                        bullet.GetComponent<Rigidbody2D>().AddTorque(-700.32f);
                    }


                    if (!gm.testMode)
                {
                    WeaponManager.Instance.reduceWeaponCountInInventory((WeaponManager.WeaponType)weaponIndex, 1);
                }

                // Destroy is deferred to the end of the frame, so the rest of this method still
                // runs. The spear check below keeps the reload from starting.
                if (weaponName.Equals("SPEAR"))
                {
                    GetComponent<spearThrowerHandler>().sp = bullet.GetComponent<spearHandler>();

                    Destroy(this);
                }

                // After detaching, the projectile flies on its own. Setting the field to null
                // makes the mouse handlers ignore input until a reload.
                bullet.transform.SetParent(null);
                bullet = null;
                // Stock is checked after the deduction, so a count of 1 drops to 0 and removes
                // this component instead of reloading.
                if (gm.testMode || WeaponManager.Instance.getWeaponCountInInventory((WeaponManager.WeaponType)weaponIndex) > 0)
                {
                    if (!weaponName.Equals("SPEAR"))
                    {
                        StartCoroutine(makeAnotherBullet());
                        StartCoroutine(cameraMove());
                    }
                        
                }
                else
                {
                    Destroy(this);

                }

                if (!gm.testMode)
                {
                    WeaponManager.Instance.updateWeaponBattleUis();
                }
            }
        }
        catch (System.Exception)
        {
            return;
        }
    }

    /// <summary>
    /// Reloads after 2 s with the same setup as the non-tutorial path of Start.
    /// </summary>
    IEnumerator makeAnotherBullet()
    {
        yield return new WaitForSeconds(2);
        bullet = Instantiate(shootingObject, Shootingpivot.position, Shootingpivot.rotation) as GameObject;
        bullet.GetComponent<WeaponLevelManager>().UpdatePhysicalStatus((WeaponManager.WeaponType) weaponIndex, level);
        if (weaponIndex == 12)
        {
            bullet.GetComponents<CircleCollider2D>()[1].radius = bullet.GetComponent<exploder>().explosionRadius / bullet.transform.localScale.x;
        }
        bullet.transform.SetParent(transform);
        exploder bulletExplode = bullet.GetComponent<exploder>();
        if (bulletExplode != null) bulletExplode.activate = false;

    }
	/// <summary>
	/// Needs two ancestors above this object. StartCoroutine runs surf up to its first yield before
	/// the projectile is unparented.
	/// </summary>
	IEnumerator makeAnotherBulletTutorial()
	{
		yield return new WaitForSeconds(5);
		bullet = Instantiate(shootingObject, Shootingpivot.position, Shootingpivot.rotation) as GameObject;
		bullet.transform.SetParent(transform.parent.parent);
        StartCoroutine(surf(4f, transform.position, new Vector3(15, 40, 0)));
        bullet.transform.parent = null;
	}

	/// <summary>
	/// After 10 s the tutorial state advances and its handler runs.
	/// </summary>
	IEnumerator TutorialNextState(){
		yield return new WaitForSeconds(10);
		TutorialManager.Instance.state++;
		TutorialManager.Instance.tutorialStateHandler ();
	}


	/// <summary>
	/// Clears isShoot after 3 s, although Update normally clears it first.
	/// </summary>
	IEnumerator cameraMove()
	{
		yield return new WaitForSeconds (3);
        isShoot= false;
	}

    /// <summary>
    /// Destroying the parent also removes this object if it is a child, so the tutorial handler is
    /// called last.
    /// </summary>
    IEnumerator nextThrower()
    {
        yield return new WaitForSeconds(3);
        GameObject thrower = transform.parent.gameObject;
        Destroy(thrower.gameObject);
        TutorialManager.Instance.tutorialStateHandler();
    }
	IEnumerator nowItIsDragged()
	{
		yield return new WaitForSeconds (1);
		isDragged = false;
	}

    /// <summary>
    /// Only for weaponIndex 16 with a loaded projectile, it replaces the projectile at
    /// Shootingpivot's current position. DestroyImmediate removes the old one before the new one
    /// spawns.
    /// </summary>
    public void makeBulletAfterChangePos()
    {

        if (weaponIndex == 16 && bullet != null)
        {
            DestroyImmediate(bullet);
            bullet = Instantiate(shootingObject, Shootingpivot.position, Shootingpivot.rotation) as GameObject;
            bullet.GetComponent<WeaponLevelManager>().UpdatePhysicalStatus((WeaponManager.WeaponType)weaponIndex, level);
            if (weaponIndex == 12)
            {
                bullet.GetComponents<CircleCollider2D>()[1].radius = bullet.GetComponent<exploder>().explosionRadius / bullet.transform.localScale.x;
            }
            bullet.transform.SetParent(transform);
            exploder bulletExplode = bullet.GetComponent<exploder>();
            if (bulletExplode != null) bulletExplode.activate = false;
        }
    }
    /// <summary>
    /// The position blends from src toward a point that itself slides from the control point vct to
    /// dest, eased by SmoothStep. For example, src (0,0) and dest (-5,15) give distX -2.5 and vct
    /// (-2.5, 11.25). At t = 1 both lerps yield dest, and Lerp clamps beyond that, so the loop
    /// ends. The projectile starts at src, which callers pass as the thrower position.
    /// </summary>
    IEnumerator surf(float duration, Vector3 src, Vector3 dest)
    {
        if (bullet != null)
        {
            bullet.GetComponent<Rigidbody2D>().isKinematic = false;
            bullet.GetComponent<Rigidbody2D>().gravityScale = 1f;
            float time = 0;
            float distX = (src.x + dest.x) / 2;
            Vector2 vct = (new Vector2(distX + 0.2f * src.x, (src.y + dest.y) / 2 - distX*1.5f));
            while (Vector3.Distance(bullet.transform.position, dest) > 0.1)
            {
                float t = time / duration;
                try
                {
                    bullet.transform.position = Vector2.Lerp(src, Vector2.Lerp(vct, dest, t), Mathf.SmoothStep(0f, 1f, t));
                }
                catch (Exception)
                {
                }

                time += Time.deltaTime;


                yield return null;
            }


            // After GO_TO_BATTLE the landed projectile is removed after 0.2 s, otherwise after 1
            // s.
            if (TutorialManager.Instance.state > TutorialManager.TutorialState.GO_TO_BATTLE)
            {
                yield return new WaitForSeconds(0.2f);
                Destroy(bullet);
            }
            else
            {
                yield return new WaitForSeconds(1f);
                Destroy(bullet);
            }


        }

    }
}
