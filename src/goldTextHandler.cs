/*
 * Colours a price label red when the player has less oil or gold than the number it shows, and
 * white otherwise, checked every fixed step.
 */
using UnityEngine;

public class goldTextHandler : MonoBehaviour {
	private GameManager gm;
	/// <summary>
	/// Chooses whether the label is compared with currentOil or with currentGold.
	/// </summary>
	public bool oil;
	void Start () {
		gm = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
	}
	void FixedUpdate(){
        if (oil) {
            try
            {
                // Example: a label of 500 with 300 gold turns red. Text that does not parse as an
                // int throws, the error is swallowed, and the label keeps its last colour.
                if (GetComponent<tk2dTextMesh>().text.Length>0) {
                    if (gm.currentOil < int.Parse(GetComponent<tk2dTextMesh>().text))
                    {
                        GetComponent<tk2dTextMesh>().color = Color.red;
                    }
                    else
                    {
                        GetComponent<tk2dTextMesh>().color = Color.white;
                    }
                }
                
            } catch (System.Exception e)
            {
				
            }
        } else {
            try
            {
                if (GetComponent<tk2dTextMesh>().text.Length>0) {
                    if (gm.currentGold < int.Parse(GetComponent<tk2dTextMesh>().text))
                    {
                        GetComponent<tk2dTextMesh>().color = Color.red;
                    }
                    else
                    {
                        GetComponent<tk2dTextMesh>().color = Color.white;
                    }
                }
                
            }
            catch (System.Exception e)
            {
				
            }
        }
	}
}
