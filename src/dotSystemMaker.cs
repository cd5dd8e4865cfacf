/*
 * On Start, builds a grid of dot objects under one parent and records each dot's dotTouch
 * component and world position in two parallel lists. unselectAll hides the marker object, hides
 * every dot's sprite and clears each dot's plunkStart flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class dotSystemMaker : MonoBehaviour {

	public GameObject dot;
	public GameObject dotsParent;
	public GameObject tack;
	public GameObject neshangar;
	public float xPadding = 2.5f;
	public float yPadding = 2.5f;
	
	List<dotTouch> dotTochs;
	List<Vector3> dotPositions;
	
	// Use this for initialization
	void Start () {
		
		
		dotTochs = new List<dotTouch>();
		dotPositions = new List<Vector3>();
		
		
		for (int i = 0; i < 58 ; i++) {
			// The bound 92*.5f is 46, so j runs from 0 to 45. That gives a grid of 58 by 46, or
			// 2668 dots.
			for (int j = 0; j < 92*.5f ; j++) {
				
				GameObject newDot = (GameObject) Instantiate(dot, new Vector3(i * xPadding, j * yPadding, 0), Quaternion.Euler(0, 0, 0));
				
				newDot.transform.SetParent(dotsParent.transform);
				
				
				// SetParent keeps the world position by default, so the spawn position is set
				// again here relative to the parent. For example, i=2 and j=3 give a local
				// position of (5, 7.5, 0).
				newDot.transform.localPosition = new Vector3(i * xPadding, j * yPadding, 0);
				newDot.GetComponent<dotTouch>().xpos = i;
				newDot.GetComponent<dotTouch>().ypos = j;
				newDot.GetComponent<dotTouch>().neshangar = neshangar;
				
				dotTochs.Add(newDot.GetComponent<dotTouch>());
				// This is the world position after parenting. Entry i*46+j lines up with the same
				// index in dotTochs.
				dotPositions.Add(newDot.transform.position);
				
			}
		}
	}
	
	
	/// <summary>
	/// Depends on Start having filled dotTochs first.
	/// </summary>
	public void unselectAll() {
		
		neshangar.SetActive(false);
		
		for (int i = 0; i < dotTochs.Count; i++) {
			
			dotTouch tempTouch = dotTochs[i];
			tempTouch.GetComponent<SpriteRenderer>().enabled = false;
			tempTouch.plunkStart = false;
		}
		
	}
	
	/// <summary>
	/// Returns the live list itself, not a copy.
	/// </summary>
	public List<Vector3> getDotPoses() {
		return dotPositions;
	}
	
	public List<dotTouch> getDotTouches() {
		return dotTochs;
	}
}
