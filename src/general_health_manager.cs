/*
 * Holds a health value that starts at 10000; the collision handler is empty.
 */
using UnityEngine;

public class general_health_manager : MonoBehaviour {
	
	public float health = 10000.0f;
	
	void OnCollisionEnter2D(Collision2D collision){
	}
	

}
