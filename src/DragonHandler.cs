/*
 * Endlessly moves the child "Dragon" right by 4 units every 0.1 seconds until its x reaches 1500,
 * then snaps it back to its starting position and repeats.
 */
using UnityEngine;
using System.Collections;


public class DragonHandler : MonoBehaviour {


	void Start(){
		StartCoroutine(dragonFlyer());


	}


	IEnumerator dragonFlyer(){
		Transform dragon = transform.Find ("Dragon");
		Vector3 initPos = dragon.position;
		while (true) {
			while (dragon.position.x < 1500) {
				dragon.position = new Vector3(dragon.position.x+4, dragon.position.y, dragon.position.z);
				yield return new WaitForSeconds(0.1f);
			}
			dragon.position = initPos;

		}
	}

}
