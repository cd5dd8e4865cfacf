using UnityEngine;

public class setMatSize : MonoBehaviour
{
	public float matSize;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Sets the plank thickness used for planks built from now on.
	/// </summary>
	void OnMouseDown ()
	{
		GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ().matSize = matSize;
	}

}
