/*
 * Switches between the sibling Barracks and Inventory panels and tints the two tab sprites, white
 * for the chosen tab and gray for the other. The two flags stop a tab from rebuilding its panel
 * when it is clicked again; showing one tab re-arms the other.
 */
using UnityEngine;

public class TabManagerWeapons : MonoBehaviour {
	/// <summary>
	/// When barracks is true, ShowBarracks will rebuild. Both flags start true, so the first call
	/// of either tab always acts.
	/// </summary>
	private bool barracks = true;
	private bool inventory = true;

	public void ShowBarracks () {
		inventory = true;

		if (barracks) {


			transform.parent.Find ("Barracks").gameObject.SetActive (true);
			transform.parent.Find ("Inventory").gameObject.SetActive (false);

			// Rebuilds the weapon list and queue for GameManager's active barracks dialog each
			// time this tab is opened.
			WeaponManager.Instance.makeWeaponListForBuild (GameManager.Instance.activeBarracksDialog);
			WeaponManager.Instance.makeWeaponQueueUi(GameManager.Instance.activeBarracksDialog);


			transform.Find ("tab2").GetComponent <tk2dSprite>().color = Color.gray;
			transform.Find ("tab1").GetComponent <tk2dSprite>().color = Color.white;

			barracks = false;

		}
	}

	public void ShowInventory () {
		barracks = true;
		if (inventory) {
			WeaponManager.Instance.setInventoryWeapons ();
		
			transform.parent.Find ("Barracks").gameObject.SetActive (false);
			transform.parent.Find ("Inventory").gameObject.SetActive (true);

			transform.Find ("tab1").GetComponent <tk2dSprite>().color = Color.gray;
			transform.Find ("tab2").GetComponent <tk2dSprite>().color = Color.white;

			inventory = false;

		}
	}

}
