/*
 * Handles the match-making buttons and the return home. When the player lacks the gold a match
 * costs at the current town hall level, the gem dialog opens with a callback that sends the
 * request; otherwise the request goes out at once. checkForShield resets the attack UI, then
 * either shows the shield dialog or goes on to MatchNewMake. endMatchMaking restores city state,
 * and three seconds later cityMaker swaps the enemy objects back for the player's own before
 * switching to city mode.
 */
using UnityEngine;
using System.Collections;

public class matchMakingButtonHandler : MonoBehaviour {
	
	public GameManager gm;
	
	void Start () {
		gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}
	/// <summary>
	/// The true flag goes to sendMatchMakingRequest only on the gem path. Example: a match costs
	/// 500 at this town hall level and the player has 300, so the gem dialog asks for the gems
	/// covering the missing 200 gold.
	/// </summary>
	void MatchMake(){
		if(gm.currentGold < gm.sd.goldsForMatch[gm.townHallLevel]){
			GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemToGoldDialog(()=>{gm.attackMode = false; gm.attackTimer = 20; gm.sendMatchMakingRequest(true, false); gm.attackMode = false; },gm.getRequiredGemForGold(gm.sd.goldsForMatch[gm.townHallLevel] - gm.currentGold), false);
		}else{
			gm.attackMode = false; gm.attackTimer = 20; gm.sendMatchMakingRequest(false, false);
		}
		
	}
	
	void checkForShield(){
	
		// Calls goToTowerEditMode only while towerEditingMode is set. It then moves the thrower,
		// tints the left attack slot red and the right one grey, and hides every dialog.
		if(GameManager.Instance.towerEditingMode){ GameManager.Instance.goToTowerEditMode(); }
		GameObject.Find("throwerPos").transform.position = new Vector3(-327f, 90.7f, 0);
		GameObject.Find("leftPositionAttack").GetComponent<tk2dSlicedSprite>().color = new Color32(255,52,52,255);
		GameObject.Find("rightPositionAttack").GetComponent<tk2dSlicedSprite>().color = new Color32(135,135,135,255);
		GameObject.Find("InterfaceManager").GetComponent<displayMenu>().hideAllDialogs();
		
		// A shield timer above 5 stops here: the shield dialog's totals are set to 0.5, panning is
		// disabled and dark is set. At 5 or below, match making proceeds immediately.
		if(gm.shieldTimer > 5){
			GameObject.Find("shieldDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
			GameObject.Find("shieldDialog").GetComponent<ui_availibility_handler>().totalY = 0.5f;
			gm.enablePan = false;
			gm.dark = true;
		}else{ 
			MatchNewMake();
		}
	}
	void MatchNewMake(){
		// When the attack chest count is exactly 20, the chest claim is sent instead of a match
		// request.
		if(RewardManager.Instance.attackChestNumber == 20){
			WebServiceUtil.sendClaimMessageRequest(GameManager.Instance, RewardManager.Instance.attackChestmsg.messageId, RewardManager.messageType.attackChest, RewardManager.Instance.attackChestmsg, null, 0);
		}else{
					
			// Tutorial mode blocks match making. The token is reset to the literal NAN before each
			// new request.
			if(!gm.toutorialMode){
				gm.attackMode = false; gm.attackTimer = 20; 
				gm.matchMakingToken = "NAN";
				if(gm.currentGold < gm.sd.goldsForMatch[gm.townHallLevel]){
					GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemToGoldDialog(()=>{gm.sendMatchMakingRequest(true, false); gm.attackMode = false;},gm.getRequiredGemForGold(gm.sd.goldsForMatch[gm.townHallLevel] - gm.currentGold), false);
				}else{
					gm.sendMatchMakingRequest(false, false);
				}
			}
		}
	}
	
	public void endMatchMaking(){
		gm.visitMode = false;
		gm.enablePan = true;
		gm.cameraSetting.enabled = true;
		gm.dark = false;
		gm.targetToTowerSky();
		gm.cloudOn();
		gm.attackMode = false;
		gm.battleMode = false;
		StartCoroutine(cityMaker());
	}
	
	void goToTowerEditing(){
		if(!gm.toutorialMode){
			gm.goToTowerEditMode();
		}
	}
	void goToCityMode(){
		if(!gm.toutorialMode){
		gm.goToCityMode(false);
		}
	}
	/// <summary>
	/// Static, so it runs without an instance. It destroys every building whose BuildingHandler
	/// index is -1, clears the dot selection, then returns to city mode outside the tutorial.
	/// </summary>
	public static void goToCityModeAfterEdit(){
		GameManager gm = GameManager.Instance;
		foreach(GameObject select in GameObject.FindGameObjectsWithTag("building")){
			if( select.GetComponent<BuildingHandler>().index == -1){
				Destroy(select);
			}
		}
		GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
		GameObject.Find("InterfaceManager").GetComponent<dotSystemMaker>().unselectAll();
		if(!gm.toutorialMode){
			gm.goToCityMode(false);
		}
	}
	
	/// <summary>
	/// After three seconds, destroys the enemy woods, buildings and blocks and clears those lists
	/// so their stale references are not destroyed again. It then reactivates the player's own
	/// woods, buildings and blocks.
	/// </summary>
	IEnumerator cityMaker(){
		yield return new WaitForSeconds(3f);
			if(gm.enemyWoods.Count > 0){
				for (int i = 0; i < gm.enemyWoods.Count; i++){
					Destroy(gm.enemyWoods[i]);
				}
				gm.enemyWoods.Clear();
			}
			if(gm.enemyBuildings.Count > 0){
				for (int i = 0; i < gm.enemyBuildings.Count; i++){
					Destroy(gm.enemyBuildings[i]);
				}
				gm.enemyBuildings.Clear();
			}
			if(gm.enemyBlocks.Count > 0){
				for (int i = 0; i < gm.enemyBlocks.Count; i++){
					Destroy(gm.enemyBlocks[i]);
				}
				gm.enemyBlocks.Clear();
			}
			for (int i = 0; i < gm.woods.Count; i++){
					gm.woods [i].SetActive(true);	
			}
			for (int i = 0; i < gm.buildings.Count; i++){
				gm.buildings [i].SetActive(true);
			}
			for (int i = 0; i < gm.blocks.Count; i++){
				gm.blocks [i].SetActive(true);
			}
		gm.goToCityMode(true);
		gm.cloudOff();
	}
	
	void startAttack(){
		gm.attackTimer = 0;
	}
	void EndBattle(){
	gm.battleTimer = 0;
	}

}
