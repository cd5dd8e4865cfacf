/*
 * Sends a visit request for this button's id. Panning is enabled, darkening turned off, the tops
 * dialog hidden and visitMode set before the request goes out.
 */
using UnityEngine;

public class visitButtonHandler : MonoBehaviour {


    public int id;
    
    private GameManager gm;
  

    // Use this for initialization
    void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        
    	}

    void visit()
    {
		gm.enablePan = true;
		gm.dark = false;
		GameObject.Find("InterfaceManager").GetComponent<displayMenu>().hideTopsDialog ();

        gm.visitMode = true;
        gm.sendVisitRequest(id);
    }
}
