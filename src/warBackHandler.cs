/*
 * Every 0.1 seconds a coroutine hides this object by zero scale in battle or attack mode and
 * restores full scale in city mode. In any other mode the scale is left unchanged.
 */
using UnityEngine;
using System.Collections;

public class warBackHandler : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		StartCoroutine (Updater());	
	}
	
	public IEnumerator Updater()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			if(GameManager.Instance.battleMode||GameManager.Instance.attackMode)
			{
				this.transform.localScale = Vector3.zero;
			}
			else if(GameManager.Instance.cityMode)
			{
				this.transform.localScale = Vector3.one;
			}
		}
	}
}
