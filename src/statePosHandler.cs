/*
 * Each time it is enabled, shifts this object along x by destination.x minus source.x, so repeated
 * enables add up.
 */
using UnityEngine;

public class statePosHandler : MonoBehaviour 
{

	public Transform destination,source;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnEnable()
	{
		transform.Translate(new Vector3(destination.position.x - source.position.x,0,0));
	}

}
