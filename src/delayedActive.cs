/*
 * Hides the target object on start and shows it again after delay seconds.
 */
using UnityEngine;
using System.Collections;

public class delayedActive : MonoBehaviour {
	public GameObject target;
	public float delay;

	void Start () {
		target.SetActive(false);
		StartCoroutine(delayStart());
	}
	IEnumerator delayStart(){
		yield return new WaitForSeconds(delay);
		target.SetActive(true);
	}
}
