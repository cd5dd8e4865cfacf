/*
 * Drives a daily-missions dialog with three mission cards. setMissions renders each
 * DailyMissionTemp onto its card (title, progress bar and chest sprite by level, or the cooldown
 * face) and refreshes the points bar. The claim buttons run aclaimProccess, which plays a claim
 * animation, sends a claim request when the mission has a message id, puts the mission into
 * cooldown, re-renders the cards and adds the mission level to currentPoint. The renew buttons
 * send a renew request and show the card again in its callback. The singleton is resolved lazily
 * from the object named "MissionsDialog".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Per-mission state; count and done stay consistent only when they are written through setCount.
/// </summary>
public class DailyMissionTemp{
	public int missionID;

	/// <summary>
	/// -1 marks a mission with no message to claim; in that case aclaimProccess skips the claim
	/// request.
	/// </summary>
	public int messageID = -1;

	public int coolDownEndTime;
	public int count;
	public string missionName;
	public int totalCount;
	public int missionLvl;
	public bool done;

	public bool inCoolDown;

	public message msgObj;


	/// <summary>
	/// Clamps count to totalCount and sets done once it is reached. With totalCount 5, setCount(7)
	/// stores 5 and sets done to true, while setCount(3) stores 3 and sets done to false.
	/// </summary>
	public void setCount(int count){
		this.count = count;
		if (this.count >= totalCount) {
			this.count = totalCount;
			done = true;
		} else {
			done = false;
		}
	}
}



public class MissionsHandler : MonoBehaviour {

	/// <summary>
	/// Upper bound for currentPoint and the max of the points bar.
	/// </summary>
	public int totalPoints = 10;

	public GameObject[] missionCards;
	public GameObject[] missionCardsCoolDown;

	/// <summary>
	/// Holds each card's position, recorded when its claim starts; sized for three cards.
	/// </summary>
	private Vector3[] initPosC1 = new Vector3[3];

	public int currentPoint = 0;



	public List<DailyMissionTemp> MissionsList = new List<DailyMissionTemp>();

	/// <summary>
	/// Cached on first access. The getter looks up "MissionsDialog" and throws if that object is
	/// missing.
	/// </summary>
	private static MissionsHandler instance;
	public static MissionsHandler Instance
	{
		get { return instance ?? (instance = GameObject.Find ("MissionsDialog").GetComponent<MissionsHandler>()); }
	}

	public bool reseting = false;

	void Start () {
		
	}

	
	// Update is called once per frame
	void Update () {
		// Pressing J rebinds the second card's two animators, returning them to their default
		// state.
		if (Input.GetKeyDown ("j")) {
			missionCards[1].transform.Find("Card").GetComponent <Animator>().Rebind();
			missionCards[1].transform.Find("Card/chest_icon").GetComponent <Animator>().Rebind();
		}
	}

	/// <summary>
	/// Plays the cooldown face's use_gem trigger and waits half a second. It then reactivates the
	/// card and rebinds its Animator so the card restarts from its default state.
	/// </summary>
	IEnumerator useGemForMission(int index){
		missionCards[index].transform.Find ("Cooldown").GetComponent<Animator> ().SetTrigger ("use_gem");
		yield return new WaitForSeconds (0.5f);
		missionCards [index].transform.Find ("Card").gameObject.SetActive (true);
		missionCards [index].transform.Find ("Card").GetComponent<Animator> ().Rebind ();
	}

	/// <summary>
	/// Writes max before now and sets fillable. The two children of pointChestHolder swap between x
	/// 88.35 and 588.35: when currentPoint reaches totalPoints, child 0 takes 88.35; otherwise
	/// child 1 does.
	/// </summary>
	public void checkForPoints(){

		transform.Find ("Points/pointChestHolder/Points Bar").GetComponent <barHandler>().max = totalPoints;
		transform.Find("Points/pointChestHolder/Points Bar").GetComponent <barHandler>().fillable = true;
		transform.Find("Points/pointChestHolder/Points Bar").GetComponent <barHandler>().now = currentPoint;
		transform.Find("Points/pointChestHolder/Points Bar/progress_description (1)").GetComponent <tk2dTextMesh>().text = currentPoint + "/" + totalPoints;

		if (currentPoint >= totalPoints) {
			transform.Find ("Points/pointChestHolder").transform.GetChild (0).transform.localPosition = new Vector3 (88.35f, 1.21f);
			transform.Find ("Points/pointChestHolder").transform.GetChild (1).transform.localPosition = new Vector3 (588.35f, 1.21f);
		} else {
			transform.Find ("Points/pointChestHolder").transform.GetChild (0).transform.localPosition = new Vector3 (588.35f, 1.21f);
			transform.Find ("Points/pointChestHolder").transform.GetChild (1).transform.localPosition = new Vector3 (88.35f, 1.21f);
		}
	}

	/// <summary>
	/// Sends a request only when RewardManager holds a big-chest message. It passes 0 as the last
	/// argument, where mission claims pass missionLvl.
	/// </summary>
	public void claimPointChest(){
		if (RewardManager.Instance.missionBigChest != null) {
			WebServiceUtil.sendClaimMessageRequest (GameManager.Instance, RewardManager.Instance.missionBigChest.messageId, RewardManager.messageType.missionChest, RewardManager.Instance.missionBigChest, null, 0);
		}
	}

	/// <summary>
	/// dailymissions needs at least missionCards.Length entries, in the same order as the cards.
	/// Any card not in cooldown sets GameManager.missionAvailable, and this method only ever sets
	/// it to true.
	/// </summary>
	public void setMissions( List<DailyMissionTemp> dailymissions , bool active = false){



		for (int i =0 ; i < missionCards.Length ; i++) {

			if(!dailymissions[i].inCoolDown){
				GameManager.Instance.missionAvailable = true;

				if(dailymissions[i].done){

					missionCards [i].transform.Find ("Card/chest_icon").GetComponent <Animator>().SetTrigger("avail");

					missionCards [i].transform.Find ("Card/sparkle").gameObject.SetActive(true);
				}else{
					missionCards [i].transform.Find ("Card/chest_icon").GetComponent <Animator>().Rebind();
					missionCards [i].transform.Find ("Card/sparkle").gameObject.SetActive(false);
				}
				
				missionCards [i].transform.Find ("Card").gameObject.SetActive(true);

				// With active set to true, an available card's Cooldown child is not hidden;
				// aclaimProccess re-renders with true.
				if(!active){
					missionCards [i].transform.Find ("Cooldown").gameObject.SetActive(false);
				}
				// For right-to-left languages the name goes through FixedPersian; for others it
				// goes through WordWrap. Both calls pass 20.
				missionCards [i].transform.Find ("Card/title/title").GetComponent <tk2dTextMesh>().text = LanguageManager.Instance.IsRTL() ? PersianParser.FixedPersian(dailymissions [i].missionName,20) : PersianParser.WordWrap(dailymissions [i].missionName,20);
				missionCards [i].transform.Find ("Card/Bar Holder/progress_description").GetComponent <tk2dTextMesh>().text = dailymissions [i].count + "/" + dailymissions [i].totalCount;
				
				missionCards [i].transform.Find ("Card/Bar Holder").GetComponent <barHandler>().setMax (dailymissions [i].totalCount , false);
				
				// The bar is given the remaining amount, not the progress. For example, totalCount
				// 10 and count 4 gives 5.99, and a finished mission lands at -0.01.
				missionCards [i].transform.Find ("Card/Bar Holder").GetComponent <barHandler>().now = dailymissions [i].totalCount - dailymissions [i].count - 0.01f;

				// Sprite selection is cumulative: level 1 uses sprite 4, level 2 shows lvl2 with
				// sprite 5, and level 3 or more shows lvl2 and lvl3 and ends on sprite 12. This
				// method only activates the lvl badges.
				if(dailymissions[i].missionLvl == 1){
					missionCards [i].transform.Find ("Card/chest_icon").GetComponent <tk2dSprite>().SetSprite(4);
				}

				if(dailymissions[i].missionLvl > 1){
					missionCards [i].transform.Find ("Card/lvl2").gameObject.SetActive(true);
					missionCards [i].transform.Find ("Card/chest_icon").GetComponent <tk2dSprite>().SetSprite(5);
				}
				
				if(dailymissions[i].missionLvl > 2){
					missionCards [i].transform.Find ("Card/lvl3").gameObject.SetActive(true);
					missionCards [i].transform.Find ("Card/chest_icon").GetComponent <tk2dSprite>().SetSprite(12);
				}

			}else{
				missionCards [i].transform.Find ("Card").gameObject.SetActive(false);
				missionCards [i].transform.Find ("Cooldown").gameObject.SetActive(true);
				
				
				
				
			}
		}

		// Same points-bar update as in checkForPoints.
		transform.Find ("Points/pointChestHolder/Points Bar").GetComponent <barHandler>().max = totalPoints;



		transform.Find("Points/pointChestHolder/Points Bar").GetComponent <barHandler>().fillable = true;
		transform.Find("Points/pointChestHolder/Points Bar").GetComponent <barHandler>().now = currentPoint;
		transform.Find("Points/pointChestHolder/Points Bar/progress_description (1)").GetComponent <tk2dTextMesh>().text = currentPoint + "/" + totalPoints;

		if (currentPoint >= totalPoints) {
			transform.Find ("Points/pointChestHolder").transform.GetChild (0).transform.localPosition = new Vector3 (88.35f, 1.21f);
			transform.Find ("Points/pointChestHolder").transform.GetChild (1).transform.localPosition = new Vector3 (588.35f, 1.21f);
		} else {
			transform.Find ("Points/pointChestHolder").transform.GetChild (0).transform.localPosition = new Vector3 (588.35f, 1.21f);
			transform.Find ("Points/pointChestHolder").transform.GetChild (1).transform.localPosition = new Vector3 (88.35f, 1.21f);
		}



	}
	
	
	
	

	
	/// <summary>
	/// Each claim button acts only when its mission is done, and aclaimProccess checks done again
	/// once it starts.
	/// </summary>
	public void aclaimRewardC1(){
		if(MissionsList[0].done){
			StartCoroutine(aclaimProccess(0));
		}
	}


	public void aclaimRewardC2(){
		if(MissionsList[1].done){
			StartCoroutine(aclaimProccess(1));
		}
	}

	
	public void aclaimRewardC3(){
		if(MissionsList[2].done){
			StartCoroutine(aclaimProccess(2));
		}
	}
	
	/// <summary>
	/// Renewal applies only to a mission in cooldown; the card animation runs from the request's
	/// callback.
	/// </summary>
	public void renewRewardC1(){

		if (MissionsList [0].inCoolDown) {
			GameManager.Instance.sendRenewMissionRequest(MissionsList[0].missionID , delegate { StartCoroutine (useGemForMission (0));});
		}
		
		
	}
	
	public void renewRewardC2(){
		if (MissionsList [1].inCoolDown) {

			GameManager.Instance.sendRenewMissionRequest(MissionsList[1].missionID , delegate { StartCoroutine (useGemForMission (1));});
		}

	}
	
	public void renewRewardC3(){
		
		if (MissionsList [2].inCoolDown) {
			GameManager.Instance.sendRenewMissionRequest(MissionsList[2].missionID , delegate { StartCoroutine (useGemForMission (2));});
		}

	}


	
	/// <summary>
	/// Steps run in this order: record the position, trigger the claim animation, show the cooldown
	/// card after 0.5 s, send the claim after 1 s more, then mark cooldown, re-render and add
	/// points. coolDownEndTime becomes missionLvl times 7200, so level 2 gives 14400.
	/// </summary>
	IEnumerator aclaimProccess(int i){
		if (MissionsList [i].done) {
				
			initPosC1[i] = missionCards [i].transform.Find ("Card").transform.position;

			missionCards[i].transform.Find("Card").GetComponent <Animator>().SetTrigger("claim");
			
			yield return new WaitForSeconds (0.5f);
			missionCardsCoolDown [i].SetActive(true);
			yield return new WaitForSeconds (1f);
			
			if(MissionsList[i].messageID != -1){
				WebServiceUtil.sendClaimMessageRequest(GameManager.Instance , MissionsList[i].messageID , RewardManager.messageType.dailyMissionReward , MissionsList[i].msgObj, null, MissionsList[i].missionLvl);
			}
			
			MissionsList[i].inCoolDown = true;
			MissionsList[i].coolDownEndTime = MissionsList[i].missionLvl * 7200;
			
			
			
			setMissions(MissionsList , true);
			


			// Points grow by the mission level and are capped at totalPoints. For example, with 9
			// of 10 points, a level 3 mission gives 12, which is cut to 10.
			currentPoint += MissionsList[i].missionLvl;

			currentPoint = Mathf.Min(currentPoint , totalPoints ); // for safety in ui

			checkForPoints();
		}
	}
	
}
