using UnityEngine;

public class blueDiamondLevelManager : MonoBehaviour 
{
	
	
	public int level = 1;
	/// <summary>
	/// Indexed directly by level, so a level outside 0..7 throws. As for the other materials,
	/// health is 24000 per unit of mass.
	/// </summary>
	public int[] health= new int[8]{108000,108000,114000,120000,132000,144000,156000,168000};

	void Awake () 
	{
		wood_health_manager wh =GetComponent<wood_health_manager>();
		wh.health = health[level];
		wh.materialIndex = 3;
		Rigidbody2D ri = GetComponent<Rigidbody2D>();
		woodSelfManager ws = GetComponent<woodSelfManager>();
		ws.weight = 8;
		
		// Mass is set only for levels 1 to 7; others keep the previous or inspector mass.
		if(level == 1)
		{
			ri.mass = 4.5f;
		}
		if(level == 2)
		{
			ri.mass = 4.75f;
		}
		if(level == 3)
		{
			ri.mass = 5;
		}
		if(level == 4)
		{
			ri.mass = 5.5f;
		}
		if(level == 5)
		{
			ri.mass = 6;
		}
		if(level == 6)
		{
			ri.mass = 6.5f;
		}
		if(level == 7)
		{
			ri.mass = 7;
		}
	}
	
	public void updateByLevel(int newLevel)
	{
		level = newLevel;
		// Reruns Awake so health, material and mass match the new level.
		Awake();
	}
}
