using UnityEngine;

/// <summary>
/// Launches its shot: once shooting is set, the force (xForce, yForce) is applied to the body in
/// the next physics step. While intheway (in flight) the shot turns along its velocity, and rot
/// keeps that angle in degrees for the scripts that stick it to what it hits.
/// </summary>
public class AutoShoot : MonoBehaviour {

	public float xForce;
	public float yForce;
	public bool shooting;
	public bool intheway;
	public float rot;

	void FixedUpdate () {
		Rigidbody2D body = GetComponent<Rigidbody2D> ();
		if (shooting) {
			shooting = false;
			intheway = true;
			body.isKinematic = false;
			body.AddForce (new Vector2 (xForce, yForce));
		}
		if (intheway && body.velocity.sqrMagnitude > 0) {
			rot = Mathf.Atan2 (body.velocity.y, body.velocity.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Euler (0, 0, rot);
		}
	}
}
