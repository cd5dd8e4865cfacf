/*
 * On each physics step, sets x to the camera's x times -multiplier while keeping y and z, which
 * gives a parallax offset.
 */
using UnityEngine;

public class parallexScrollForeground : MonoBehaviour {
	public float multiplier;
			void FixedUpdate () {
		
		transform.position = new Vector3( Camera.main.transform.position.x * -1f * multiplier   ,transform.position.y , transform.position.z);
		
	}
}
