using UnityEngine;

/// <summary>
/// Selection state of a plank in tower editing; a selected plank is tinted.
/// </summary>
public class woodSelectManager : MonoBehaviour {

	public bool selected;
	public Color selectedColor = new Color (0.55f, 1f, 0.55f, 1f);

	public void select(){
		selected = true;
		tint (selectedColor);
	}

	public void unSelect(){
		selected = false;
		tint (Color.white);
	}

	void tint(Color color){
		SpriteRenderer sr = GetComponent<SpriteRenderer> ();
		if (sr != null)
			sr.color = color;
	}
}
