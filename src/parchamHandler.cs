/*
 * Clicking a flag destroys every object tagged buildParcham, then sets the totals on
 * parchamCleaner to 0.5 and -1. It restores the city UI outside the tutorial and leaves building
 * mode.
 */
using UnityEngine;

public class parchamHandler : MonoBehaviour {
	public int location;
	public string toMakeBuilding;
	GameManager gm;
	
	void Start () {
		gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}
	void OnMouseDown(){
		onClickMakeBuilding();		
	}
	
	public void hideGhalatKardamButton(){
		GameObject.Find("parchamCleaner").GetComponent<ui_availibility_handler>().totalX = 0.5f;
		GameObject.Find("parchamCleaner").GetComponent<ui_availibility_handler>().totalY = -1f;
		if(!gm.toutorialMode){
			gm.showCityUI();
		}
		gm.buildingMode = false;
	}
	void onClickMakeBuilding(){
		GameObject[] parchams  = GameObject.FindGameObjectsWithTag("buildParcham");
		foreach(GameObject parcham in parchams)
		{
				Destroy(parcham.gameObject);
		}
		hideGhalatKardamButton();
	}
}
