/*
 * Sets up a metal block from its level: health from the table, material index 2, weight 4, and a
 * Rigidbody2D mass that rises with the level.
 */
using UnityEngine;

public class metalLevelManager : MonoBehaviour {
	public int level = 1;
	public int[] health= { 48000, 48000, 52800, 60000, 67200, 74400, 84000, 96000};
	void Awake () {
		wood_health_manager helthManger = GetComponent<wood_health_manager> ();
		// level indexes health directly: level 1 reads 48000 at index 1 and level 7 reads 96000.
		// Only levels 1 through 7 set a mass; other levels keep the body's existing mass.
		helthManger.health = health[level];
		helthManger.materialIndex = 2;
		Rigidbody2D body = transform.gameObject.GetComponent<Rigidbody2D> ();
		woodSelfManager selfManager = transform.gameObject.GetComponent<woodSelfManager> ();
		selfManager.weight = 4f;
		if (level == 1) {
			body.mass = 2;
		}
		if (level == 2) {
			body.mass = 2.2f;
		}
		if (level == 3) {
			body.mass = 2.5f;
		}
		if (level == 4) {
			body.mass = 2.8f;
		}
		if (level == 5) {
			body.mass = 3.1f;
		}
		if (level == 6) {
			body.mass = 3.5f;
		}
		if (level == 7) {
			body.mass = 4f;
		}
	}
	
	void Update () {
	}
	/// <summary>
	/// Reapplies every setting by calling Awake again after the level changes.
	/// </summary>
	public void updateByLevel(int newLevel){
		level = newLevel;
		Awake();
	}
}
