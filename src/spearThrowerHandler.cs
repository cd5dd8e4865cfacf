/*
 * Operates the spear sp from a parent holding wheel and handle children: pressing starts pulling
 * (handle to 40 degrees, wheel turning 50 degrees per second, sp.decrising on), and releasing
 * resets the handle to 20 degrees and stops it. The wheel unwinds at 200 degrees per second while
 * the spear flies unattached, and destroying this object destroys the spear.
 */
using UnityEngine;

public class spearThrowerHandler : MonoBehaviour 
{
	public spearHandler sp;
	private GameObject wheel;
	private GameObject handle;
	private bool pulling;

	// Use this for initialization
	void Start () 
	{
		wheel =transform.parent.Find("wheel").gameObject;
		handle =transform.parent.Find("handle").gameObject;
		
	}
	
	void OnDestroy()
	{
		if(sp!=null)
			Destroy(sp.gameObject);
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		if(pulling)
			wheel.transform.Rotate(new Vector3(0,0,Time.deltaTime*50));
		
		if(sp!=null)
		{
			if(sp.sticked!=true)
				wheel.transform.Rotate(new Vector3(0,0,Time.deltaTime*-200));
		}
	}
	
	void OnMouseDown ()
	{
		if(sp!=null)
		{
			pulling = true;
			handle.transform.rotation = Quaternion.Euler(new Vector3(0,0,40));
			sp.decrising = true;
		}
	}
	
	void OnMouseUp ()
	{
		if(pulling)
		{
			pulling = false;
			handle.transform.rotation = Quaternion.Euler(new Vector3(0,0,20));
		}
		if(sp!=null)
		{
			sp.decrising = false;	
		}
	}
}
