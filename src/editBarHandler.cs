/*
 * Opens and closes an edit bar. OpenBar grows frame's y scale from 0 to 1 and slides each child of
 * "buttons" from a shared hidden spot up into a column. CloseBar reverses both and disables the
 * buttons' colliders before they slide away. Each movement runs in its own coroutine.
 */
using UnityEngine;
using System.Collections;

public class editBarHandler : MonoBehaviour {

	public GameObject frame;

	void Start(){

	}

	public void OpenBar(){
		showEditMenus ();
		showBtns ();
	}


	public void CloseBar(){

		hideBtns ();
		hideEditMenus ();
	}

	void showEditMenus(){
		StartCoroutine (stretchEditBar ());
	}

	void hideEditMenus(){
	
		StartCoroutine (shrinkEditBar ());
	}

	/// <summary>
	/// Child i slides from (-18,-27) to y = 22 - 12i, so child 0 goes to 22, child 1 to 10 and
	/// child 2 to -2.
	/// </summary>
	void showBtns(){
		for(int i = 0; i < transform.Find ("buttons").childCount ;i++){

			Transform child = transform.Find ("buttons").GetChild (i);

			child.GetComponent <BoxCollider> ().enabled = true;
			StartCoroutine (placeBtnsEditBar (child.gameObject, 
			                                 new Vector3(-18, -27, 0),
			                                  new Vector3(-18, 22-(i * 12), 0)));

		}



	}
	void hideBtns(){
		for(int i = 0; i < transform.Find ("buttons").childCount ;i++){
			Transform child = transform.Find ("buttons").GetChild (i);

			child.GetComponent <BoxCollider> ().enabled = false;
			StartCoroutine(placeBtnsEditBar(child.gameObject,
			                                new Vector3(-18, 22-(i * 12), 0),
			                                new Vector3(-18, -27, 0)));
			
		}
		
		
		
	}

	/// <summary>
	/// The Lerp factor is a smoothstep from 0 to 5 of elapsed*1.1, and Lerp clamps it at 1. The
	/// factor reaches 1 when the smoothstep's inner value hits 0.2, at about elapsed 0.26 s, so the
	/// slide finishes then.
	/// </summary>
	IEnumerator placeBtnsEditBar(GameObject btn, Vector3 start, Vector3 end){
		float elapsed = 0f;
		
		// Because the factor is clamped, the final step lands exactly on end, and the 0.01 test
		// then ends the loop.
		while (Vector3.Distance(btn.transform.localPosition , end) > 0.01) {
			btn.transform.localPosition = Vector3.Lerp(start , end, Mathf.SmoothStep(0,5, elapsed * 1.1f));
			elapsed += Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Starts from zero scale; the first step sets x to 1, z stays 0, and the loop runs until y
	/// reaches 1, using the same timing as the button slide.
	/// </summary>
	IEnumerator stretchEditBar(){
		float elapsed = 0f;
		frame.transform.localScale = Vector3.zero;

		while (frame.transform.localScale.y < 1) {
			frame.transform.localScale = Vector3.Lerp(new Vector3(1,0,0) , new Vector3(1, 1,0), Mathf.SmoothStep(0,5, elapsed * 1.1f));

			elapsed += Time.deltaTime;
			yield return null;
		}
	}
	/// <summary>
	/// Mirrors stretchEditBar, running until y falls to 0.
	/// </summary>
	IEnumerator shrinkEditBar(){
		float elapsed = 0f;
		frame.transform.localScale = Vector3.one;
		
		while (frame.transform.localScale.y > 0) {
			frame.transform.localScale = Vector3.Lerp(new Vector3(1,1,0) , new Vector3(1, 0, 0), Mathf.SmoothStep(0,5, elapsed * 1.1f));
			
			elapsed += Time.deltaTime;
			yield return null;
		}
	}
}
