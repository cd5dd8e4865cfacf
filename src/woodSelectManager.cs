using UnityEngine;

/// <summary>
/// Selection state of a plank in tower editing; a selected plank is tinted.
/// </summary>
public class woodSelectManager : MonoBehaviour {

	public bool selected;
	public Color selectedColor = new Color (0.55f, 1f, 0.55f, 1f);

	public void select(){
		selected = true;
		GetComponent<SpriteRenderer> ().color = selectedColor;
	}

	public void unSelect(){
		selected = false;
		GetComponent<SpriteRenderer> ().color = Color.white;
	}
}
