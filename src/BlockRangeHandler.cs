/*
 * Builds a tinted range indicator under the child named "range". CreateRange scales and colors it,
 * replaces the earlier ammo sprites with Amoo fresh copies of AmmoObj, and fans those copies out
 * by rotation. The new copies are kept in pivots, which LoseAmmo's coroutine consumes from the
 * end, so each loss acts on the most recently added one. changeColor sets a particle system's
 * start color from the same BlockColor palette at a fixed alpha.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlockRangeHandler : MonoBehaviour {

	public GameObject range;
	public GameObject AmmoObj;


	List<GameObject> pivots = new List<GameObject>();
	public Color[] BlockColor;

	
	/// <summary>
	/// colorId must be a valid index into BlockColor. When Amoo is zero, the range collapses to
	/// zero scale and returns early, so the old ammo children stay in place.
	/// </summary>
	public void CreateRange(int Amoo, int colorId, float rangeDist){

		
		transform.Find ("range").GetComponent<SpriteRenderer> ().color = BlockColor [colorId];
		transform.Find ("range").localScale = rangeDist * Vector3.one;

		if(Amoo == 0){
			transform.Find ("range").localScale = Vector3.zero;
			return;
		}

		// Only children named "initAmmo" are destroyed. Destroy takes effect at the end of the
		// frame, so the removed objects still exist while the new ones are added.
		foreach(Transform t in transform.Find ("range")){
			if (t.name == "initAmmo") {
				Destroy(t.gameObject);
			}
		}

		pivots.Clear ();


		for (int i = 0; i < Amoo; i++) {

			GameObject ammo = (GameObject)Instantiate (AmmoObj);
			ammo.name = "initAmmo";

			ammo.transform.SetParent(transform.Find ("range"));
			ammo.transform.localPosition = Vector3.zero;

			ammo.transform.GetComponent<SpriteRenderer> ().color = BlockColor [colorId];

			ammo.transform.localScale = Vector3.one;

			ammo.SetActive(true);

			pivots.Add(ammo);
	
		}
		
		// Rotations are spaced 30 degrees apart and centered on zero. For three pivots, i = 0, 1,
		// 2 gives -30, 0 and 30; for two, it gives -15 and 15.
		if (pivots.Count != 1) {

			for(int i = 0; i < pivots.Count ; i++){
				pivots[i].transform.Rotate(new Vector3(0, 0, 30*(i) - (pivots.Count -1)*15)); 
			}
		}
	}

	void LoseAmmo(){
		StartCoroutine(amooLost());
	}

	/// <summary>
	/// Takes the last pivot, enables its first child's Animator and stops that child's first two
	/// particle systems. It removes the pivot from the list at once, so a second call targets the
	/// next one, and deactivates it after three seconds. An empty pivots list throws.
	/// </summary>
	IEnumerator amooLost(){

		pivots[pivots.Count-1].transform.GetChild (0).GetComponent<Animator> ().enabled = true;
		pivots[pivots.Count-1].transform.GetChild (0).GetChild(0).GetComponent<ParticleSystem> ().Stop ();
		pivots[pivots.Count-1].transform.GetChild (0).GetChild(1).GetComponent<ParticleSystem> ().Stop ();

		GameObject temp = pivots[pivots.Count-1];
		pivots.RemoveAt (pivots.Count - 1);

		yield return new WaitForSeconds (3);
		temp.SetActive (false);
	}

	void changeColor(int id , ParticleSystem ps){
		ParticleSystem.MainModule ee = ps.main;
		 // Keeps the palette color's RGB and sets alpha to 0.7; assigning through the MainModule
		 // handle writes to ps.
		 ee.startColor = new Color (BlockColor [id].r, BlockColor [id].g, BlockColor [id].b, 0.7f);

	}

}
