using UnityEngine;

public class woodLevelManager : MonoBehaviour 
{
	
	
	public int level = 1;
	/// <summary>
	/// Indexed directly by level, so a level outside 0..7 throws. As for the other materials,
	/// health is 24000 per unit of mass.
	/// </summary>
	public int[] health= new int[8]{12000,12000,13800,15600,18000,20400,24000,26400};

	void Awake () 
	{
		wood_health_manager wh =GetComponent<wood_health_manager>();
		wh.health = health[level];
		wh.materialIndex = 0;
		Rigidbody2D ri = GetComponent<Rigidbody2D>();
		woodSelfManager ws = GetComponent<woodSelfManager>();
		ws.weight = 1;
		
		// Mass is set only for levels 1 to 7; others keep the previous or inspector mass.
		if(level == 1)
		{
			ri.mass = 0.5f;
		}
		if(level == 2)
		{
			ri.mass = 0.575f;
		}
		if(level == 3)
		{
			ri.mass = 0.65f;
		}
		if(level == 4)
		{
			ri.mass = 0.75f;
		}
		if(level == 5)
		{
			ri.mass = 0.85f;
		}
		if(level == 6)
		{
			ri.mass = 1;
		}
		if(level == 7)
		{
			ri.mass = 1.1f;
		}
	}
	
	public void updateByLevel(int newLevel)
	{
		level = newLevel;
		// Reruns Awake so health, material and mass match the new level.
		Awake();
	}
}
