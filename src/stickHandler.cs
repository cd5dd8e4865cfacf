/*
 * Attaches a projectile to what it hits and arms it on a second impact. Every collision zeroes its
 * velocity; the first collision with anything not tagged bullet records the hit object's pose in
 * stuckTo and the offset fields, after which LateUpdate carries the projectile along with that
 * object. Any collision once attached configures the exploder component and activates it with a
 * 0.1 s timer.
 */
using UnityEngine;

public class stickHandler : MonoBehaviour 
{
	public GameObject exploderParticle;
	public GameObject explosion;
	
	private bool sticked;
	public float power;
	
	void OnCollisionEnter2D(Collision2D col)
	{
		float rot = GetComponent<AutoShoot>().rot;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		GetComponent<Rigidbody2D>().angularVelocity = 0;
		if(stuckTo==null)
		{

			
			// A bullet-tagged hit leaves it unattached, so the next collision can still attach it.
			if(!((Component)col.transform).tag.Equals("bullet"))
			{
				offset = col.gameObject.transform.position - transform.position;
				
				
				
				stuckTo = col.gameObject.transform;
				offsetRot = col.gameObject.transform.rotation.eulerAngles- new Vector3(0,0,rot);
				firstStucRot = col.gameObject.transform.rotation.eulerAngles;
				firstStucPos = col.gameObject.transform.position;
				
				
				firstPos = transform.position;
			}
		}else if( stuckTo != null)
		{
			exploder ex = gameObject.GetComponent<exploder>() as exploder;
			ex.timeTriggerActivator = 0.1f;
			ex.explosion = explosion;
			ex.shootingObject = exploderParticle;
			ex.activate = true;
			ex.power = power;
		}
		
	}
    
	public Transform stuckTo;
	
	public Vector3 offset;
	public Vector3 offsetRot;
	public Vector3 firstStucRot;
	public Vector3 firstStucPos;
	public Vector3 firstPos;
	
	public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles) {
		return Quaternion.Euler(angles) * (point - pivot) + pivot;
	}
	
	public void LateUpdate()
	{

		if(stuckTo != null)
		{
			// Same pose math as spearHandler: follow the object's displacement, then rotate about
			// it by its change in rotation.
			Vector3 difference = -firstStucPos + stuckTo.transform.position;
			Vector3 newSourcePos = firstPos + difference;
			transform.position = RotatePointAroundPivot(newSourcePos,stuckTo.position,stuckTo.eulerAngles - firstStucRot);
			transform.rotation = Quaternion.Euler(stuckTo.rotation.eulerAngles - offsetRot);
		}
	
	}
}
