/*
 * Forwards button actions to the displayMenu component on the object named InterfaceManager, which
 * opens either the armory menu or a ticket list.
 */
using UnityEngine;

public class TicketToFinishHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void showArmoryDialog()
	{
		GameObject.Find ("InterfaceManager").GetComponent<displayMenu> ().showArmoryMenu ();;
	}

	public void showTimeTicketUsingDialog()
	{
		// The only difference from showBoostTicketUsingDialog is the flag: false here, true there.
		GameObject.Find ("InterfaceManager").GetComponent<displayMenu> ().showTicketsList (false);
	}
	public void showBoostTicketUsingDialog()
	{
		GameObject.Find ("InterfaceManager").GetComponent<displayMenu> ().showTicketsList (true);
	}
}
