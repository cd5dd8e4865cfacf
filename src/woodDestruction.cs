/*
 * Each press of the m key has one chance in four, since Random.Range(0, 4) yields 0 to 3, to spawn
 * a copy of pref with an 8 by 1 by 80 particle box shape.
 */
using UnityEngine;

public class woodDestruction : MonoBehaviour {
	public GameObject pref;

	void Update(){
		if (Input.GetKeyDown ("m")) {
			int random = Random.Range (0, 4);
			if (random == 0) {
				GameObject g = Instantiate (pref);
				g.name = "wwwww";

				var shape = g.GetComponent<ParticleSystem>().shape;
				shape.box = new Vector3 (8, 1 , 80);

			}
		}
	}
}
