/*
 * A bomb that links lightning to up to max building, madeWood or magicBlock objects in its
 * trigger. Each linked target is damaged every half second while its ThunderZap child exists. The
 * first link starts timerToDeath, which counts down timeUntilExplode seconds, removes the zaps,
 * spawns the explosion and destroys the bomb. Five or more links start timerToExplode, which sets
 * the exploder's exploding flag at the end, and dropping below five stops it and pauses its
 * display. woodsInRange lets an exiting target be replaced, and zapz lets OnDestroy remove the
 * spawned zaps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ZapperBomb : MonoBehaviour {
	public GameObject explosion;
	public GameObject thunder;
	public List<GameObject> activeWoods;
	public List<GameObject> woodsInRange;
	public int max;
	public float radius;
	public int timeUntilExplode;
	private int time;
	public int damege;
	IEnumerator exploderTimer;
	IEnumerator deathTimer;

	bool sfxPlayed;
	public List<GameObject> zapz ;
	void Start () {
		transform.GetComponent <CircleCollider2D> ().radius = radius;
		// Integer division, e.g. 7 gives 3, computed before timerToDeath starts decrementing
		// timeUntilExplode.
		time = timeUntilExplode / 2;
		zapz=new List<GameObject>();
	}
	IEnumerator timerToExplode(){
		WPCountDown countdown = transform.Find ("WPCountDown").GetComponent<WPCountDown> ();
		countdown.gameObject.SetActive (true);
		countdown.timer = time;
		countdown.pause = false;
		countdown.StartTimer ();

			// time is a field, so a restarted timerToExplode resumes from the remaining seconds
			// instead of the full half.
			while (time > 0) {
				time--;
			Debug.Log (time);
				yield return new WaitForSeconds (1);

			}
			activeWoods = activeWoods.Where (t => t != null).ToList ();
		foreach (GameObject g in activeWoods) {
			Debug.Log ("destroing :" + g.name);
				Transform zap = g.transform.Find ("ThunderZap");
				if (zap != null) {
					Destroy (zap.gameObject);
				}
			}
		GetComponent<exploder> ().exploding = true;

		}

	IEnumerator timerToDeath(){

		while (timeUntilExplode > 0) {
			timeUntilExplode--;
			Debug.Log (timeUntilExplode);
			yield return new WaitForSeconds (1);
		}
		activeWoods = activeWoods.Where (t => t != null).ToList ();
		foreach (GameObject g in activeWoods) {
			Transform zap = g.transform.Find ("ThunderZap");
			if (zap != null) {
				Destroy (zap.gameObject);
			}
		}
		Instantiate (explosion, transform.position, transform.rotation);
		Destroy (this.gameObject);
	}

	IEnumerator playSFX(){
	
		// The flag stays set for one second, so links made in that window play no extra sound.
		sfxPlayed = true;
		Camera.main.GetComponent<soundHandler> ().runEffect ("electricZap");
		yield return new WaitForSeconds (1);
		sfxPlayed = false;

	}


	IEnumerator damagePerSecond(GameObject target){
		
		// Stops once the target is destroyed or its zap child is removed by an exit or a timer.
		while(target != null && target.transform.Find("ThunderZap") != null){
			target.GetComponent<BuffHandler> ().fireBoombBuff (damege, 0.5f);
			yield return new WaitForSeconds (0.5f);
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.transform.CompareTag ("building") || col.transform.CompareTag ("madeWood") || col.transform.CompareTag("magicBlock")) {
			if(!woodsInRange.Contains(col.gameObject)){
				woodsInRange.Add(col.gameObject);
			}
			// max caps links here, while the explode threshold and the refill cap below use a
			// fixed 5.
			if (activeWoods.Count < max && !activeWoods.Contains (col.gameObject)) {
			
				activeWoods.Add (col.gameObject);
				ZapToBuilding (col.gameObject);
				if(!sfxPlayed){
					StartCoroutine (playSFX ());
				}
				if (deathTimer == null) {
					deathTimer = timerToDeath ();
					StartCoroutine (deathTimer);
				}
			
			}
				if (activeWoods.Count >= 5 && exploderTimer == null) {
					
					exploderTimer = timerToExplode ();
					StartCoroutine (exploderTimer);
				}
		} 
		}
	void OnDestroy(){
		for (int i = 0; i < zapz.Count; i++) {
			if (zapz [i] != null) {
				Destroy (zapz [i].gameObject);
			}
		}
		zapz.Clear ();
	}
	void OnTriggerExit2D(Collider2D col){

		if (col.transform.CompareTag ("building") || col.transform.CompareTag ("madeWood") || col.transform.CompareTag("magicBlock")) {
			// Ignores the exit while the object's center is still within radius of the bomb.
			if (Vector2.Distance ((Vector2)col.transform.position, (Vector2)transform.position) <radius) {
				return;
			}
			woodsInRange.Remove (col.gameObject);
			activeWoods = activeWoods.Where (t => t != null).ToList ();
			if (activeWoods.Contains (col.gameObject)) {
				activeWoods.Remove (col.gameObject);
				Transform zap = col.gameObject.transform.Find ("ThunderZap");
				if (zap != null) {
					Destroy (zap.gameObject);
				}
				// Replaces the lost link with the first in-range object not already linked.
				foreach (GameObject g in woodsInRange) {
					if (!activeWoods.Contains (g) && activeWoods.Count < 5) {
						activeWoods.Add (g);
						ZapToBuilding (g);
						break;
					}	
				}
			}
			}
		// Checked on every exit, whatever the tag.
		if (activeWoods.Count < 5 && exploderTimer != null) {
		
			StopCoroutine (exploderTimer);
			transform.Find ("WPCountDown").GetComponent<WPCountDown> ().pause = true;
			exploderTimer = null;
		}
		}

	void ZapToBuilding(GameObject target){
		if (target == null) {
			return;
		}
		Debug.Log ("Zapping to:" + target.gameObject);
		GameObject zap = Instantiate (thunder, transform.position, thunder.transform.rotation)as GameObject;
		// Parenting makes the zap follow the target, and the name lets Find("ThunderZap") locate
		// it for damage and cleanup.
		zap.transform.SetParent (target.transform);
		zap.name = "ThunderZap";
		zap.tag = "zap";
		zap.GetComponent<EffectSettings> ().Target = target;
		zap.gameObject.GetComponentInChildren<LineRenderer> ().numPositions = 2;
		zap.gameObject.GetComponentInChildren<LineRenderer> ().SetPosition (1, target.transform.position);
		zap.gameObject.GetComponentInChildren<LineRenderer>().sortingOrder = 6;
		zap.gameObject.GetComponentInChildren<LineRenderer> ().SetWidth(25f,25f);
		zap.transform.Find ("Line").GetComponent<LineRenderer> ().numPositions = 2;
		zap.transform.Find ("Line").GetComponent<LineRenderer> ().SetPosition (0, target.transform.position);
		zap.transform.Find ("Line").GetComponent<LineRenderer> ().sortingOrder = 6;
		// ThunderRenderer redraws the lines from this bomb to the target every frame.
		zap.GetComponent<ThunderRenderer>().startingObj =gameObject;
		zapz.Add (zap);
		StartCoroutine (damagePerSecond (target));


	}
}
