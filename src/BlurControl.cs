/*
 * Drives the _blurSizeXY value on this object's material from the Up and Down buttons, keeps it
 * between 0 and 20, and prints the current value on screen.
 */
using UnityEngine;

public class BlurControl : MonoBehaviour {
	
	float value;
	
	void Start () {
		value = 0.0f;	
		transform.GetComponent<Renderer>().material.SetFloat("_blurSizeXY",value);
	}
	
	void Update () {
		if (Input.GetButton("Up")){
			// The value changes by one unit per second while a button is held, so going from 0 to
			// 20 takes 20 seconds.
			value += Time.deltaTime;
			if ( value > 20.0f) value = 20.0f;
			transform.GetComponent<Renderer>().material.SetFloat("_blurSizeXY",value);
		}else if (Input.GetButton("Down")){
			value -= Time.deltaTime;	
			value = value % 20.0f;
			if ( value < 0.0f) value = 0.0f;
			transform.GetComponent<Renderer>().material.SetFloat("_blurSizeXY",value);
		}
	}
	
	void OnGUI () {
		GUI.TextArea (new Rect (10, 10, 200, 50), "Press the 'Up' and 'Down' arrows \nto interact with the blur plane\n" +
							"Current value: " + value);
	}
}
