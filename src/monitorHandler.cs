/*
 * Updater loops forever once a second, and Start does not launch it. It hides the object in visit,
 * attack or battle mode and shows it at 1.42 scale in city or tower-editing mode; in any other
 * state the scale is left unchanged.
 */
using UnityEngine;
using System.Collections;

public class monitorHandler : MonoBehaviour {
	

	void Start () {
	}
	public IEnumerator Updater () {
		while( true) {
			if( GameManager.Instance.visitMode || GameManager.Instance.attackMode || GameManager.Instance.battleMode){
				transform.localScale = Vector3.zero;
			}else if( GameManager.Instance.cityMode || GameManager.Instance.towerEditingMode){
				transform.localScale = Vector3.one * 1.42f;
			}
			yield return new WaitForSeconds (1);
		}
	}
}
