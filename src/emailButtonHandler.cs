/*
 * Collapses this object to zero scale while GameManager's email is longer than two characters;
 * otherwise shows it at full scale.
 */
using UnityEngine;

public class emailButtonHandler : MonoBehaviour {
	GameManager gm;
	// Use this for initialization
	void Start () {
		gm = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
	}
	
	void FixedUpdate () {
		if (gm.email != null && gm.email.Length>2)
			transform.localScale = Vector3.zero;
		else
			transform.localScale = Vector3.one;
	}
}
