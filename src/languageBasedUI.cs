/*
 * Hides its own GameObject at start unless enableLang matches the LanguageManager's current
 * language.
 */
using UnityEngine;

public class languageBasedUI : MonoBehaviour {
	public LanguageManager.LanguageEnum enableLang;
	
	void Start () {
		if(enableLang != LanguageManager.Instance.CurrentLanguage){ 
		this.gameObject.SetActive(false);
		}
	}
	
	void Update () {
	
	}
}
