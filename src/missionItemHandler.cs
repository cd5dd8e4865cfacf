/*
 * Renders one daily mission slot in a filled, blank or locked state and claims its reward.
 * updateMissionUi writes Persian-shaped title and progress text, picks the chest sprite from
 * chestSize and feeds the progress bar. It lights the sparkle only when the mission is complete.
 * The blank and locked states hide the content and reset messageId to -1, which turns claimMessage
 * into a no-op.
 */
using UnityEngine;

public class missionItemHandler : MonoBehaviour {
	public int missionIndex;
	public int missionId;
	public int messageId = -1;
	public string missionName = string.Empty;
	public string title;
	public int max;
	public int now;
	public message msgObj;
	public int gemReward;
	public int xpReward;
	public int chestSize;

	public void updateMissionUi(){
		GameManager.Instance.missionAvailable = true;
		transform.Find("title").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(title);
		transform.Find("progress_description").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(now + "/" + max);
		// chestSize 1 and 2 each map to their own sprite id; any other value falls through to a
		// third.
		transform.Find("chest_icon").GetComponent<tk2dSprite>().SetSprite(  chestSize == 1 ? 4 : (chestSize == 2? 5: 12));
		transform.Find("progress").GetComponent<barHandler>().fillable = true;
		transform.Find("progress").GetComponent<barHandler>().now = now;
		transform.Find("progress").GetComponent<barHandler>().max = max;
		transform.Find("chest_icon").transform.localScale = new Vector3(0.6f, 0.6f, 1);
		// Example: 5 of 5 shows the sparkle in white, while 4 of 5 hides it with a clear colour.
		if( now == max){
			transform.Find("sparkle").GetComponent<tk2dSprite>().color = Color.white;
		}else{
			transform.Find("sparkle").GetComponent<tk2dSprite>().color = Color.clear;
		}
    }
	
	public void updateMissionUiAsBlank(){
		transform.Find("title").gameObject.SetActive(false);
		transform.Find("progress_description").GetComponent<tk2dTextMesh>().text = string.Empty;
		transform.Find("chest_icon").gameObject.SetActive(false);
		transform.Find("progress").gameObject.SetActive(false);
		messageId = -1;
		transform.Find("sparkle").GetComponent<tk2dSprite>().color = Color.clear;
	}
	
	/// <summary>
	/// Unlike the blank state, the locked state keeps the chest icon active and swaps it to a
	/// different sprite.
	/// </summary>
	public void updateMissionUiAsLock(){
		transform.Find("title").gameObject.SetActive(false);
		transform.Find("progress_description").GetComponent<tk2dTextMesh>().text = string.Empty;
		transform.Find("chest_icon").GetComponent<tk2dSprite>().SetSprite(16);
		transform.Find("progress").gameObject.SetActive(false);
		messageId = -1;
		transform.Find("sparkle").GetComponent<tk2dSprite>().color = Color.clear;
	}
	
	public void claimMessage(){
		// A messageId of -1 marks a slot with nothing to claim.
		if( messageId != -1 ){
			WebServiceUtil.sendClaimMessageRequest(GameManager.Instance, messageId, RewardManager.messageType.dailyMissionReward, msgObj, null, 0 );
		}
	}
}
