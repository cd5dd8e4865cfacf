using UnityEngine;

// replaces the special offer with its dark version once the offer is no longer available
public class specialOfferHandler : MonoBehaviour 
{
	public GameObject darkOffer;
	
	private GameManager gm;

	// Use this for initialization
	void Start () 
	{
		gm = GameObject.FindGameObjectWithTag ("GameManager").GetComponent < GameManager > ();
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		// Checked every physics step; the swap happens once because this object is destroyed.
		if(!gm.offerAvailable)
		{
			GameObject newOffer = (GameObject)Instantiate(darkOffer,transform.position,transform.localRotation);
			newOffer.transform.parent = transform.parent;
			Transform parent = transform.parent;
			// Shifts every sibling, including the new dark offer, up 40.
			for(int i=0 ; i<parent.childCount ; i++)
			{
				Transform child = parent.GetChild(i);
				child.Translate(new Vector2(0,40));
			}
			// Net shift for the dark offer is 40 - 128.8 = -88.8.
			newOffer.transform.Translate(new Vector2(0,-128.8f));
			Destroy( gameObject );
		}
	}
}
