/*
 * Sends a revenge request for battleId after building the in-battle weapon list and hiding all
 * dialogs; a battleId of -1 does nothing.
 */
using UnityEngine;


public class revangeButtonHandler : MonoBehaviour 
{


	public int battleId;

	// Use this for initialization
	void Start () {
	
	}
	

	public void revangeAttack()
	{
		if(battleId!=-1)
		{
			WeaponManager.Instance.makeWeaponListInBattle(false,true);
			GameObject.Find ("InterfaceManager").GetComponent<displayMenu>().hideAllDialogs();
			GameManager.Instance.sendRevangeRequest(battleId);
		}
	}

}
