using UnityEngine;

/// <summary>
/// The seconds label over a weapon that goes off after a countdown. StartTimer runs it down from
/// timer; pause holds it; at zero it hides itself.
/// </summary>
public class WPCountDown : MonoBehaviour {

	public float timer;
	public bool pause;
	bool running;

	public void StartTimer(){
		running = true;
	}

	void Update () {
		// Stays upright whatever the weapon's rotation.
		transform.rotation = Quaternion.identity;
		if (!running || pause)
			return;
		timer -= Time.deltaTime;
		tk2dTextMesh text = GetComponent<tk2dTextMesh> ();
		if (text != null)
			text.text = Mathf.CeilToInt (Mathf.Max (0, timer)) + "";
		if (timer <= 0) {
			running = false;
			gameObject.SetActive (false);
		}
	}
}
