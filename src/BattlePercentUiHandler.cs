/*
 * Shows the battle's total damage, taken from BattleManager with argument true, in the attached
 * text mesh, but only when updateNumbers runs while battle mode is on and test mode is off.
 */
using UnityEngine;

public class BattlePercentUiHandler : MonoBehaviour {

	tk2dTextMesh text;
	// Use this for initialization
	void Start () {
		text = this.GetComponent <tk2dTextMesh> ();
	}

	void updateNumbers(){
		if ( !GameManager.Instance.testMode && GameManager.Instance.battleMode ){
			 text.text = BattleManager.Instance.getTotalDamage(true) + "";
		}
	} 

}
