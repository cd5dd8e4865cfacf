/*
 * A slingshot-style launcher. Pressing on the weapon stores the screen point as a pivot. Dragging
 * rotates the weapon, pulls the "lool" child back, and draws a predicted arc. Release turns the
 * angle and pull into x/y forces and spawns a bullet, if in test mode or the inventory holds this
 * weapon; otherwise it removes this component. Update then slides the bullet to Shootingpivot, and
 * on arrival MoveTowardTarget gives it the forces, arms its explosive parts, and spends one from
 * inventory. A touch-point x of 20 marks "no active drag", and drag and release ignore input while
 * it is set.
 */
using UnityEngine;
using System.Collections;
public class dragAndShootFanar : MonoBehaviour {
	public Vector2 basePos;
	public bool springBack;
	Vector3 screenPoint;
	public GameObject shootingObject;
	float xForce;
	float yForce;
	GameObject bullet;
	public Transform Shootingpivot;
	public Transform Instantiatepivot;
	public Transform aimingPivot;
	public string weaponName;
	public int weaponIndex;
	public GameObject lool; 
	public int level;
	public float shootingAngle;
	public GameManager gm; 
	bool isDrag;
	bool isShoot;
	/// <summary>
	/// Camera destination during a drag, chosen by which side of x = 0 the launcher stands on.
	/// </summary>
	Vector3 cameraTarger;
	Vector3 shootingCameraTraget;
	GameObject newPivot;
	GameObject touchpoint1;
	GameObject touchpoint2;
	/// <summary>
	/// Pull offset, kept between -10 and 0. Its negation becomes the shot power.
	/// </summary>
	float loolX;

	float power;
	void Start()
	{
		touchpoint1 = GameObject.Find ("TouchPoint");
		touchpoint2 = GameObject.Find ("TouchPoint (1)");
		// An empty object used only to hold the drag origin.
		newPivot = new GameObject ();
		gm= GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		basePos = Vector2.zero;
		shootingCameraTraget = new Vector3 (140, 110, -400);
		isDrag = false;
		isShoot = false;
	}
	void OnMouseDown()
	{
		Camera.main.gameObject.GetComponent<panCamera>().enabled=false;
		screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
		// Uses screen-space x/y, so all later drag distances are in pixels.
		Vector3 newZ = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Shootingpivot.transform.position.z);
		Vector3 grabPoint=Camera.main.GetComponent<panCamera> ().GetWorldPositionOnPlane (newZ, 0);

