/*
 * Counts t down once per second on a text mesh, never showing below zero, and holds rotation
 * fixed.
 */
using UnityEngine;

public class dynamiteTimeHandler : MonoBehaviour {

	tk2dTextMesh tk;
	public int t;
	float ti;
	void Start () {
		tk = GetComponent<tk2dTextMesh> ();
		t = 0;
		ti = Time.time;
	}
	
	void FixedUpdate () {
		transform.rotation = Quaternion.identity;
		if (Time.time - ti > 1) {
			ti = Time.time;
			t--;
		}
		tk.text = Mathf.Max (0,t) + "";
	}
}
