using UnityEngine;

/// <summary>
/// Sets the sorting order once on Start; line picks whether a LineRenderer or a TrailRenderer must
/// be on the object.
/// </summary>
public class trail_manager : MonoBehaviour {

    public bool line = false;
    public int sortIndex = 7;

	// Use this for initialization
	void Start () {
        if (line)
        {

            GetComponent<LineRenderer>().sortingOrder = sortIndex;
        }
        else
        {

            GetComponent<TrailRenderer>().sortingOrder = sortIndex;
        }
	}
	
	// Update is called once per frame
	void Update () {

	}
}
