/*
 * When clicked, sends a daily-login claim request for this reward through WebServiceUtil, but only
 * while the reward's state is available.
 */
using UnityEngine;

public class MonthDailyLoginGiftHandler : MonoBehaviour {

	public int rewardId;
	public RewardManager.Reward me;
	
	void Start () {
	}
	
	void Update () {
	}
	
	public void rewardOnClick() {
		
		if (me.available == RewardManager.RewardIndex.available) {
			// Passes rewardId and this reward object, with null and 0 in the other arguments.
			WebServiceUtil.sendClaimMessageRequest(GameManager.Instance,rewardId,RewardManager.messageType.dailyLoginReward,null,me,0);


		}
	}
	private void yesClicked() {
		UnityEngine.Debug.Log("Yes Clicked");
		
	}
	private void noClicked(){
		UnityEngine.Debug.Log("No Clicked");
		
	}
}
