/*
 * Lets the player drag a launcher to aim and tap-release to fire a projectile that this component
 * spawns and parents to itself. Start spawns the first projectile at Shootingpivot. OnMouseDown
 * and OnMouseDrag turn the launcher, derive shootingAngle and draw a predicted arc, and Update
 * sends a camera target while dragging. A quick release sets springBack, so Update calls
 * MoveTowardTarget each frame to pull the projectile to the pivot, hand its force to AutoShoot and
 * spawn the next one. The counter field groups releases so that every fifth one consumes an
 * inventory unit.
 */
using UnityEngine;
using System.Collections;

public class DragAndShootMulty : MonoBehaviour
{

	public Vector2 basePos;
	public bool springBack;
	/// <summary>
	/// Launcher position captured in Start; drag gaps and the release distance are measured against
	/// it.
	/// </summary>
	public Vector2 pivot;
	/// <summary>
	/// Only the z (depth) of this screen point is reused, so touch points convert back to world
	/// space on the launcher's plane.
	/// </summary>
	private Vector3 screenPoint;
	public GameObject shootingObject;
	public float speed_pxpms = 10;
	/// <summary>
	/// Unit launch direction (cos, sin of shootingAngle) rounded to two decimals on release;
	/// MoveTowardTarget scales it into the force given to AutoShoot.
	/// </summary>
	private float xForce;
	private float yForce;
	/// <summary>
	/// Projectile on the launcher, parented until release; drag and release check it for null,
	/// which it is between a batch's last launch and the delayed respawn.
	/// </summary>
	GameObject bullet;
	public Transform Shootingpivot;
	
	public string weaponName;
	public int weaponIndex;
	
	/// <summary>
	/// Counts releases down: values 5 to 2 take the quick-respawn path, and below 2 it resets to 5
	/// and one inventory unit is consumed. Traced from 5 (5→4→3→2→1→reset), five launches share one
	/// unit.
	/// </summary>
	private int counter = 5;
	
	/// <summary>
	/// Degrees, recomputed every drag frame; it can exceed 360, which only matters through sin and
	/// cos, so it wraps naturally.
	/// </summary>
	public float shootingAngle = 10;
	/// <summary>
	/// OnMouseUp fires only if release comes within 0.2 seconds of this.
	/// </summary>
	private float touchStartTime;
	
	/// <summary>
	/// Keeps the grab point under the finger instead of snapping the launcher's centre onto the
	/// touch.
	/// </summary>
	private Vector3 offset;
	
	public WeaponManager.WeaponType type;
	public int level;
	
	
	public GameManager gm;
	/// <summary>
	/// Set on each drag frame; Update clears it after sending a camera request, and release clears
	/// it too.
	/// </summary>
	bool isDrag = false;
	Vector3 cameraTarger;
	

	// Use this for initialization
	void Start ()
	{
						
		// Needs an object tagged GameManager in the scene; gm is read later for testMode.
		gm = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
						
		basePos = Vector2.zero;
		pivot = new Vector2 (transform.position.x, transform.position.y);
		
		// Instantiate the shooting object
		Vector3 shootingPivotPosition = new Vector3 (Shootingpivot.position.x, Shootingpivot.position.y, Shootingpivot.position.z);
		Quaternion quat;
		quat = new Quaternion ();
		quat.eulerAngles = new Vector3 (Shootingpivot.rotation.eulerAngles.x,
										Shootingpivot.rotation.eulerAngles.y,
										Shootingpivot.rotation.eulerAngles.z);
		bullet = (GameObject)Instantiate (shootingObject, shootingPivotPosition, quat);
		bullet.GetComponent<WeaponLevelManager>().UpdatePhysicalStatus(type, level);
		
		bullet.transform.SetParent(transform);
		
		bullet.GetComponent<Rigidbody2D>().mass = bullet.GetComponent<exploder>().mass;
		
		// Flip the scale in the right side
		float sign = Mathf.Sign (transform.parent.localScale.x);
		// Mirrors the projectile when the launcher's parent has negative x scale: a parent x scale
		// of -1 gives sign -1 and negates the projectile's x scale, while z scale is forced to 1.
		bullet.transform.localScale = new Vector3 (bullet.transform.localScale.x * sign,
												   bullet.transform.localScale.y,
												   1);
												   
												   
	}
	
