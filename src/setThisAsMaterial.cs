/*
 * Material picker button. UpdateAvailable tints it while its material level is 0. setThis makes it
 * the selected build material once unlocked, and setThat applies its matIndex to every selected
 * plank.
 */
using UnityEngine;
using System.Linq;

public class setThisAsMaterial : MonoBehaviour
{
	public int matIndex;
	public GameObject select;
	private GameManager gm;

	// Use this for initialization
	void Start ()
	{
		gm = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
	}

	public void UpdateAvailable ()
	{
		// The tint has alpha 134 of 255, so a locked material looks faded next to the white
		// unlocked ones.
		Color tempColor1 = new Color32 (52 + 32, 52 + 25, 52 + 25, 255 - 121);
		if (gm.getMaterialLevelByIndex(matIndex)==0) {
			GetComponent<tk2dSprite> ().color = tempColor1;
		} else {
			GetComponent<tk2dSprite> ().color = (Color.white);
		}
	}

	void setThis ()
	{
		// A material at level 0 cannot be selected, so nothing moves.
		if (gm.getMaterialLevelByIndex(matIndex) > 0) {
		// Every child of the parent, this one included, drops to y -2.8; then only this one rises
		// to y 1 and the select marker moves onto it.
		foreach (Transform sibling in transform.parent) {
			sibling.transform.localPosition = new Vector3 (sibling.localPosition.x, -2.80f, 0f);
		}
		gm.selectedMaterialIndex = matIndex;
		transform.localPosition = new Vector3 (transform.localPosition.x, 1, 0f);
		select.transform.position = transform.position; 
		}

	}

	void setThat ()
	{
		// Entries for destroyed planks compare equal to null in Unity, so they are dropped before
		// the loop reads components.
		GameManager.Instance.woods = GameManager.Instance.woods.Where (t => t != null).ToList ();
		for (int i = 0; i < GameManager.Instance.woods.Count; i++) {
			// Each selected plank is unselected, switched to this material by its two end
			// coordinates, and then the woods are refreshed.
			if (GameManager.Instance.woods [i].transform.GetComponentInChildren<woodSelectManager> ().selected) {
				woodSelfManager temp = GameManager.Instance.woods [i].GetComponent<woodSelfManager> ();
				GameObject.Find ("Managers").GetComponent<dotSelectionManager> ().UnselectLast ();
				GameManager.Instance.changeMaterialOfSelectedToThis (temp, temp.intX1, temp.intY1, temp.intX2, temp.intY2, matIndex);
				GameManager.Instance.refreshwoods ();
			}
		}


	}


}
