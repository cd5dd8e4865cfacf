/*
 * Holds an action set by setAction and runs it when updateWebServiceSend is called.
 */
using UnityEngine;

public class inLabUpdateButtonHandler : MonoBehaviour {

   public  System.Action updateAction;
	public bool availbale;
	
	void Start () {
		availbale = false;
    }

    public void setAction(System.Action action)
    {
        updateAction = action;
    }


	void updateWebServiceSend () {
        updateAction ();
    }

}