	//Method for dragging weapon object
	
	void OnMouseDown () {
		
		// perserve the touch start time
		touchStartTime = Time.time;
		
		// disable camera pan
		Camera.main.gameObject.GetComponent<panCamera>().enabled = false;
		
		// Do the dragging ...
		Vector3 gameObjectPosition = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
		// Panning is already disabled above so the same touch cannot move the view while aiming;
		// OnMouseUp turns it back on.
		screenPoint = Camera.main.WorldToScreenPoint(gameObjectPosition);
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
	}

	/// <summary>
	/// Runs every frame while held: converts the touch to the launcher's would-be world position,
	/// turns the launcher from the vertical gap to the pivot, and redraws the arc from the
	/// projectile.
	/// </summary>
	void OnMouseDrag(){
    	
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);

        Vector3 currentPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
		
		// find the position of current touch on drag
		float xPos = pivot.x + currentPosition.x;
		float yPos = pivot.y + currentPosition.y;
		
		// take the average of actual position and pivot
		xPos = xPos / 2;
		yPos = yPos / 2;
		
		float sign = Mathf.Sign(transform.parent.localScale.x);
		
		Vector2 substract = new Vector2(pivot.x - currentPosition.x,
										pivot.y - currentPosition.y);
		
		// The turn builds on the current angle, so it keeps rotating each frame the finger stays
		// off the pivot's height; a touch 50 units below the pivot with sign 1 turns it by -2
		// degrees per frame. A mirrored parent reverses the turn.
		transform.rotation = Quaternion.Euler(new Vector3(0,0,transform.rotation.eulerAngles.z - (sign*substract.y/25)));

		// Calculate the shooting angle
		shootingAngle = 270 + (transform.rotation.eulerAngles.z - (substract.y/25));
		
		// Calculate the shooting velocity
		float yStartVelocity = Mathf.Sin (shootingAngle * Mathf.Deg2Rad);
		// Unit direction only; DrawTraject applies its own speed factor.
		float xStartVelocity = Mathf.Cos (shootingAngle * Mathf.Deg2Rad);
		
		Vector3 bulletPos;
		if(bullet != null){
			bulletPos = new Vector3(bullet.transform.position.x,
									bullet.transform.position.y,
									bullet.transform.position.z); 	// The bullet pivot point
		}else{
			
			// With no projectile, the camera target and isDrag are left unchanged.
			return;
		}
		
		// Launchers left of x = 0 send the camera to x -150, others to x 500, both at the same
		// height and depth.
		if (transform.position.x < 0) { // handle the camera movement on x diffTemp
						cameraTarger.x = -150f;
						cameraTarger.y = 110f;
						cameraTarger.z = -400f;
						

				} else {
						cameraTarger.x = 500f;
						cameraTarger.y = 110f;
						cameraTarger.z = -400f;
				}
		
		isDrag = true;
		
