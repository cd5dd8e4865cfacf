/*
 * Fills ten profile text meshes from GameManager fields, so the array must hold at least ten
 * entries. The nickname is run through PersianParser before display.
 */
using UnityEngine;

public class profileDialogHandler : MonoBehaviour {
	public tk2dTextMesh[] valTextMeshs;
	GameManager gm;
	void Start () {
		gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}
	public void UpdateProfileDialog(){ 
		// The XP limit is 50 per level up to level 200 and grows by 500 per level after that.
		// Example: level 200 needs 10000, and level 201 needs (2 × 500) + 9950 = 10950.
		int xpLimitExp = gm.currentLevel <= 200 ? gm.currentLevel * 50 : ((gm.currentLevel - 199) * 500 + 9950); 
		valTextMeshs[0].text = gm.currentLevel + string.Empty; 
		valTextMeshs[1].text = gm.xp + "/" + xpLimitExp ;  
		valTextMeshs[2].text = gm.totalLoot + string.Empty;  
		valTextMeshs[3].text = gm.totalRating + string.Empty; 
		valTextMeshs[4].text = gm.advisingCode + string.Empty;  
		valTextMeshs[5].text = gm.email + string.Empty;  
		valTextMeshs[6].text = gm.winDefences + string.Empty;  
		valTextMeshs[7].text = gm.winAttacks + string.Empty;  
		valTextMeshs[8].text = gm.totalGamePlayed + string.Empty; 
		valTextMeshs[9].text = PersianParser.FixedPersian(gm.nickName + string.Empty);
	}
}
