using UnityEngine;

/// <summary>
/// The air strike flare. delay seconds after it is fired (activate, timestamp), missileCount
/// missiles fall from height above where it is, spread apart, and the flare is gone.
/// </summary>
public class airStrinkeManager : MonoBehaviour {

	public bool activate;
	public float timestamp;
	public float delay = 2;
	public GameObject missile;
	public int missileCount = 3;
	public float height = 200;
	public float spread = 15;

	void Update () {
		if (!activate || Time.time < timestamp + delay)
			return;
		activate = false;
		// The missiles carry this flare's blast settings and explode where they land.
		exploder ownBlast = GetComponent<exploder> ();
		if (missile != null) {
			for (int i = 0; i < missileCount; i++) {
				Vector3 pos = transform.position + new Vector3 ((i - (missileCount - 1) / 2f) * spread, height, 0);
				GameObject m = Instantiate (missile, pos, Quaternion.Euler (0, 0, -90));
				exploder blast = m.GetComponent<exploder> ();
				if (blast != null) {
					if (ownBlast != null) {
						blast.explosionRadius = ownBlast.explosionRadius;
						blast.power = ownBlast.power;
					}
					blast.activate = true;
				}
			}
		}
		Destroy (gameObject);
	}
}
