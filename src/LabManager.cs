/*
 * Keeps one lab timer alive across scene loads and refreshes the lab and mission UI each time
 * updateTimer is called. Start looks up its UI objects by name, so they must exist when it runs.
 * Each updateTimer call counts the lab and up to three mission cooldowns down by one. When a
 * running upgrade reaches zero, it finishes the upgrade and asks GameManager to reload the
 * profile, weapons and messages.
 */
using UnityEngine;

public class LabManager : MonoBehaviour{

	private static LabManager instance;

	public bool labOnTheGo;
	public LabItemType upgradeType;
	public int timerTickInSeconds;
	public int updateDurationInSeconds;
	public WeaponManager.WeaponType updatingWeapon;
	public MaterialManager.MaterialType updatingMaterial;

	public tk2dTextMesh labTimerText;
	public LabHandler labHandler;
	private barHandler bar;
	private tk2dTextMesh gemTxt;
	private tk2dSprite updatingSprite;

	public enum LabItemType{
		Weapon,Material
	}

	/// <summary>
	/// The first instance survives scene loads; any later copy destroys its own GameObject.
	/// </summary>
	void Awake(){
		if(instance == null){
			DontDestroyOnLoad(gameObject);
			instance = this;
		}else if(instance != this){
			Destroy(gameObject);
		}
	}

	public static LabManager Instance{
		get{
			// If read before Awake, falls back to the LabManager on the object named GameManager.
			return instance ?? (instance = GameObject.Find("GameManager").GetComponent<LabManager>());
		}
	}

	void Start(){

		GameObject labDialog = GameObject.Find("LabDialog");
		labTimerText = GameObject.Find("labTimerText").GetComponent<tk2dTextMesh>();
		labHandler = labDialog.GetComponentInChildren<LabHandler>();
		bar = GameObject.Find("labBar").GetComponent<barHandler>();
		gemTxt = GameObject.Find ("gemToFinishLabGemText").GetComponent<tk2dTextMesh> ();
		updatingSprite = GameObject.Find ("inLabSlot").GetComponent<tk2dSprite>();
	}

	/// <summary>
	/// Resolves one name against both enums; upgradeType decides which result is shown, and an
	/// unknown material name gives none.
	/// </summary>
	public void setUpdatingTypeByName(string name){

		updatingWeapon = WeaponManager.getWeaponTypeByName (name);
		updatingMaterial = MaterialManager.getMaterialTypeByName (name);

	}

	public void updateTimer(){

		// update mission cool down time
		for (int i=0; i<MissionsHandler.Instance.MissionsList.Count; i++) {

			// Only the first three missions (indices 0 to 2) get their cooldown cards updated.
			if(i>2){
				break;
			}

			DailyMissionTemp missionCheck = MissionsHandler.Instance.MissionsList[i];
			if(missionCheck.inCoolDown && missionCheck.coolDownEndTime>0){
				MissionsHandler.Instance.missionCards[i].transform.Find("Cooldown/cooldown/time").GetComponent<tk2dTextMesh>().text = GameManager.Instance.stilizeTime(missionCheck.coolDownEndTime, true);
				MissionsHandler.Instance.missionCards[i].transform.Find("Cooldown/gemButton/gemToRenew").GetComponent<tk2dTextMesh>().text = RewardManager.Instance.missionRenewCost + "";
				missionCheck.coolDownEndTime--;
			}	
		}

		// Stops at zero: from 1 it reaches 0, and completion runs in this same call. The -1 set on
		// completion is left as is.
		timerTickInSeconds -= timerTickInSeconds>0?1:0;

		gemTxt.text = "" + GameManager.Instance.getRequiredGemForTime (timerTickInSeconds);
		labTimerText.text = GameManager.Instance.stilizeTime(timerTickInSeconds, true);

		
		if(labOnTheGo){
			if(upgradeType == LabItemType.Weapon){
				 


				updatingSprite.spriteId = WeaponManager.Instance.getSpriteIdForWeapon(updatingWeapon);
				updatingSprite.gameObject.transform.localScale = Vector3.one;

			}else{

				updatingSprite.spriteId = MaterialManager.getMaterialSpriteId((int)updatingMaterial);
				updatingSprite.gameObject.transform.localScale = Vector3.one;
			}

			bar.now = timerTickInSeconds;
			bar.max = updateDurationInSeconds;
			gemTxt.text = GameManager.Instance.getRequiredGemForTime (timerTickInSeconds) + "";
			gemTxt.gameObject.transform.parent.localScale = Vector3.one;


		}else{
			
			// When no upgrade is running, the slot sprite and gem panel are hidden by zero scale.
			updatingSprite.gameObject.transform.localScale = Vector3.zero;
			gemTxt.gameObject.transform.parent.localScale = Vector3.zero;
		}

		// refresh profile
		if(labOnTheGo && timerTickInSeconds == 0){

			labOnTheGo = false;

			// Marks the finished state so the zero check cannot fire again.
			timerTickInSeconds = -1;

			// in material lab call add material level before sending request
			if(upgradeType == LabItemType.Material){
				// The material level is raised locally before the refresh requests go out.
				GameManager.Instance.matLevels[(int)updatingMaterial] = GameManager.Instance.matLevels[(int) updatingMaterial] + 1;
			}

			// now refresh profile
			GameManager.Instance.StartCoroutine(GameManager.Instance.sendGetLiteProfileRequest());
		
			GameManager.Instance.StartCoroutine(GameManager.Instance.sendGetWeaponsRequest());
			
			GameManager.Instance.StartCoroutine(GameManager.Instance.sendGetMessagesRequestWithDelay("message"));

		}
	}
}
