/*
 * Moves this object to a given point and sets the shape radius of its sparklesRot and eerieLights
 * particle systems to the given width.
 */
using UnityEngine;

public class UpdateCompHandler : MonoBehaviour {
	public void updateHandler(Vector3 pos, float width){
		this.transform.position = pos;
		ParticleSystem sparkles = transform.Find("sparklesRot").GetComponent<ParticleSystem>();
		var sparklesShape = sparkles.shape;
		sparklesShape.radius = width;
		ParticleSystem lights = transform.Find("eerieLights").GetComponent<ParticleSystem>();
		var lightsShape = lights.shape;
		lightsShape.radius = width;
	}
}
