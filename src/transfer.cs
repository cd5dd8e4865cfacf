using UnityEngine;

/// <summary>
/// Moves right at speed units per second and jumps back to its start x once it has gone more than
/// patrol units past it.
/// </summary>
public class transfer : MonoBehaviour {


    public float patrol;
    public float speed;

    public float mainX;

	// Use this for initialization
	void Start () {
        mainX = this.transform.position.x;
	}
	
	// Update is called once per frame
	void FixedUpdate () {

        transform.Translate(new Vector2(speed*Time.deltaTime, 0));
        if (transform.position.x > mainX + patrol)
        {
            // The Vector3 made here has z 0, so any z the object had is lost at the wrap.
            transform.position = new Vector3(mainX, transform.position.y);
        }
	}
}
