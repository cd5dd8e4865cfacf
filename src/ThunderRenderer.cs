/*
 * Each frame, stretches two line renderers between startingObj and this object's parent, with
 * their endpoints in opposite order.
 */
using UnityEngine;

public class ThunderRenderer : MonoBehaviour {

	public GameObject startingObj;
	LineRenderer myLineRend;
	LineRenderer lineRend2;
	void Start () {
		myLineRend = transform.GetComponentInChildren<LineRenderer> ();
		lineRend2 =transform.Find("Line").GetComponent<LineRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		myLineRend.SetPosition (0, startingObj.transform.position);
		// ZapperBomb parents the zap to its target, so the parent position is the zapped object.
		myLineRend.SetPosition (1, transform.parent.position);
		lineRend2.SetPosition (1, startingObj.transform.position);
		lineRend2.SetPosition (0, transform.parent.position);
	}
}
