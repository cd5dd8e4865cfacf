/*
 * On Start, moves the child named badge to (-9,-1) when the stored sfx or music state, chosen by
 * music, is 0, and to (1050,0) otherwise.
 */
using UnityEngine;

public class soundButtonHandler : MonoBehaviour 
{

	public bool music;


	void Start ()
	{
		if(music == false)
		{
			if(PlayerPrefs.GetInt("sfxState")==0)
			{
				transform.FindChild("badge").localPosition = new Vector2(-9,-1f);
			}
			
			else
			{
				transform.FindChild("badge").localPosition = new Vector2(1050,0);
			}
		}
		else
		{
			if(PlayerPrefs.GetInt("musicState")==0)
			{
				transform.FindChild("badge").localPosition = new Vector2(-9,-1f);
			}
			else
			{
				transform.FindChild("badge").localPosition = new Vector2(1050,0);
			}
		}
		
	}
	
}
