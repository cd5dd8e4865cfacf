/*
 * Moves this particle effect to the given transform, lowered on y by offset, and sets the x size
 * of its emission box to the given width.
 */
using UnityEngine;

public class BoostBuildingHandler : MonoBehaviour {

	public void startBoot(float width,Transform position, float offset = 0.0f){
		transform.position = new Vector3 (position.position.x,position.position.y- offset,position.position.z);
		ParticleSystem ps = GetComponent<ParticleSystem> ();
		ParticleSystem.ShapeModule psShape = ps.shape;
		psShape.box = new Vector3(width,psShape.box.y,psShape.box.z);

	}
}
