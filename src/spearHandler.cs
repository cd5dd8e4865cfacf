/*
 * Drives a spear on a rope anchored at the spearPos object. On hitting a madeWood-tagged object
 * while unattached it freezes its own physics, records its pose relative to that object and sets
 * sticked; LateUpdate then carries it along, and FixedUpdate draws the rope and, while decrising
 * is set, pulls the object toward the anchor. The spear destroys itself on hitting earth while
 * unattached, when its object is gone, when it flies too far, or when the rope stretches past
 * tresh.
 */
using UnityEngine;

public class spearHandler : MonoBehaviour 
{
			public bool sticked;
			
			// position the rope is pulled towards
			private Vector2 targetPos;
			
			private Rigidbody2D rb;
	
	public bool decrising;
	private float expextedDistance;

	public bool lastDecStat;

	public float power = 50000f;
	public float tresh = 5f;
			
			// Use this for initialization
			void Start () 
			{
				targetPos = GameObject.Find("spearPos").transform.position;
			}
	
	// sticking to target...
	void OnCollisionEnter2D(Collision2D col)
	{
		if(stuckTo==null && ((GameObject)col.gameObject).tag.Equals("madeWood"))
		{
			float rot = GetComponent<AutoShoot>().rot;
			// Kinematic, zero mass and a disabled collider take the spear out of collisions, so
			// only LateUpdate moves it from here on.
			GetComponent<Rigidbody2D>().isKinematic = true;
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			GetComponent<Rigidbody2D>().angularVelocity = 0;
			GetComponent<Rigidbody2D>().mass = 0;
			GetComponent<BoxCollider2D>().enabled = false;
			
			offset = col.gameObject.transform.position - transform.position;
			
			stuckTo = col.gameObject.transform;
			offsetRot = col.gameObject.transform.rotation.eulerAngles - new Vector3(0,0,rot);
			firstStucRot = col.gameObject.transform.rotation.eulerAngles;
			firstStucPos = col.gameObject.transform.position;
			
			
			firstPos = transform.position;
			
			
			
			
			// Rope length at the moment of sticking; railDif measures how far the current length
			// drifts from it.
			expextedDistance = Vector2.Distance(targetPos,(Vector2)transform.position);
			
			
			rb = col.gameObject.GetComponent<Rigidbody2D>();
			sticked =true;

		}

		if(stuckTo==null && ((GameObject)col.gameObject).tag.Equals("earth"))
		{
			Destroy(gameObject);
			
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
		if(sticked)
		{
			if(stuckTo != null)
			{
				// Moves the spear by the object's displacement since sticking, then rotates it
				// about the object by the change in rotation; an object shifted by (10,0) with no
				// turn moves the spear by (10,0).
				Vector3 difference = -firstStucPos + stuckTo.transform.position;
				Vector3 newSourcePos = firstPos + difference;
				transform.position = RotatePointAroundPivot(newSourcePos,stuckTo.position,stuckTo.eulerAngles - firstStucRot);
				transform.rotation = Quaternion.Euler(stuckTo.rotation.eulerAngles - offsetRot);
				
				
				
			}else
				Destroy(gameObject);
		}

	
	}
			
			void FixedUpdate()
			{
				GetComponent<LineRenderer>().SetPosition(0,transform.position);
				GetComponent<LineRenderer>().SetPosition(1,targetPos);
				
				if(sticked == true && rb != null)
				{
					
					float railDif = Mathf.Abs(expextedDistance - Vector2.Distance(targetPos,((Vector2)transform.position)));
					
					
					// Rope colour runs from white at railDif 0 to red at railDif equal to tresh;
					// with tresh 5 and railDif 2.5 it is (1, 0.5, 0.5).
					Color c = new Color(1,(Mathf.Abs(railDif - tresh)/tresh),(Mathf.Abs(railDif - tresh)/tresh));
					GetComponent<LineRenderer>().SetColors(c,c);
					
					if(decrising == true)
					{
						
						// On the first pulling frame the baseline resets to the current length, so
						// railDif starts at 0.
						if(lastDecStat != true && decrising == true)
						{
							expextedDistance = Vector2.Distance(targetPos,((Vector2)transform.position));
							railDif = Mathf.Abs(expextedDistance - Vector2.Distance(targetPos,((Vector2)transform.position)));
						}
						
					
					rb.AddForceAtPosition(new Vector2(targetPos.x - transform.position.x,targetPos.y - transform.position.y).normalized*power * Time.deltaTime,(Vector2)transform.position);
					
					// The expected length shrinks by 1 per second; if the actual length differs
					// from it by more than tresh, the spear is removed.
					expextedDistance -= Time.deltaTime*1;
					if(railDif > tresh)
					{
						Destroy(gameObject);
					}
					}
					
				}else
				{//1m = 40p
					if(Vector2.Distance(((Vector2)transform.position),targetPos) >24*40)
					{
						Destroy(gameObject);
					}
				}

			lastDecStat = decrising;
			}
}
