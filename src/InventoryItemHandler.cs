/*
 * Fills one inventory slot's child widgets from a weapon type, a value and a count.
 */
using UnityEngine;

public class InventoryItemHandler : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Needs children named Icon, Value and Count that carry tk2dSprite or tk2dTextMesh components.
	/// A count of 3 shows "X3" and a value of 250 shows "250".
	/// </summary>
	public void updateUI(int value, WeaponManager.WeaponType type,int count) {
		
		Transform icon = this.gameObject.transform.FindChild("Icon");
		Transform valueText = this.gameObject.transform.FindChild("Value");
		Transform countText = this.gameObject.transform.FindChild("Count");
		
		tk2dSprite iconTex = icon.GetComponent<tk2dSprite>();
		iconTex.SetSprite(WeaponManager.Instance.getSpriteIdForWeapon(type));
		tk2dTextMesh valTxt = valueText.GetComponent<tk2dTextMesh>();
		tk2dTextMesh countTxt = countText.GetComponent<tk2dTextMesh>();
		
		
		countTxt.text = "X"+count;
		
		
		valTxt.text = "" + value;
	}
}
