using UnityEngine;

public class soomlaInitialHolder : MonoBehaviour 
{

	public bool soomlaInit;
	// Use this for initialization
	void Start () 
	{
		// Keeps this holder alive across scene loads.
		DontDestroyOnLoad(this);
	
	}
	

}
