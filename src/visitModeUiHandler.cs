/*
 * Each frame after Update, moves this UI to x 1000 in visit mode, or to its battle position in
 * battle or attack mode. Visit mode wins when both hold; in any other mode the position is left as
 * it is.
 */
using UnityEngine;

public class visitModeUiHandler : MonoBehaviour {

    public GameManager gm;

	// Use this for initialization
	void Start () {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void LateUpdate () {
	    if (gm.visitMode)
        {
            transform.localPosition = new Vector3(1000.0f, 69.0f, -14.0f);
        }
        else if (gm.battleMode || gm.attackMode)
        {
            transform.localPosition = new Vector3(-147.8f,69.1f,-14.243f);
        }
	}
}
