/*
 * On click, mirrors the object horizontally and toggles GameManager.matSize between x and 7.5
 * minus x, for example between 3 and 4.5.
 */
using UnityEngine;

public class onClickChangeSize : MonoBehaviour {
	
	void OnMouseDown(){
		transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, 1);
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().matSize = 7.5f - GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().matSize;
	}
}