		newPivot.transform.position = newZ;
		// Touch points are stored normalized to the camera's pixel size, so their values stay
		// within 0..1 while on screen.
		touchpoint1.GetComponent<positionHandler> ().x = Input.mousePosition.x / Camera.main.pixelWidth;
		touchpoint1.GetComponent<positionHandler> ().y = Input.mousePosition.y / Camera.main.pixelHeight;
	}
	void OnMouseDrag()
	{
		// x within 5 of 20 means the release already reset the touch points, so the drag is
		// ignored until the next press.
		if (Mathf.Abs (touchpoint1.GetComponent<positionHandler> ().x - 20) < 5)
			return;
		Vector3 newZ = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, newPivot.transform.position.z);
		touchpoint2.GetComponent<positionHandler> ().x = Input.mousePosition.x/ Camera.main.pixelWidth;
		touchpoint2.GetComponent<positionHandler> ().y = Input.mousePosition.y/ Camera.main.pixelHeight;
		loolX = Vector2.Distance (newPivot.transform.position, newZ);
		// Pull grows exponentially with distance. A 0 px drag gives -1, a 15 px drag gives about
		// -4.48, and about 23 px or more clamps to -10.
		loolX = -Mathf.Exp (loolX / 10);
		loolX = Mathf.Clamp (loolX, -10f, 0);
		lool.transform.localPosition = new Vector3 (loolX, lool.transform.localPosition.y, newPivot.transform.position.z); 
		
		Vector3 difference = (newPivot.transform.position-newZ);
		// Flips the aim when the parent is mirrored (negative x scale).
		float mod=Mathf.Sign(transform.parent.localScale.x);
		// Vector2.Angle is unsigned (0..180), so shootingAngle lies between -90 and 90. With mod =
		// 1, pulling straight down gives a difference pointing up, so the angle is 90 - 0 = 90.
		transform.rotation = Quaternion.Euler (new Vector3 (0, 0, 90f-Vector2.Angle(difference,mod*Vector2.up)));
		shootingAngle = 90f-Vector2.Angle (difference,mod*Vector2.up);
		// Preview velocity comes from a tenth of the drag components. Its signs depend on the
		// launcher's side and on whether the current touch is above the press point.
		float y = Mathf.Abs (newZ.y - newPivot.transform.position.y)/10;
		float x = Mathf.Abs (newZ.x - newPivot.transform.position.x)/10;
		if (transform.position.x < 0) {
			cameraTarger.x = -150;
			cameraTarger.y = 110;
			cameraTarger.z = -400;
		} else {
			cameraTarger.x = 500;
			cameraTarger.y = 110;
			cameraTarger.z = -400;
		}
		isDrag = true;
		if (transform.position.x < 0) {
			if (touchpoint2.GetComponent<positionHandler>().y > touchpoint1.GetComponent<positionHandler>().y) {
				DrawTraject(aimingPivot.position,new Vector2(x,-y)); 
			} else {
				DrawTraject(aimingPivot.position,new Vector2(x,y)); 
			}
		} else {
			if (touchpoint2.GetComponent<positionHandler>().y > touchpoint1.GetComponent<positionHandler>().y) {
				DrawTraject(aimingPivot.position,new Vector2(-x,-y)); 
			} else {
				DrawTraject(aimingPivot.position,new Vector2(-x,y)); 
			}

		}
	}
	void OnMouseUp()
	{
		if (Mathf.Abs (touchpoint1.GetComponent<positionHandler> ().x - 20) < 5)
			return;
		touchpoint1.GetComponent<positionHandler> ().x = 20;
		touchpoint1.GetComponent<positionHandler> ().y = 20;

		touchpoint2.GetComponent<positionHandler> ().x = 20;
		touchpoint2.GetComponent<positionHandler> ().y = 20;
		isDrag = false;
		GetComponent<LineRenderer>().enabled = false;
		Camera.main.gameObject.GetComponent<panCamera>().enabled=true;
		springBack = true;
		power = -loolX;
		// The angle and both forces are rounded to two decimals. For example, power 10 at angle 0
		// gives xForce = 1*10*1.5 = 15 and yForce = 0.
		shootingAngle = Mathf.Round (shootingAngle * 100.0f) / 100.0f;
		xForce = Mathf.Cos (0.017444445f * shootingAngle) * (power) * 1.5f;
		yForce = Mathf.Sin (0.017444445f * shootingAngle) * (power) * 1.5f;
		xForce = Mathf.Round (xForce * 100.0f) / 100.0f;
		yForce = Mathf.Round (yForce * 100.0f) / 100.0f;
		loolX = 0;
		lool.transform.localPosition = new Vector3 (loolX, lool.transform.localPosition.y, newPivot.transform.position.z); 
		bullet=null;
		if (gm.testMode||WeaponManager.Instance.getWeaponCountInInventory((WeaponManager.WeaponType)weaponIndex)>0) {
			// The spawned bullet's exploder is disabled until it is actually launched.
			bullet= Instantiate(shootingObject,Instantiatepivot.position,Shootingpivot.rotation);
			bullet.GetComponent<WeaponLevelManager>().UpdatePhysicalStatus((WeaponManager.WeaponType)weaponIndex,level);
			exploder bulletExplode=bullet.GetComponent<exploder>();
			if(bulletExplode!=null){
				bulletExplode.activate=false;
			}
			isShoot = true;
			StartCoroutine (cameraMove ());
		}else{
			// Removes only this component, so the weapon can no longer be dragged.
			Destroy(this);
		}
		
	}
	/// <summary>
	/// Samples 8 points at 0.1 time steps, starting with velocity times 3.6 under the x/y of
	/// Physics.gravity. Each point is written before stepping, so the first point is startPos.
	/// </summary>
	void DrawTraject(Vector2 startPos , Vector2 startVelocity)
	{
		int SEGMENT_COUNT=8;
		LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer>();
		lineRenderer.sortingOrder=12;
		lineRenderer.enabled = true;
		lineRenderer.SetVertexCount(SEGMENT_COUNT);
		
		Vector2 StartPos = startPos;
		
		Vector2 curVelocity = startVelocity*3.6f;
		Vector2 gravity = new Vector2(Physics.gravity.x, Physics.gravity.y);
		for(int i = 0; i < SEGMENT_COUNT; i++) {
			lineRenderer.SetPosition(i, new Vector3(StartPos.x, StartPos.y, 0));
			curVelocity += (gravity*0.1f);
			StartPos += (curVelocity*0.1f);;
		}
	}
	void Update()
	{
		// springBack keeps MoveTowardTarget running every frame until the bullet reaches the
		// pivot.
		if (springBack == true) {
			MoveTowardTarget(Shootingpivot.position);
		}
		if (Input.GetMouseButtonUp(0)) {
			Camera.main.gameObject.GetComponent<panCamera>().enabled=true;
		}
		 
		if (isDrag) {
			// The drag camera move is requested only while the camera's z is above -400. isDrag is
			// then cleared, so each drag event asks at most once.
			if (Camera.main.transform.position.z > -400) {
				
				GameManager.Instance.SetCameraOnDraging (cameraTarger.x, cameraTarger.y, cameraTarger.z, true,0.1f);
				isDrag = false;
			}
		}
		if (isShoot) {
			
			// One camera request is made per shot toward the fixed shooting view.
			GameManager.Instance.SetCameraOnDraging (shootingCameraTraget.x, shootingCameraTraget.y, shootingCameraTraget.z, false, 0.01f);
			isShoot = false;
		}
	}
	/// <summary>
	/// Moves the bullet at 10*power units per second. Within 0.4 units it snaps to the target and
	/// launches. Forces are scaled by 400 times the body's mass and by the mirror sign; for
	/// example, xForce 15 with mass 2 gives 12000.
	/// </summary>
	void MoveTowardTarget(Vector2 Target)
	{
		

		if (Vector2.Distance (bullet.transform.position, Target) > 0.4) {
			bullet.transform.position = Vector2.MoveTowards (bullet.transform.position, Target, 10 * power * Time.deltaTime);
		} else {
			Debug.Log ("reached");
			bullet.transform.position = Target;
			float mod=Mathf.Sign(transform.parent.localScale.x);
			float tmpFoce =mod*xForce*400*bullet.GetComponent<Rigidbody2D>().mass;
			float tmpFocey =mod*yForce*400*bullet.GetComponent<Rigidbody2D>().mass;
			bullet.GetComponent<AutoShoot>().xForce = tmpFoce;
			bullet.GetComponent<AutoShoot>().yForce = tmpFocey;
			bullet.GetComponent<AutoShoot>().shooting = true;
			// Starts a 10-step countdown. The catch covers bullets without a dynamiteTimeHandler
			// child, where the lookup yields null.
			try{
				bullet.GetComponentInChildren<dynamiteTimeHandler>().t=10;
			}
			catch(System.Exception ex)
			{
			}
			if(!gm.testMode){
			}
			springBack = false;
			exploder bulletExplode=bullet.GetComponent<exploder>();
			if(bulletExplode!=null){
				bulletExplode.activate=true;
				if(bulletExplode.timeTriggerActivator>0)
					bulletExplode.startTime=Time.time;
			}
			airStrinkeManager bulletStrinke=bullet.GetComponent<airStrinkeManager>();
			if(bulletStrinke!=null){
				// An air-strike bullet is armed with the launch time and given a fixed negative
				// torque.
				bulletStrinke.activate=true;
				bulletStrinke.timestamp=Time.time;

				bullet.GetComponent<Rigidbody2D>().AddTorque(-700.32f);
			}
			if(!gm.testMode){
				// Inventory is reduced only at launch, not when the bullet is spawned.
				WeaponManager.Instance.reduceWeaponCountInInventory((WeaponManager.WeaponType)weaponIndex,1);
				WeaponManager.Instance.updateWeaponBattleUis();
			}
		}
	}

   
	IEnumerator makeAnotherBullet()
	{
		yield return new WaitForSeconds(2);
		bullet= Instantiate(shootingObject,Instantiatepivot.position,Shootingpivot.rotation);
		bullet.GetComponent<WeaponLevelManager>().UpdatePhysicalStatus((WeaponManager.WeaponType)weaponIndex,level);
		exploder bulletExplode=bullet.GetComponent<exploder>();
		if(bulletExplode!=null){
			bulletExplode.activate=false;
		}
	}
	IEnumerator cameraMove()
	{
		// Clears isShoot three seconds after the shot.
		yield return new WaitForSeconds(3);
		isShoot = false;
	}
}
