/*
 * A weapon that fires only once at least three lights report in through activeLights. Once armed,
 * it shows the "line" child, waits 3 seconds, then applies a fire buff to every tracked building
 * or madeWood object and destroys itself. Start sizes the trigger from range, and the trigger
 * callbacks maintain rangeBuildings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PyramidHandler : MonoBehaviour {
	
	public int activeLights;
	public float range;
	public List<GameObject> rangeBuildings;
	public int fireForce;
	public int firetime;
	// Use this for initialization
	void Start () {
		transform.GetComponent <CircleCollider2D> ().radius = range;
	}

	public void runWeapon(){
		// Calls with fewer than three lights return before anything is shown or started.
		if (activeLights < 3) {
			return;
		}
		transform.Find("line").gameObject.SetActive (true);
		// Scales the indicator with range, e.g. range 80 gives a scale of 2.
		transform.Find ("line").localScale = Vector3.one * (range/40f);
		StartCoroutine (dealDamage ());

	}

	IEnumerator dealDamage(){
		Camera.main.GetComponent<soundHandler> ().runEffect ("radar");
		yield return new WaitForSeconds (3f);
		transform.Find ("line").gameObject.SetActive (false);

		// Removes objects destroyed during the 3-second wait before buffing.
		rangeBuildings = rangeBuildings.Where (t => t != null).ToList ();
		for (int i = 0; i < rangeBuildings.Count; i++) {
			rangeBuildings [i].GetComponent<BuffHandler> ().fireForce = fireForce;
			rangeBuildings [i].GetComponent<BuffHandler> ().burnTime = firetime;
			rangeBuildings [i].GetComponent<BuffHandler> ().fireBoombBuff (fireForce, firetime);
		}
		Camera.main.GetComponent<soundHandler> ().runEffect ("setFire");
		Destroy (this.gameObject);
	}
	void OnTriggerEnter2D(Collider2D col){
		if (col.transform.CompareTag ("building") || col.transform.CompareTag ("madeWood")) {
			rangeBuildings.Add (col.gameObject);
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
