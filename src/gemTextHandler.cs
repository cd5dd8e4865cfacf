/*
 * Component with an empty Start and no other behaviour.
 */
using UnityEngine;

public class gemTextHandler : MonoBehaviour {
	


	void Start () {
	}
}
