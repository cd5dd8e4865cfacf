using UnityEngine;

public class StarterLoginButtonHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	/// <summary>
	/// Public so a UI button's OnClick can call it. It passes the claim to the RewardManager
	/// singleton.
	/// </summary>
	public void claimThisMessage() {
		
		RewardManager.Instance.claimStarterDayLoginReward();
		
	}
}
