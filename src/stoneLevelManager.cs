/*
 * Sets up the object's stats from level in Awake: health from the table, material index 1,
 * woodSelfManager weight 2, and a Rigidbody2D mass from 1 to 2.2 for levels 1 to 7. updateByLevel
 * stores a new level and reruns the same setup.
 */
using UnityEngine;

public class stoneLevelManager : MonoBehaviour 
{
	
	
	public int level = 1;
	/// <summary>
	/// Indexed directly by level, so entry 0 and level 1 share 24000; level 4 gives 36000 health
	/// and mass 1.5.
	/// </summary>
	public int[] health= new int[8]{24000,24000,27600,31200,36000,40800,48000,52800};

	// Use this for initialization
	void Awake () 
	{
		wood_health_manager wh =GetComponent<wood_health_manager>();
		wh.health = health[level];
		wh.materialIndex = 1;
		Rigidbody2D ri = ((Rigidbody2D)transform.gameObject.GetComponent(typeof(Rigidbody2D)));
		woodSelfManager ws = ((woodSelfManager)transform.gameObject.GetComponent(typeof(woodSelfManager)));
		ws.weight = 2;
		
		if(level == 1)
		{
		
			ri.mass = 1;
		}
		if(level == 2)
		{
			ri.mass = 1.15f;
		}
		if(level == 3)
		{
			ri.mass = 1.3f;
		}
		if(level == 4)
		{
			ri.mass = 1.5f;
		}
		if(level == 5)
		{
			ri.mass = 1.7f;
		}
		if(level == 6)
		{
			ri.mass = 2;
		}
		if(level == 7)
		{
			ri.mass = 2.2f;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void updateByLevel(int newLevel)
	{
		level = newLevel;
		Awake();
	}
}
