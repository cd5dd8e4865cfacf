/*
 * Test harness. M pushes stone with a fixed 2D force, sets its first child's particle velocity and
 * force from values derived from that force, and half a second later freezes the body by making it
 * kinematic. Space reloads the current scene.
 */
using UnityEngine;
using System.Collections;

public class testForce : MonoBehaviour {

	public GameObject stone;	

	void Update () {
		if (Input.GetKeyDown("m")) {
			StartCoroutine(addforcEnumerator());

		}

		if (Input.GetKeyDown(KeyCode.Space)) {

			Application.LoadLevel(Application.loadedLevel);
		}
	}

	IEnumerator addforcEnumerator(){
		float x = 6000;
		float y = -5000;
		stone.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (x, y));

		ParticleSystem.VelocityOverLifetimeModule ps = stone.transform.GetChild (0).GetComponent<ParticleSystem> ().velocityOverLifetime;
		ps.x = MappedFloat (x);
		ps.y = MappedFloat (y);

		ParticleSystem.ForceOverLifetimeModule ps2 = stone.transform.GetChild (0).GetComponent<ParticleSystem> ().forceOverLifetime;
		ps2.x = MappedFloat (x);
		ps2.y = MappedFloat (y);


		yield return new WaitForSeconds (0.5f);
		stone.GetComponent<Rigidbody2D> ().isKinematic = true;

	}

	/// <summary>
	/// Atan squeezes any input into (-π/2, π/2) before 5 is added, so 6000 maps to about 6.57 and
	/// -5000 to about 3.43.
	/// </summary>
	float MappedFloat(float f){
		float aa = Mathf.Atan (f) + 5;
		return aa;
	}


}
