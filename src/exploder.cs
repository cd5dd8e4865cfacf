using UnityEngine;

/// <summary>
/// An explosive shot. Once activate is set it explodes on its next collision, or, when
/// timeTriggerActivator is above 0, that many seconds after startTime; setting exploding makes it
/// explode at once. The blast damages and pushes the planks, blocks and buildings within
/// explosionRadius, less with distance, then the shot is destroyed.
/// </summary>
public class exploder : MonoBehaviour {

	public bool activate;
	public bool exploding;
	public float explosionRadius = 10;
	public float power = 1000;
	public float mass = 1;
	public float timeTriggerActivator;
	public float startTime;
	public GameObject explosion;
	public GameObject shootingObject;

	void Update () {
		if (activate && timeTriggerActivator > 0) {
			// A launcher that does not set startTime arms the timer here.
			if (startTime <= 0)
				startTime = Time.time;
			if (Time.time >= startTime + timeTriggerActivator)
				exploding = true;
		}
		if (exploding)
			explode ();
	}

	void OnCollisionEnter2D(Collision2D collision){
		if (activate && timeTriggerActivator <= 0)
			exploding = true;
	}

	void explode(){
		exploding = false;
		activate = false;
		if (explosion != null)
			Instantiate (explosion, transform.position, transform.rotation);
		if (shootingObject != null)
			Instantiate (shootingObject, transform.position, transform.rotation);
		damageInRange ("madeWood");
		damageInRange ("magicBlock");
		damageInRange ("building");
		Destroy (gameObject);
	}

	void damageInRange(string tag){
		foreach (GameObject target in GameObject.FindGameObjectsWithTag(tag)) {
			Vector2 dir = (Vector2)(target.transform.position - transform.position);
			float distance = dir.magnitude;
			if (distance >= explosionRadius)
				continue;
			// Full power at the centre, none at the edge: at half the radius half the power.
			float blast = power * (1 - distance / explosionRadius);
			Rigidbody2D body = target.GetComponent<Rigidbody2D> ();
			if (body != null && distance > 0)
				body.AddForce (dir / distance * blast);
			wood_health_manager wood = target.GetComponent<wood_health_manager> ();
			if (wood != null)
				wood.addDamage (0, blast);
			chest_health_manager chest = target.GetComponent<chest_health_manager> ();
			if (chest != null && chest.healthBar != null)
				chest.addDamage (blast);
		}
	}
}
