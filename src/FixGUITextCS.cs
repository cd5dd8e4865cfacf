using UnityEngine;

using ArabicSupport;

public class FixGUITextCS : MonoBehaviour {

	public string text;
	public bool tashkeel=true;
	public bool hinduNumbers=true;

	// Use this for initialization
	void Start () {
		// Overwrites the GUIText with the reshaped field, replacing any text set on the GUIText
		// itself.
		GetComponent<GUIText> ().text=ArabicFixer.Fix1(text,tashkeel,hinduNumbers);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
