/*
 * Fills an opponent summary panel with the opponent's level, name, rating change and resource
 * counts, then swaps the league badge and avatar sprites. Zero-valued stone, metal and diamond
 * labels are shifted sideways. Nothing is stored, so each call overwrites whatever the previous
 * opponent showed.
 */
using UnityEngine;

public class attackDataUiHandler : MonoBehaviour {


	public tk2dTextMesh opLevel;
	public tk2dTextMesh opName;
	public tk2dTextMesh opLoot;
	public tk2dTextMesh opWinRat;
	public tk2dTextMesh opLosRat;
	public tk2dTextMesh opWood;
	public tk2dTextMesh opStone;
	public tk2dTextMesh opMetal;
	public tk2dTextMesh opRedDiamond;
	public tk2dTextMesh opBlueDiamond;
	public tk2dSprite leagueSprite;
	public tk2dTextMesh opNameInWinDialog;

	/// <summary>
	/// leagueLevel indexes GameManager's leagueSpriteNames directly, so it must be inside that
	/// array's range.
	/// </summary>
	public void updateOpNumbers(int level,string nikname,int leagueLevel,int goldStorageLoot,
	                            int goldMineLoot,int totalGoldLoot,int oilStorageLoot,int oilDrillLoot,int totalOilLoot,int winRat,int losRat,
	                            int wood,int stone,int metal,int blueDiamond,int redDiamond,int avatarId){
		opLevel.text = level + string.Empty;
		// Appending "" turns a null nickname into an empty string before the Persian text fix-up.
		opName.text = PersianParser.FixedPersian(nikname + "");
		// Signs are added here, so winRat 12 and losRat 8 display as "+12" and "-8".
		opWinRat.text = "+" + winRat + "";
		opLosRat.text = "-" + losRat + "";
		opWood.text = wood + "";
		opStone.text = stone + "";
		opMetal.text = metal + "";
		opRedDiamond.text = redDiamond + "";
		opBlueDiamond.text = blueDiamond + "";
		// Both sprites are looked up by scene object name; if no active object has that name, Find
		// returns null and GetComponent throws.
		tk2dSprite sp = GameObject.Find("oponentLeagueSprite").GetComponent<tk2dSprite>();
		int _id = sp.GetSpriteIdByName(GameManager.Instance.sd.leagueSpriteNames[leagueLevel]);
		GameObject.Find("oponentLeagueSprite").GetComponent<tk2dSprite>().SetSprite(_id);

		tk2dSprite avatarInMatchMakingSpriteSprite = GameObject.Find("avatarInMatchMakingSprite").GetComponent<tk2dSprite>();
		// PatchManager resolves the avatar id against this sprite's own collection, so the
		// returned id is only meaningful for it.
		int __id = PatchManager.Instance.getAvatarSpriteId(avatarInMatchMakingSpriteSprite,avatarId);
		avatarInMatchMakingSpriteSprite.SetSprite(__id);
		// A zero count moves the label to local x 25, otherwise it sits at 5.61; y and z are kept.
		// Wood is never moved.
		if (stone == 0) {
			Vector3 pos = opStone.transform.position;
			opStone.transform.localPosition = new Vector3(25f, opStone.transform.localPosition.y, opStone.transform.localPosition.z);
		} else {
			Vector3 pos = opStone.transform.position;
			opStone.transform.localPosition = new Vector3(5.61f, opStone.transform.localPosition.y, opStone.transform.localPosition.z);
		}
		if (metal == 0) {
			Vector3 pos = opMetal.transform.position;
			opMetal.transform.localPosition = new Vector3(25f, opMetal.transform.localPosition.y, opMetal.transform.localPosition.z);
		} else {
			Vector3 pos = opMetal.transform.position;
			opMetal.transform.localPosition = new Vector3(5.61f, opMetal.transform.localPosition.y, opMetal.transform.localPosition.z);
		}
		
		if (blueDiamond == 0) {
			Vector3 pos = opBlueDiamond.transform.position;
			opBlueDiamond.transform.localPosition = new Vector3(25f, opBlueDiamond.transform.localPosition.y, opBlueDiamond.transform.localPosition.z);
		} else {
			Vector3 pos = opBlueDiamond.transform.position;
			opBlueDiamond.transform.localPosition = new Vector3(5.61f, opBlueDiamond.transform.localPosition.y, opBlueDiamond.transform.localPosition.z);
		}

		// The red diamond label follows the same rule: redDiamond 0 sends it to x 25, while 4
		// keeps it at 5.61.
		if (redDiamond == 0) {
			Vector3 pos = opRedDiamond.transform.position;
			opRedDiamond.transform.localPosition = new Vector3(25f, opRedDiamond.transform.localPosition.y, opRedDiamond.transform.localPosition.z);
		} else {
			Vector3 pos = opRedDiamond.transform.position;
			opRedDiamond.transform.localPosition = new Vector3(5.61f, opRedDiamond.transform.localPosition.y, opRedDiamond.transform.localPosition.z);
		}
	}
}
