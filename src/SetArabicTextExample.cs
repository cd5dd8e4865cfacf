using UnityEngine;

using ArabicSupport;

public class SetArabicTextExample : MonoBehaviour {

	public string text;
	// Use this for initialization
	void Start ()
    {
		//Show wrong, and Fix text for display
        GetComponent<GUIText>().text = "This sentence (wrong display):\n" + text + "\n\nWill appear correctly as:\n" + 
            ArabicFixer.Fix1(text, false, false);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
