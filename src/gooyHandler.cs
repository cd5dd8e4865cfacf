/*
 * Eases the object toward a point 3 units right of its start; each click swaps the two points so
 * it heads back.
 */
using UnityEngine;

public class gooyHandler : MonoBehaviour {

	Vector2 target;
	Vector2 basePos;
	void Start () {
		basePos = transform.position;
		target = new Vector2 (basePos.x + 3, basePos.y);
	}

	void FixedUpdate () {
		transform.position = Vector2.Lerp (transform.position, target, 1f * Time.deltaTime);	
	}

	void OnMouseDown(){
		Vector2 temp = target;
		target = basePos;
		basePos = temp;
	}


}