		DrawTraject (bulletPos, new Vector2 (xStartVelocity, yStartVelocity));
		
		
        
	}
	
	/// <summary>
	/// Always restores panning and stops the camera follow; firing requires a projectile and a
	/// short press.
	/// </summary>
	void OnMouseUp () {
		// reenable camera pan
		Camera.main.gameObject.GetComponent<panCamera>().enabled = true;
		
		isDrag = false;
		
		if(bullet != null){
			// check if the touch period is short
			if(Time.time - touchStartTime > 0.2f) {
					// A press longer than 0.2 s returns without firing, leaving the projectile
					// attached and the aim line visible.
					return;
			}
			
			GetComponent<LineRenderer>().enabled = false;
		
			springBack = true;
			// Two-decimal rounding below: an angle of 30 gives about 0.87 and 0.50.
			xForce = Mathf.Cos ((3.14f / 180f) * shootingAngle);
			yForce = Mathf.Sin ((3.14f / 180f) * shootingAngle);
			
			xForce = Mathf.Round (xForce * 100) / 100;
			yForce = Mathf.Round (yForce * 100) / 100;
	
			speed_pxpms = Vector2.Distance (pivot, transform.position) * 7 ;
			
			// Detached so it no longer turns with the launcher while MoveTowardTarget pulls it to
			// the pivot.
			bullet.transform.SetParent(null);
			
			// Recalculate the angle based on the drag pos and spawn pivot
			float dX = Mathf.Cos ((3.14f / 180f) * shootingAngle);
			float dY = Mathf.Sin ((3.14f / 180f) * shootingAngle);
			
			dX = Mathf.Round (dX * 100.00f) / 100;
			dY = Mathf.Round (dY * 100.00f) / 100;
			// AutoShoot gets the unit direction now; MoveTowardTarget overwrites it with the
			// mass-scaled force once the projectile reaches the pivot.
			bullet.GetComponent<AutoShoot> ().yForce = (dY);
			bullet.GetComponent<AutoShoot> ().xForce = (dX);
	
			
			
			bullet.GetComponent<AutoShoot>().shooting = true;
			
			if(weaponName == "FIRE_ARROW" || weaponName == "FIRE_BOMB" || weaponName == "FIRE_SPARK" || weaponName == "FLAME_THROWER" || weaponName == "FIRE_SPRAY" || weaponName == "SUPER_FIRE_BOMB" ){
				Camera.main.GetComponent<soundHandler>().runEffect("fireWoosh");
			}
			
		}
	}
	
	// Draw the predicted trajectory
	void DrawTraject(Vector2 startPos, Vector2 startVelocity)
	{
		
		// Some defines
		int numPos = 8;
		
		// Setup the line renderer
		LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer>();
		lineRenderer.sortingOrder = 12;
		lineRenderer.enabled = true;
		// Eight points at 0.1 s steps preview 0.7 s of flight.
		lineRenderer.SetVertexCount (numPos);
		
		// Initialize the vars
		Vector2 currPos = startPos;
		// For a level aim (1, 0) each step moves 0.36 units right, so the last point sits 2.52
		// units right of the start.
		Vector2 currVel = startVelocity * 3.6f ;
		// Uses the 3D physics gravity's x and y; velocity is updated before position, so the
		// second point already includes one step of fall.
		Vector2 gravity = new Vector2(Physics.gravity.x,Physics.gravity.y);
		
		// Loop for as many points as we want, incrementing the level of time for each one
		for(int posCount=0; posCount<numPos; posCount++)
		{ 
			// Set the line renderer position
			lineRenderer.SetPosition(posCount,new Vector3(currPos.x,currPos.y,0));
			
			// Increment the velocity because of gravity
			currVel += gravity * 0.1f;
		
			// Move the point based on the velocity
			currPos += currVel * 0.1f; 
			
		} 
	   
	}
	
	
	/// <summary>
	/// Stretches the two renderers found by name into a V from the projectile to points 3 units
	/// either side of the pivot; needs a projectile and both named objects.
	/// </summary>
	void DrawKesh(){
		LineRenderer lr1 = GameObject.Find("Kesh1").GetComponent<LineRenderer>();   
		LineRenderer lr2 = GameObject.Find("Kesh2").GetComponent<LineRenderer>();  
		
		Vector3 arrowPos = new Vector3(bullet.transform.position.x,
										bullet.transform.position.y,
										bullet.transform.position.z); 	// The bullet pivot point
		
		lr1.SetPosition(0, arrowPos);
		lr1.SetPosition(1, new Vector2(Shootingpivot.transform.position.x - 3, Shootingpivot.transform.position.y));
		
		lr2.SetPosition(0, arrowPos);
		lr2.SetPosition(1, new Vector2(Shootingpivot.transform.position.x + 3, Shootingpivot.transform.position.y));
		
		
	}
	
	/// <summary>
	/// Collapses both lines onto the projectile's position so they show nothing while keeping their
	/// point count.
	/// </summary>
	void unDrawKesh(){
		Vector3 arrowPos = new Vector3(bullet.transform.position.x,
										bullet.transform.position.y,
										bullet.transform.position.z); 	// The bullet pivot point
		
		LineRenderer lr1 = GameObject.Find("Kesh1").GetComponent<LineRenderer>();   
		LineRenderer lr2 = GameObject.Find("Kesh2").GetComponent<LineRenderer>();  
		
		lr1.SetPosition(0, arrowPos);
		lr1.SetPosition(1, arrowPos);
		
		lr2.SetPosition(0, arrowPos);
		lr2.SetPosition(1, arrowPos);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		// Runs every frame until MoveTowardTarget clears springBack on arrival.
		if (springBack) {
						Vector3 target = new Vector3 (Shootingpivot.position.x, Shootingpivot.position.y, Shootingpivot.position.z); 
						MoveTowardTarget (target); 
				}
				
		if(isDrag){
			
			// Requests are sent only while the camera is in front of z -400, the target depth;
			// clearing isDrag stops repeats until the next drag frame sets it again.
			if(Camera.main.transform.position.z > -400f){
				GameManager.Instance.SetCameraOnDraging(cameraTarger.x, cameraTarger.y, cameraTarger.z, true, 0.1f);
				isDrag = false;
			}
		}
		
	}
	
	// Just after release
	void MoveTowardTarget (Vector2 Target)
	{
		// make the target 2d
		Vector2 spos = new Vector2 (transform.position.x, transform.position.y);
		Vector2 dir = Target - spos;
		bullet.transform.SetParent(null);
		// Moves at most 150 units per second toward the pivot and snaps once within 0.4 units.
		// Assigning a Vector2 to position sets z to 0.
		if (Vector2.Distance(bullet.transform.position, Target) > 0.4) {
			Vector3 currentPosition = new Vector3(bullet.transform.position.x,
													bullet.transform.position.y,
													bullet.transform.position.z); 
		    // Move the bullet to the pivot position first
			bullet.transform.position = Vector2.MoveTowards(currentPosition, Target, 150 * Time.deltaTime);
			
		} else {
			// set the bullet the exactly pivot position
			Vector2 targetPosition = new Vector2 (Target.x, Target.y);
			
			bullet.transform.position = targetPosition;
			
			// Set the exact shooting force
			
			float xForceLocal = xForce * 10000 * bullet.GetComponent<Rigidbody2D>().mass;
			float yForceLocal = yForce * 10000 * bullet.GetComponent<Rigidbody2D>().mass;
			xForceLocal = (float)System.Math.Round(xForceLocal, 2);
			yForceLocal = (float)System.Math.Round(yForceLocal, 2);
			bullet.GetComponent<AutoShoot>().xForce = xForceLocal;
			bullet.GetComponent<AutoShoot>().yForce = yForceLocal;
			bullet.GetComponent<AutoShoot>().shooting = true;
			
			// Fifth release of a batch: resets the counter, arms the projectile, consumes one unit
			// outside test mode and uses the one-second respawn.
			if(counter<2){
				counter = 5;
				springBack = false;
				
					exploder bulletExplode = bullet.GetComponent<exploder>();
					if (bulletExplode != null) {
						bulletExplode.activate = true;
					}
				
					airStrinkeManager airExplode = bullet.GetComponent<airStrinkeManager>();
					if(airExplode != null){
						airExplode.activate = true;
						airExplode.timestamp = Time.time;	
						bullet.GetComponent<Rigidbody2D>().AddTorque(-700.32f);
					}
					
					if(!gm.testMode){
				
						// Reduce the local storage
						WeaponManager.Instance.reduceWeaponCountInInventory((WeaponManager.WeaponType)weaponIndex, 1);
						
					}
					
					if(weaponName.Equals("SPEAR")){
						// Destroy takes effect at the end of the frame, so the rest of this method
						// still runs; spears are handed over and never respawned here.
						this.GetComponent<spearThrowerHandler>().sp = bullet.GetComponent<spearHandler>();
						
						//throw one spear and then detach this script from online spear thrower
						Destroy(this);

					}
					
					bullet.transform.SetParent(null);
					// Cleared so drag and release do nothing until makeAnotherBullet assigns the
					// next projectile.
					bullet = null;
					
					if(!gm.testMode){
						if(WeaponManager.Instance.getWeaponCountInInventory((WeaponManager.WeaponType)weaponIndex) > 0){
							// Only spawn a new object here
							if(!weaponName.Equals("SPEAR")){
								StartCoroutine(makeAnotherBullet());
							}
						
						}else{
							// With no stock left, the launcher stops working by removing this
							// component.
							Destroy(this);
						}
					}else{
						// In test mode, we spawn always in shooting point in second medit
						if(!weaponName.Equals("SPEAR")){
								StartCoroutine(makeAnotherBullet());
						}
					}
					
					if(!gm.testMode){
						WeaponManager.Instance.updateWeaponBattleUis();
					}
		
			}else{
					// Quick path: arms and detaches the projectile without touching inventory.
					springBack = false;
					
					exploder bulletExplode = bullet.GetComponent<exploder>();
					if (bulletExplode != null) {
						bulletExplode.activate = true;
					}
					
					airStrinkeManager airExplode = bullet.GetComponent<airStrinkeManager>();
					if(airExplode != null){
						airExplode.activate = true;
						airExplode.timestamp = Time.time;
						bullet.GetComponent<Rigidbody2D>().AddTorque(-700.32f);
					}
					
					bullet.transform.SetParent(null);
					
					
					// bullet is not cleared here; it still points at the launched projectile until
					// the coroutine replaces it.
					StartCoroutine(makeAnotherBulletFaster());
					
					counter--;
		
			}
						
			
		}
	}

		
	/// <summary>
	/// Spawns the next projectile at the pivot after one second and keeps its exploder inactive
	/// until MoveTowardTarget arms it.
	/// </summary>
	IEnumerator makeAnotherBullet(){
			yield return new WaitForSeconds(1);
			Vector3 dragPivotPos = new Vector3 (Shootingpivot.position.x, Shootingpivot.position.y, Shootingpivot.position.z);
			Quaternion quat;
			quat = new Quaternion ();
			quat.eulerAngles = new Vector3 (Shootingpivot.rotation.eulerAngles.x,
											Shootingpivot.rotation.eulerAngles.y,
											Shootingpivot.rotation.eulerAngles.z);

			
			bullet = (GameObject)Instantiate (shootingObject, dragPivotPos, quat);
			bullet.GetComponent<WeaponLevelManager>().UpdatePhysicalStatus(type, level);
			
			bullet.transform.SetParent(transform);
			
			bullet.GetComponent<Rigidbody2D>().mass = bullet.GetComponent<exploder>().mass;
			
			exploder bulletExplode = bullet.GetComponent<exploder>();
			if (bulletExplode != null) {
				bulletExplode.activate = false;
			}
	}
	
	/// <summary>
	/// The old projectile is detached immediately, since code before the first yield runs when
	/// StartCoroutine is called; the new one appears 0.1 s later.
	/// </summary>
	IEnumerator makeAnotherBulletFaster(){
			
			bullet.transform.SetParent(null);
			yield return new WaitForSeconds(0.1f);
			
			Vector3 dragPivotPos = new Vector3 (Shootingpivot.position.x, Shootingpivot.position.y, Shootingpivot.position.z);
			Quaternion quat;
			quat = new Quaternion ();
			quat.eulerAngles = new Vector3 (Shootingpivot.rotation.eulerAngles.x,
											Shootingpivot.rotation.eulerAngles.y,
											Shootingpivot.rotation.eulerAngles.z);

			
			bullet = (GameObject)Instantiate (shootingObject, dragPivotPos, quat);
			bullet.GetComponent<WeaponLevelManager>().UpdatePhysicalStatus(type, level);
			
			bullet.transform.SetParent(transform);
			
			bullet.GetComponent<Rigidbody2D>().mass = bullet.GetComponent<exploder>().mass;
			
			exploder bulletExplode = bullet.GetComponent<exploder>();
			if (bulletExplode != null) {
				bulletExplode.activate = false;
			}
	
	}
	
}
