/*
 * At start, caches the GameManager, found by tag, and the first text mesh under the
 * weaponLevelPrefab child.
 */
using UnityEngine;

public class listWeponItemHandler : MonoBehaviour
{
	public GameManager gm;
	public int weaponindex;
	private tk2dTextMesh count;

	void Start()
	{
		this.gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		this.count = this.transform.Find("weaponLevelPrefab").GetComponentInChildren<tk2dTextMesh>();
	}

	public void updateNumbers()
	{
	}
}
