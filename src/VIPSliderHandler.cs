/*
 * Implements a horizontal gem slider. Dragging clamps the handle's world x between 103 and 185 and
 * maps that to a fraction from 0 to 1. The fraction widens Fill, narrows Fill2 by the same amount,
 * and sets selectedGems to fraction times maxGems. reset animates everything back toward the
 * start. setMaxGems must be called before dragging, or the count stays 0.
 */
using UnityEngine;
using System.Collections;

public class VIPSliderHandler : MonoBehaviour {

	private Vector3 screenPoint;
	private Vector3 offset;
	public Camera uiCam;
	private Vector3 startPos;

	private int maxGems;
	private int selectedGems;

	void Start () {
		startPos = transform.position;
		reset ();
	}

	public void reset(){
		StartCoroutine ( resetSlider() );
	}

	/// <summary>
	/// The lerp factor is the elapsed time, so values snap to their targets once a second has
	/// passed. The loop ends when selectedGems reaches 0; if it is already 0, nothing moves. The
	/// int cast truncates: 10 at t = 0.05 gives 9.5, which becomes 9.
	/// </summary>
	IEnumerator resetSlider(){
		float elapsed = 0f;

		while (selectedGems > 0) {

			//slider gems
			selectedGems = (int)(Mathf.Lerp ((float)selectedGems, 0f, elapsed));
			transform.Find ("gemMax").GetComponent<tk2dTextMesh> ().text = selectedGems.ToString();

			//slider x pos
			Vector3 tempPos = transform.position;
			tempPos.x = Mathf.Lerp ( transform.position.x, startPos.x, elapsed);
			transform.position = tempPos;

			//fill
			Vector3 dimensionFill = transform.parent.Find ("Fill").transform.localScale;
			dimensionFill.x = Mathf.Lerp ( dimensionFill.x , 0f, elapsed);
			transform.parent.Find ("Fill").transform.localScale = dimensionFill;

			//fill2
			Vector3 dimensionFill2 = transform.parent.Find ("Fill2").transform.localScale;
			dimensionFill2.x = Mathf.Lerp ( dimensionFill2.x , 1f, elapsed);
			transform.parent.Find ("Fill2").transform.localScale = dimensionFill2;

			elapsed += Time.deltaTime;
			yield return null;
		}
	}

	public void OnMouseDown() {
		screenPoint = uiCam.WorldToScreenPoint (gameObject.transform.position);
		// Captures the grab offset using the handle's own screen y and z, so later drags follow
		// only horizontal mouse motion.
		offset = gameObject.transform.position - uiCam.ScreenToWorldPoint ( new Vector3 (Input.mousePosition.x, screenPoint.y, screenPoint.z) );
		Camera.main.GetComponent<soundHandler> ().runEffect ("gemSelectVip");
	}

	public void OnMouseDrag(){
		Vector3 curPos = uiCam.ScreenToWorldPoint( new Vector3 ( Input.mousePosition.x, screenPoint.y, screenPoint.z ) );

		Vector3 curPos2 = curPos + offset;

		Vector3 pos = transform.position;
		pos.x = Mathf.Clamp ( curPos2.x, 103f, 185f);

		transform.position = pos;

		// Example: x = 144 gives (144 - 103) / 82 = 0.5, and with maxGems of 200 that selects 100
		// gems.
		float val = ( transform.position.x - 103f )/(185f - 103f);

		Vector3 dimensionFill = transform.parent.Find ("Fill").transform.localScale;
		dimensionFill.x = val;
		transform.parent.Find ("Fill").transform.localScale = dimensionFill;

		Vector3 dimensionFill2 = transform.parent.Find ("Fill2").transform.localScale;
		dimensionFill2.x = 1f - val;
		transform.parent.Find ("Fill2").transform.localScale = dimensionFill2;

		selectedGems = (int)( val * maxGems );
		transform.Find ("gemMax").GetComponent<tk2dTextMesh> ().text = selectedGems.ToString ();

	}



	public void setMaxGems( int max ) { this.maxGems = max; }

	public int getSelectedGems () { return this.selectedGems; }
}
