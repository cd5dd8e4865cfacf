/*
 * Keeps a league-reward button's badge and title in step with RewardManager's claimable league
 * rewards on every physics step, and passes clicks on to RewardManager.
 */
using UnityEngine;

public class LeagueRewardHandler : MonoBehaviour {

	private tk2dTextMesh value;
	private tk2dTextMesh txt;
	
	void Start () {
		
		value = transform.Find("LigueRiwardCollectButton").Find("value").GetComponent<tk2dTextMesh> ();
		
		txt = GameObject.Find("leagueRewardTitleText").GetComponent<tk2dTextMesh>();

		
	}
	
	void FixedUpdate () {
		int count = RewardManager.Instance.claimableLeagueRewards.Count;
		// The badge appears only above one: 3 gives "X3", while 1 or 0 gives an empty string.
		value.text = count > 1 ? "X" + count : string.Empty;

		// An empty list switches the title. The RTL literal is used when LanguageManager reports
		// RTL.
		if (count == 0) {
						txt.text =  LanguageManager.Instance.IsRTL () ? "ﺰﯾﺍﻮﺟ ﯼﺎﻤﻨﻫﺍﺭ" : "Rewards Info"; 
		} else {
			txt.text = LanguageManager.Instance.IsRTL () ? "ﻩﺰﯾﺎﺟ ﺖﻓﺎﯾﺭﺩ" : "Claim Reward";
				}
		
		
	}

	public void claimLeagueReward() {
		int count = RewardManager.Instance.claimableLeagueRewards.Count;

		// With nothing to claim, the league dialog is set up first; claimLeagueReward still runs
		// in both cases.
		if(count == 0) {
			
			RewardManager.Instance.setLeagueDialog();
			
		}
		RewardManager.Instance.claimLeagueReward();
		
	}
}
