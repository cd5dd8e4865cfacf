/*
 * Plays a cloud transition. cloudsIn restarts the hole's Animator and the abr particle system and
 * starts easing the particles' simulation speed. cloudsOut fires the "go" triggers on both
 * Animators, sets the speed to 5 and stops the particles. The N and M keys call these from Update.
 */
using UnityEngine;
using System.Collections;

public class cloudHandler : MonoBehaviour {

	public GameObject hole;
	public GameObject abr;
	
	public void cloudsIn(){
		StartCoroutine (cloudSlow ());
		Animator steady = hole.GetComponent <Animator> ();
		steady.enabled = true;
		steady.Rebind ();
		ParticleSystem abrPs = abr.GetComponent <ParticleSystem> ();
		abrPs.Stop ();
		abrPs.Play ();
	}

	public void cloudsOut(){
		StopCoroutine ("cloudSlow");
		Animator animator = hole.GetComponent <Animator> ();
		animator.SetTrigger ("go");
		Animator steady = abr.GetComponent <Animator> ();
		steady.SetTrigger ("go");
		ParticleSystem ps = abr.GetComponent <ParticleSystem> ();
		ParticleSystem.MainModule PSMain = ps.main;
		PSMain.simulationSpeed = 5;
		ps.Stop ();

	}

	IEnumerator cloudSlow(){
		ParticleSystem ps = abr.GetComponent <ParticleSystem> ();

		float elapsed = 0f;
		// Speed is lerped from 5 toward 1 while elapsed grows by 1.5 per frame. The first frame
		// sets 5, the next sets 1 because Lerp clamps t above 1, and the loop then ends.
		while (ps.main.simulationSpeed != 1) {
			ParticleSystem.MainModule temp1 = ps.main;
			float clamped = elapsed / 1;
			temp1.simulationSpeed =  Mathf.Lerp (5,1, clamped);
			elapsed += 1.5f;
			yield return null;
		}
	}

	void Update(){
		if (Input.GetKeyDown ("m")) {
			cloudsOut ();
		}
		if (Input.GetKeyDown ("n")) {
			cloudsIn ();
		}
	}
}
