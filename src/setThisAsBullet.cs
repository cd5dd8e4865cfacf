using UnityEngine;

public class setThisAsBullet : MonoBehaviour
{
	public GameObject bulletObject;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Private with no caller in this class, so it only runs if invoked by name.
	/// </summary>
	void setWeapon()
	{
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().bullet=bulletObject;
	}
}
