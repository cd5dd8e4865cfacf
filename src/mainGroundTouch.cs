/*
 * Holds a woodPlunk reference and a touch position; its Unity callbacks have empty bodies.
 */
using UnityEngine;

public class mainGroundTouch : MonoBehaviour {
	public GameObject woodPlunk;
	Vector3 TouchPosition;
	
	void Start () {
	
	}
	
	void Update () {
	}
	void OnMouseDown(){
			
			}
	void OnMouseUp(){
		
		
	}
}
