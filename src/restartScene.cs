using UnityEngine;

public class restartScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Fires only if this object has a collider. It reloads the active scene by index.
	/// </summary>
	void OnMouseDown() {
		Application.LoadLevel(Application.loadedLevel);
	}
}
