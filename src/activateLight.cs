/*
 * On a hit, plays the blink animation, disables its collider so it counts once, and arms the
 * grandparent pyramid.
 */
using UnityEngine;

public class activateLight : MonoBehaviour {

	void OnCollisionEnter2D(Collision2D col){
		transform.GetComponent <Animator> ().SetTrigger ("blink");
		transform.GetComponent <BoxCollider2D> ().enabled=false;
		transform.parent.parent.GetComponent <PyramidHandler> ().activeLights ++;
		transform.parent.parent.GetComponent <PyramidHandler> ().runWeapon ();
		}
}
