/*
 * When totalPosition is set, eases the positionHandler's x and y toward totalX and totalY each
 * frame. Each frame closes 6.4 times the frame time of the gap, about a tenth at 60 fps.
 */
using UnityEngine;

public class ui_availibility_handler : MonoBehaviour {

    positionHandler ph;


    public bool totalPosition = false;
    public float totalX;
    public float totalY = 2;
    


	// Use this for initialization
	void Start () {
        ph = GetComponent<positionHandler>();
	}

    // Update is called once per frame
    void Update()
    {
        if (totalPosition)
        {

            ph.x = Mathf.Lerp(ph.x, totalX, Time.deltaTime*6.4f);
            ph.y = Mathf.Lerp(ph.y, totalY , Time.deltaTime*6.4f);
        }            

    }
}
