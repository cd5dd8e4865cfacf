/*
 * Places 16 copies of shopItem2 under a new, hidden "avatars" object parented to shopPositioner,
 * grows the scrollable content by 50 per item, and lays the items out in pairs.
 */
using UnityEngine;

public class LayoutSampleCode : MonoBehaviour {

	public GameObject shopItem2;


	// Use this for initialization
	void Start () {
		int zig = 1;
		Transform positioner = GameObject.Find ("shopPositioner").transform;

		GameObject avatarsHandler = new GameObject();
		avatarsHandler.name = "avatars";
		avatarsHandler.transform.SetParent (positioner);


		Transform parentt = positioner.parent;

		// zig is 0 on even i and 1 on odd i, and j rounds i down to even, so each pair shares x =
		// j*15+25. For example, i=0 gives a y offset of 3.5 and i=1 gives -24.
		for (int i = 0 ; i < 16; i++) {
			if(zig == 0 ){
				zig = 1;
			}else{
				zig = 0;
			}

			int j = 0;
			if(i %2 == 0){
				j = i;
			}else{
				j = i-1;
			}
			// positioner's parent must carry a tk2dUIScrollableArea; the 16 items add 800 to its
			// ContentLength.
			parentt.GetComponent <tk2dUIScrollableArea>().ContentLength += 50f;
			Vector3 temp =  positioner.position + new Vector3(j* 15 + 25, Mathf.Pow(-1,i)* 24 * zig-3.5f*(zig-1),0);	

			GameObject ItemObj = Instantiate(shopItem2,temp, Quaternion.identity) as GameObject;
			ItemObj.transform.SetParent(avatarsHandler.transform);
		}

		avatarsHandler.SetActive (false);
	

	}

}
