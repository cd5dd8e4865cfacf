/*
 * On the first left click, spawns two extra copies of shootingObject at this position with no
 * vertical force. One is pushed left with x force -100 and the other right with 300. tripled
 * blocks any later clicks.
 */
using UnityEngine;

public class onMouseTriggerTriple : MonoBehaviour {
	public GameObject shootingObject;
	bool tripled;

	void Start () {
	
	}
	
	void Update () {
		if(Input.GetMouseButtonDown(0) && !tripled) {
			GameObject x = Instantiate(shootingObject, transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
			float originalXForce = GetComponent<AutoShoot>().xForce;
			x.GetComponent<AutoShoot>().xForce = -100;
			x.GetComponent<AutoShoot>().yForce = 0;
			x.GetComponent<AutoShoot>().shooting = true;
			x = Instantiate(shootingObject, transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
			x.GetComponent<AutoShoot>().xForce = 300;
			x.GetComponent<AutoShoot>().yForce = 0;
			x.GetComponent<AutoShoot>().shooting = true;
			tripled = true;
		}
	}
}
