/*
 * A projectile that sticks to the first object it hits, follows it, and after an 8-second
 * countdown applies a fire buff to every building or madeWood object inside its trigger. The
 * trigger enter and exit callbacks keep rangeBuildings current. OnCollisionEnter2D records a
 * snapshot of the anchor the first time and starts the countdown once. LateUpdate then uses that
 * snapshot to carry the laser along as the anchor moves and turns. The laser destroys itself 3
 * seconds after the buff.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class LaserWeapon : MonoBehaviour {
	public GameObject luxUlt;
	public List<GameObject> rangeBuildings;
	public int fireForce;
	public int fireTime;

	public Transform stuckTo;
	public Vector3 offset;
	public Vector3 offsetRot;

	public Vector3 firstStucRot;
	public Vector3 firstStucPos;
	public Vector3 firstPos;
	private bool laserStarted;
	void ShootLaser(){
			if (laserStarted) {
				return;
			}
			laserStarted = true;
			StartCoroutine (FireTheListAfterAWhile());
		}
	IEnumerator FireTheListAfterAWhile(){
		WPCountDown countdown = transform.Find ("WPCountDown").GetComponent<WPCountDown> ();
		countdown.gameObject.SetActive (true);
		countdown.timer = 8f;
		countdown.StartTimer ();
		yield return new WaitForSeconds (8f);
		var em = luxUlt.GetComponent<ParticleSystem> ().emission;
		em.rate = new ParticleSystem.MinMaxCurve (10f);
		Camera.main.GetComponent<soundHandler> ().runEffect ("LuxUlt");
		// Drops entries destroyed during the 8-second wait so the loop below only touches live
		// objects.
		rangeBuildings = rangeBuildings.Where (t => t.gameObject != null).ToList ();
		for (int i = 0; i < rangeBuildings.Count; i++) {
			rangeBuildings [i].GetComponent<BuffHandler> ().fireForce = fireForce;
			rangeBuildings [i].GetComponent<BuffHandler> ().burnTime = fireTime;
			rangeBuildings [i].GetComponent<BuffHandler> ().fireBoombBuff (fireForce, fireTime);
		}
		yield return new WaitForSeconds (3f);

		Destroy (gameObject);
	}



	void OnTriggerEnter2D(Collider2D col){
		if (col.transform.CompareTag ("building") || col.transform.CompareTag ("madeWood")) {
			rangeBuildings.Add (col.gameObject);
		} 
	}
		void OnCollisionEnter2D(Collision2D col){

			GetComponent<AutoShoot>().intheway = false;
			float rot = GetComponent<AutoShoot> ().rot;

			transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			transform.GetComponent<Rigidbody2D>().angularVelocity = 0f;
			GetComponent<BoxCollider2D>().enabled = true;


		// Only the first hit records the anchor, while every hit still stops the body and resets
		// rotation.
		if (stuckTo == null) {
			offset = col.gameObject.transform.position - transform.position;
			stuckTo = col.gameObject.transform;
			// Stores the anchor's angle minus the shot angle, so LateUpdate reproduces the shot
			// angle while the anchor keeps its pose, e.g. anchor z 30 and rot 90 give offsetRot z
			// -60, and 30 - (-60) = 90.
			offsetRot = col.gameObject.transform.rotation.eulerAngles-new Vector3 (0,0,rot);
			firstStucRot = col.gameObject.transform.rotation.eulerAngles;
			firstStucPos = col.gameObject.transform.position;
			firstPos=transform.position;
		}
			transform.rotation = Quaternion.Euler(new Vector3(0,0,rot));
			// Runs on every collision, but only the first call starts the countdown coroutine.
			ShootLaser ();
		}

			
	public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles) {
		return Quaternion.Euler(angles) * (point - pivot) + pivot;
	}
	public void LateUpdate()
	{
		if (stuckTo != null) {
			// Moves the first position by the anchor's translation since sticking, then rotates it
			// around the anchor by the anchor's rotation change, e.g. anchor moved from (0,0) to
			// (5,0) with firstPos (2,0) gives (7,0), and a 90 degree turn then yields (5,2).
			Vector3 dif = -firstStucPos + stuckTo.transform.position;
			Vector3 aa =  firstPos + dif;


			transform.position =RotatePointAroundPivot(aa, stuckTo.position, stuckTo.eulerAngles-firstStucRot); 
			transform.rotation = Quaternion.Euler (stuckTo.rotation.eulerAngles - offsetRot);

		}
		}
	void OnTriggerExit2D(Collider2D col){

		if (col.transform.CompareTag ("building") || col.transform.CompareTag ("madeWood")) {
			if (rangeBuildings.Contains (col.gameObject)) {
				rangeBuildings.Remove (col.gameObject);
			}

		} 
		}
}
