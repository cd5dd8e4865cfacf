/*
 * At start, puts this particle system's renderer on the Foreground sorting layer.
 */
using UnityEngine;

public class particle_order_handler : MonoBehaviour {

	public int order;
	
	// Use this for initialization
	void Start () {
		GetComponent<ParticleSystemRenderer>().sortingLayerName = "Foreground"; 
	}
}
