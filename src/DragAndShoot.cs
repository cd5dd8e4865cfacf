/*
 * Turns a draggable launcher into a slingshot-style weapon: it holds one projectile as a child,
 * rotates while the pointer is dragged, previews the aim with a line, and fires on a quick
 * release. OnMouseDown records the press time and grab offset and pauses camera panning.
 * OnMouseDrag rotates the launcher, derives shootingAngle and draws the preview. OnMouseUp turns
 * that angle into a unit force on the projectile's AutoShoot and detaches it. The bullet field is
 * cleared on firing and refilled by a delayed coroutine only while inventory or test mode allows;
 * otherwise the component removes itself, and Update turns the isDrag and isShoot flags into
 * GameManager camera moves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DragAndShoot : MonoBehaviour
{
    public float speed_pxpms = 10.0f;
    public Vector2 basePos;
    public bool springBack;

    /// <summary>
    /// Launcher's world position captured in Start; the drag direction and release offsets are
    /// measured from it.
    /// </summary>
    Vector2 pivot;
    Vector3 screenPoint;
    Vector3 offset;
    public GameObject shootingObject;

    float xForce;
    float yForce;
    public Transform Shootingpivot;
    public bool  chesh;
    public string weaponName;
    public int   weaponIndex;
    public int level;

    /// <summary>
    /// The loaded projectile. It is null between a shot and the reload coroutine, and while null
    /// OnMouseUp fires nothing and OnMouseDrag draws no preview.
    /// </summary>
    GameObject bullet;

    public GameManager gm;
    public float shootingAngle = 10.0f;
    bool isDrag = false;
    bool isShoot = false;
    Vector3 cameraTarger; 
    Vector3 shootingCameraTraget;
    float touchStartTime;
    void Start()
    {
        shootingCameraTraget = new Vector3(140.0f,110.0f,-400.0f);

        isDrag = false;
        isShoot = false;
        // Precondition: an object tagged GameManager with a GameManager component must exist when
        // this starts.
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        basePos = Vector2.zero;
        pivot = transform.position;
        
        // The projectile starts as a child so it turns with the launcher while aiming.
        bullet= (GameObject) Instantiate(shootingObject, Shootingpivot.position, Shootingpivot.rotation);
        bullet.transform.SetParent(transform);
        bullet.GetComponent<WeaponLevelManager>().UpdatePhysicalStatus((WeaponManager.WeaponType) weaponIndex,level);
        // Mirrors the projectile to match a flipped parent: a parent x scale of -2 gives sign -1,
        // so the projectile's x scale is negated, and z scale is reset to 1.
        float sign = Mathf.Sign(transform.parent.localScale.x);
        bullet.transform.localScale = new Vector3( bullet.transform.localScale.x * sign, bullet.transform.localScale.y,1); ;
    }

    void OnMouseDown()
    {
        touchStartTime = Time.time;
        // Panning is paused so the drag only aims the launcher; OnMouseUp and Update turn it back
        // on.
        Camera.main.gameObject.GetComponent<panCamera>().enabled = false;
        screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);

        // Offset between the object and the pointer at the object's screen depth, so dragging does
        // not snap the object to the cursor.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
    }

    void OnMouseDrag()
    {
        var curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);

        var curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        var e = pivot.x + curPosition.x;
        e /= 2.0f;
        var f = pivot.y + curPosition.y;
        f /= 2.0f;

        var sign = Mathf.Sign(transform.parent.localScale.x);

        // Vector from the pointer back to the pivot, the pull direction.
        Vector2 dir = new Vector2(pivot.x - curPosition.x, pivot.y - curPosition.y);

        // Rotation accumulates every drag frame: with z at 10, sign 1 and dir.y 50, z becomes 8,
        // and the angle below becomes 270 + 8 - 2 = 276 degrees.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, transform.rotation.eulerAngles.z - sign * dir.y / 25));
        shootingAngle = 270 + (transform.rotation.eulerAngles.z - (dir.y / 25));

        var shootingYForce = Mathf.Sin(Mathf.Deg2Rad * shootingAngle);
        var shootingXForce = Mathf.Cos(Mathf.Deg2Rad * shootingAngle); 

        // The aiming camera target depends on which side of x = 0 the launcher stands.
        if (transform.position.x < 0)
        {
            cameraTarger.x = -150.0f;
            cameraTarger.y = 110.0f;
            cameraTarger.z = -400.0f;
        }
        else
        {
            cameraTarger.x = 500.0f;
            cameraTarger.y = 110.0f;
            cameraTarger.z = -400.0f;
        }
        isDrag = true;

        // The preview uses the unit direction from the angle, not the pull distance.
        if (bullet != null)
            DrawTraject(bullet.transform.position, new Vector2(shootingXForce, shootingYForce));
    }

    void OnMouseUp()
    {
        isDrag = false;
        // Only a press shorter than 0.2 seconds fires; a longer press just restores panning.
        if (Time.time - touchStartTime > 0.2f)
        {
            Camera.main.gameObject.GetComponent<panCamera>().enabled = true;
            GameManager.Instance.enablePan = true;
            return;
        }
        GetComponent<LineRenderer>().enabled = false;
        Camera.main.gameObject.GetComponent<panCamera>().enabled = true;
        GameManager.Instance.enablePan = true;


        if (bullet == null)
            return;
        springBack = true;
        xForce = pivot.x - transform.position.x;
        yForce = pivot.y - transform.position.y;
        speed_pxpms = (Vector2.Distance(pivot, (Vector2)transform.position) * 7);
        Debug.Log(shootingAngle);
        isShoot = true;
        // Detached so the projectile flies independently of the launcher.
        bullet.transform.SetParent(null);

        var shootingYForce = Mathf.Sin(0.0174444444f * shootingAngle);
        var shootingXForce = Mathf.Cos(0.0174444444f * shootingAngle);

        // Forces are rounded to two decimals: at 300 degrees sin is about -0.866 and cos 0.5,
        // giving yForce -0.87 and xForce 0.5.
        shootingXForce = Mathf.Round(shootingXForce * 100.0f) / 100.0f;
        shootingYForce = Mathf.Round(shootingYForce * 100.0f) / 100.0f;



        bullet.GetComponent<AutoShoot>().yForce = shootingYForce;
        bullet.GetComponent<AutoShoot>().xForce = shootingXForce;
        bullet.GetComponent<AutoShoot>().shooting = true;

        Camera.main.GetComponent<soundHandler>().runEffect("fireWoosh");
        // Test mode fires without using up inventory.
        if(!gm.testMode){
            WeaponManager.Instance.reduceWeaponCountInInventory((WeaponManager.WeaponType)weaponIndex, 1);
        }

        exploder e = bullet.GetComponent<exploder>();
        if (e != null)
        {
            // Weapon index 1 arms its exploder at once and other exploding weapons after one
            // second; that coroutine also handles reloading.
            if(weaponIndex == 1)
                StartCoroutine(activatieAfterSecons(0, e));
            else
                StartCoroutine(activatieAfterSecons(1, e));

        }
        else
        {
            // Reloads only while stock remains or in test mode; otherwise Destroy(this) removes
            // just this component, so no further shots are handled.
            if (gm.testMode || WeaponManager.Instance.getWeaponCountInInventory
                (             (WeaponManager.WeaponType)weaponIndex) > 0 )
            {
                StartCoroutine(cameraMove());
                StartCoroutine(makeAnotherBullet());
            }
            else
            {
                Destroy(this);
            }
            WeaponManager.Instance.updateWeaponBattleUis();
        }
        // Cleared so no second shot or preview happens until makeAnotherBullet assigns a new
        // projectile.
        bullet = null;
        if (!gm.testMode)
        {
            WeaponManager.Instance.updateWeaponBattleUis();
        }
            
    }
    /// <summary>
    /// Reloads after half a second, spawning at Shootingpivot with the same level and mirroring
    /// setup as Start.
    /// </summary>
    IEnumerator makeAnotherBullet()
    {
        yield return new WaitForSeconds(0.5f); // 해당 시간만큼 기다린다
        bullet= (GameObject) Instantiate(shootingObject, Shootingpivot.position, Shootingpivot.rotation);

        bullet.GetComponent<WeaponLevelManager>().UpdatePhysicalStatus((WeaponManager.WeaponType)weaponIndex, level);

        bullet.transform.SetParent(transform);
        float sign = Mathf.Sign(transform.parent.localScale.x);
        bullet.transform.localScale = new Vector3(bullet.transform.localScale.x * sign, bullet.transform.localScale.y, 1); ;
    }
    /// <summary>
    /// Arms the fired exploder after the given delay, then reloads or removes this component by the
    /// same stock rule as the non-exploding path.
    /// </summary>
    IEnumerator activatieAfterSecons(int seconds, exploder exp)
    {
        yield return new WaitForSeconds(seconds); // 해당 시간만큼 기다린다
        exp.activate = true;
        if (gm.testMode || WeaponManager.Instance.getWeaponCountInInventory((WeaponManager.WeaponType)weaponIndex) > 0 )
        {
            StartCoroutine(makeAnotherBullet());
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
    void DrawTraject(Vector2 startPos,Vector2 startVelocity)
    {
        int nPoints = 8;
        LineRenderer path =gameObject.GetComponent<LineRenderer>();

        path.sortingOrder = 12;
        path.enabled = true;
        path.SetVertexCount(nPoints);

        Vector2 curPosition = startPos;
        Vector2 curVelocity = startVelocity * 100.0f;

        Vector2 windforce = new Vector2(0,0);
        for(int i = 0; i < nPoints; i++)
        {
            path.SetPosition(i, new Vector3(curPosition.x, curPosition.y, 0.0f));
            curVelocity = curVelocity + windforce * 0.1f;
            curPosition = curPosition + curVelocity * 0.1f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Any left-button release re-enables panning, including releases that did not start on
        // this object.
        if (Input.GetMouseButtonUp(0))
        {
            Camera.main.gameObject.GetComponent<panCamera>().enabled = true;
        }
        if (isDrag)
        {
            // The aiming camera move is requested once the camera's z is above -400, the target
            // depth. The flag is then cleared so the move is not sent every frame.
            if (Camera.main.transform.position.z > -400)
            {
                GameManager.Instance.SetCameraOnDraging(cameraTarger.x, cameraTarger.y, cameraTarger.z, true, 0.1f);
                isDrag = false;
            }
        }
        if (isShoot)
        {
            // Requested once per shot, using 0.01 where the aiming move uses 0.1.
            GameManager.Instance.SetCameraOnDraging(shootingCameraTraget.x, shootingCameraTraget.y, shootingCameraTraget.z, false, 0.01f);
            isShoot = false;
        }
    }

    void MoveTowardTarget(Vector2 Target)
    {
        Vector2 initPosition = new Vector2(transform.position.x, transform.position.y);

        Vector2 direction = Target - initPosition;

        if (Vector2.Distance(transform.position, Target) > 0.4)
        {
            transform.Translate(speed_pxpms * Time.deltaTime * direction.normalized);
        }
        else
        {
            transform.position = Target;
            GameObject bullet= (GameObject) Instantiate(shootingObject, transform.position, transform.rotation);
            bullet.GetComponent<WeaponLevelManager>().UpdatePhysicalStatus((WeaponManager.WeaponType)weaponIndex, level);

            bullet.GetComponent<AutoShoot>().xForce = xForce * 1000;
            bullet.GetComponent<AutoShoot>().yForce = yForce * 1000;
            bullet.GetComponent<AutoShoot>().shooting = true;
            float sign = Mathf.Sign(transform.parent.localScale.x);
            bullet.transform.localScale = new Vector3(bullet.transform.localScale.x * sign, bullet.transform.localScale.y, 1); ;
            springBack = false;
        }
    }
    /// <summary>
    /// Clears isShoot after three seconds, although Update usually clears it on the next frame.
    /// </summary>
    IEnumerator cameraMove()
    {
        yield return new WaitForSeconds(3); // 해당 시간만큼 기다린다
        isShoot = false;
    }
  
}
