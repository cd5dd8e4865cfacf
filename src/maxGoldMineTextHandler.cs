/*
 * On each physics step, shows the maximum oil or gold capacity, chosen by the oil flag. Any
 * exception from the lookup is swallowed and the previous text stays.
 */
using UnityEngine;
using System;


public class maxGoldMineTextHandler : MonoBehaviour {
	tk2dTextMesh text;
	public bool oil;
	public GameManager gm;
	
	void Start () {
	text = GetComponent<tk2dTextMesh>();
	}
	
	void FixedUpdate () {

		try{
			if(oil){
				text.text = GameManager.Instance.getMaxOilCapacity() + string.Empty;
			}else{
				text.text = GameManager.Instance.getMaxGoldCapacity() + string.Empty;
			}
		}catch(Exception){}
	}
}
