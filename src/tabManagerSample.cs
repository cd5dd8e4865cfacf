/*
 * Toggles the shop between the "gems" and "avatars" children of shopPositioner, resizes the parent
 * scroll area to fit the shown set, and tints the tab sprites: this object white, its sibling
 * gray.
 */
using UnityEngine;

public class tabManagerSample : MonoBehaviour {
	
	public void ShowGems () {
		GameObject shopPositioner = GameObject.Find ("shopPositioner");
		shopPositioner.transform.Find ("avatars").gameObject.SetActive (false);
		shopPositioner.transform.Find ("gems").gameObject.SetActive (true);

		Transform temp = shopPositioner.transform.Find("gems");
		if (temp.childCount > 0) {
			// Content length is 1.2 times the x distance between the first and last child; items
			// spanning x 25 to 235 give 252. An empty set leaves the length unchanged.
			shopPositioner.GetComponentInParent <tk2dUIScrollableArea> ().ContentLength = (temp.GetChild(temp.childCount-1).transform.position.x - temp.GetChild(0).position.x) * 1.2f;
		}
		// ShowGems grays sibling index 1 and ShowAvatars grays index 0, which assumes the gem tab
		// is sibling 0 and the avatar tab is sibling 1.
		transform.parent.GetChild (1).GetComponent <tk2dSprite>().color = Color.gray;
		GetComponent <tk2dSprite>().color = Color.white;


	}

	public void ShowAvatars () {

		GameObject shopPositioner = GameObject.Find ("shopPositioner");
		shopPositioner.transform.Find ("avatars").gameObject.SetActive (true);
		shopPositioner.transform.Find ("gems").gameObject.SetActive (false);
	
		Transform temp = shopPositioner.transform.Find("avatars");

		if (temp.childCount > 0) {

			shopPositioner.GetComponentInParent <tk2dUIScrollableArea> ().ContentLength = (temp.GetChild(temp.childCount-1).transform.position.x - temp.GetChild(0).position.x) * 1.2f;
		}
		
		transform.parent.GetChild (0).GetComponent <tk2dSprite>().color = Color.gray;
		GetComponent <tk2dSprite>().color = Color.white;
		
		
	}

}
