/*
 * Drives one login reward tile. A click hands this tile's rewards list to the RewardDisplayHandler
 * on DisplayPopUp and then opens popup dialog 0. updateUI writes the tile's value text and chooses
 * an icon by ticket type.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginRewardHandler : MonoBehaviour {

	public int rewardID;
	
	public List<RewardManager.Reward> rewards;

	public  enum TicketType { goldTicket,oilTicket,timeTicket,boostTicket} ;

	public List<RewardManager.RewardType> listOfRewards = new List<RewardManager.RewardType>();
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	public void onclickReward() {
		RewardDisplayHandler dialog = GameObject.Find("DisplayPopUp").GetComponent<RewardDisplayHandler>();
		// The list is assigned before showPopUpDialog, so the popup already holds this tile's
		// rewards when it opens.
		dialog.rewards = rewards;

		GameManager.Instance.displayMenu.showPopUpDialog(0, null);
	}
	
	public void updateUI(int value, TicketType type) {
		
		Transform icon = this.gameObject.transform.FindChild("Icon");
		Transform valueText = this.gameObject.transform.FindChild("Value");
		
		tk2dSprite iconTex = icon.GetComponent<tk2dSprite>();
		tk2dTextMesh valTxt = valueText.GetComponent<tk2dTextMesh>();
		
		valTxt.text = "" + value;
		
		// Sprite ids do not follow enum order: boost gives 0, gold 1, oil 2 and time 3, although
		// goldTicket is the enum's first member.
		switch(type)
		{
			
		case TicketType.boostTicket:
			iconTex.SetSprite(0);
			break;
		case TicketType.goldTicket:
			iconTex.SetSprite(1);
			break;
		case TicketType.oilTicket:
			iconTex.SetSprite(2);
			break;
		case TicketType.timeTicket:
			iconTex.SetSprite(3);
			break;
			
		}
	}
}
