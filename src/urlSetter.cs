/*
 * UpdateUrl hides the input field and this object by zero scale. It then stores the field's text
 * under URL_MASTER in PlayerPrefs and writes it to disk.
 */
using UnityEngine;
using UnityEngine.UI;

public class urlSetter : MonoBehaviour {
	public InputField urlField;

    // Use this for initialization
    void Start()
    {
    }

	public void UpdateUrl()
	{
		urlField.gameObject.transform.localScale = Vector3.zero;

		transform.localScale = Vector3.zero;
		PlayerPrefs.SetString("URL_MASTER", urlField.text);
        PlayerPrefs.Save ();
	}
}
