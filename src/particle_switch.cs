/*
 * Each click on this object's collider switches emission for ps on or off.
 */
using UnityEngine;

public class particle_switch : MonoBehaviour {

	public ParticleSystem ps;

	void OnMouseDown()
	{
		ps.enableEmission = ! ps.enableEmission;
	}
}
