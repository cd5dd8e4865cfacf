/*
 * Tutorial step item. Awake finds the UICam and ToutorialHandler objects by name and gives the
 * camera to its positionHandler. ShowNextState starts the following step, for example 3 when state
 * is 2, and then destroys this item.
 */
using UnityEngine;

public class toutorialItemHandler : MonoBehaviour
{

    private GameObject uiCam;
    private GameObject toth;
    public int state;

	// Use this for initialization
	void Awake () {
        uiCam = GameObject.Find("UICam");
        toth = GameObject.Find("ToutorialHandler");
        GetComponent<positionHandler>().UICam = uiCam.GetComponent<Camera>();
	}
	
    void ShowNextState(){
        Debug.Log("show next state");
        toth.GetComponent<ToutorialHandler>().startState(state + 1);
        Destroy(gameObject);
    }

    // Update is called once per frame
	void Update () {
	    
	}
}
