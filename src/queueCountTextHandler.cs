/*
 * Caches the GameManager found by tag; its FixedUpdate has an empty body.
 */
using UnityEngine;

public class queueCountTextHandler : MonoBehaviour {
	GameManager gm;
	void Start () {
		gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		
	}
	
	void FixedUpdate () {
	}
}
