using UnityEngine;

/// <summary>
/// The hit damage a projectile deals to what it collides with; when colideVelocityRelated, the
/// health manager scales it by the squared impact speed.
/// </summary>
public class Damager : MonoBehaviour {

	public bool colideVelocityRelated;
	public float damage = 1;
}
