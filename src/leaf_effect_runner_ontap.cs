/*
 * A click on this object's collider turns on emission for ps, and emission turns off again 0.6
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class leaf_effect_runner_ontap : MonoBehaviour {

	public ParticleSystem ps;

	void OnMouseDown()
	{
		ps.enableEmission = true;
		StartCoroutine(DisableEmission());

	}

	private IEnumerator DisableEmission() {
		Debug.Log ("Green");
		yield return new WaitForSeconds(0.6f);
		ps.enableEmission = false;
	}
}
