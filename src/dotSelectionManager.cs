/*
 * Handles taps on the tower-building grid. A press and release close together on screen counts as
 * a tap. The tap is first filtered by game-mode flags and by screen regions. It is then raycast to
 * pick either a plank (a collider tagged "ellision", whose parent holds woodSelectManager) or an
 * empty grid point. The chosen plank is kept in LastSelectedWood, and SwitchPanel swaps the UI
 * layouts between build and plank-edit. A tap on free grid space is turned into an index into
 * dotSystemMaker's dot list, and that dot is activated. DeActivate hides the marker object and
 * every dot.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class dotSelectionManager : MonoBehaviour {

	public bool woodSelected=false;
	public bool dotSelected = false;
	public woodSelectManager LastSelectedWood = null;
	public GameObject neshangar;
	/// <summary>
	/// Viewport-space position of the last press. It is compared on release to tell a tap from a
	/// drag.
	/// </summary>
	Vector2 mouseDownPos;

	/// <summary>
	/// Filled together with dotTouches on the first DeActivate call, so index i in both lists
	/// refers to the same dot object.
	/// </summary>
	List<SpriteRenderer> dotRenderers;
	List<dotTouch> dotTouches;

	/// <summary>
	/// Returns the point where a ray from the main camera through the screen point meets the plane
	/// z = given value. All grid code here uses z = 0.
	/// </summary>
	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
		float distance;
		xy.Raycast(ray, out distance);
		return ray.GetPoint(distance);
	}



	/// <summary>
	/// Reads the plank's grid endpoints before anything is destroyed. It then updates the tower
	/// data and sends a REMOVE_PLUNK request. Both callbacks are empty, so the local removal does
	/// not wait on the server's reply.
	/// </summary>
	public void deleteLastSelectedWood()
	{
		if (LastSelectedWood != null) {
			LastSelectedWood.unSelect ();
			woodSelfManager w = LastSelectedWood.gameObject.GetComponent<woodSelfManager> ();
			GameManager.Instance.removeWoodFromTowerFile (w.intX1, w.intY1, w.intX2, w.intY2);
			AddChangeMoveRemovePlunkRequest request = new AddChangeMoveRemovePlunkRequest ();
			request.command = (int)WebSocketCommand.Command.REMOVE_PLUNK;
			// Each endpoint is packed from grid x/y into the single integer position that the
			// request carries.
			request.startPosition = GameManager.convertXYtoIntPos (w.intX1, w.intY1);
			request.endPosition = GameManager.convertXYtoIntPos (w.intX2, w.intY2);
			WebSocketManager.Instance.ConvertToMsgPckAndSend (request, null, delegate {
				return;

			}, delegate {
				return;
			});
			// The plank is destroyed immediately rather than at frame end, so it is already gone
			// when refreshwoods and the UI counts run.
			DestroyImmediate (w.gameObject);
			GameManager.Instance.refreshwoods ();
			GameManager.Instance.updateUiNumbers ();

			LastSelectedWood = null;
			SwitchPanel (true);
		}
	}

	/// <summary>
	/// Clears the selection. The empty catch swallows a failing unSelect call, for example when
	/// LastSelectedWood is null, so the panel reset and clearing still happen.
	/// </summary>
	public void UnselectLast()
	{
		try
		{
			LastSelectedWood.unSelect();
		}
		catch(Exception ex){

		}

		SwitchPanel (true);
		LastSelectedWood = null;
	}

	/// <summary>
	/// build=true moves panel2 to totalY -1. In tower editing outside test mode, it also moves
	/// "panel" to totalY 0. build=false does the reverse: panel2 goes to 0 and panel goes to -1.
	/// Both objects are looked up by name on every call, so they must exist in the scene.
	/// </summary>
	public void SwitchPanel(bool build)
	{
		Debug.Log ("Switch Panel");
		GameManager.Instance.hideBulidingAndBlock ();
		if (build)
		{
			if (GameManager.Instance.towerEditingMode && !GameManager.Instance.testMode) {
				GameObject.Find ("panel").GetComponent<ui_availibility_handler> ().totalPosition = true;
				GameObject.Find ("panel").GetComponent<ui_availibility_handler> ().totalX = 0.5f;
				GameObject.Find ("panel").GetComponent<ui_availibility_handler> ().totalY = 0;
			}
			GameObject.Find ("panel2").GetComponent<ui_availibility_handler> ().totalPosition = true;

			GameObject.Find ("panel2").GetComponent<ui_availibility_handler> ().totalX = 0.5f;
			GameObject.Find ("panel2").GetComponent<ui_availibility_handler> ().totalY = -1;
		}
		else
		{
			SwitchMaterial (false);
			GameObject.Find("panel2").GetComponent<ui_availibility_handler>().totalPosition = true;

			GameObject.Find("panel2").GetComponent<ui_availibility_handler>().totalX=0.5f;
			GameObject.Find("panel2").GetComponent<ui_availibility_handler>().totalY=0;
			GameObject.Find("panel").GetComponent<ui_availibility_handler>().totalPosition = true;

			GameObject.Find("panel").GetComponent<ui_availibility_handler>().totalX=0.5f;
			GameObject.Find("panel").GetComponent<ui_availibility_handler>().totalY=-1;
		}
	}

	public void SwitchMaterial(bool s)
	{
	}

	public void SwitchMaterialer()
	{

		SwitchMaterial (true);	
	}


	void Update ()
	{
		// Tap handling is off until the tutorial reaches dummyWoodTutorialEarned.
		if (TutorialManager.Instance.state >= TutorialManager.TutorialState.dummyWoodTutorialEarned ) {
		    if (Input.GetMouseButtonDown (0))

		    {

			    // Returns right away, so a press never runs the release logic in the same frame.
			    mouseDownPos = Camera.main.ScreenToViewportPoint (Input.mousePosition);
			    return;
		    }
		    else if (Input.GetMouseButtonUp (0))
		    {
			    // A pointer that moved more than 0.015 of the viewport between press and release
			    // counts as a pan, not a tap.
			    if (Vector2.Distance (mouseDownPos, Camera.main.ScreenToViewportPoint(Input.mousePosition)) > 0.015f) {
				    return;
			    }
			    if (GameManager.Instance.potentialBuildMode)
				    return;
			    if (!GameManager.Instance.enablePan)
				    return;
			    if (GameManager.buildingSelectionBann) {
				    // The building-selection ban only applies when playerId is positive.
				    if (GameManager.Instance.playerId > 0) {
					    Debug.Log ("Buidling Ban Selection");
					    return;
				    }
			    }
			    if (GameManager.Instance.testMode || GameManager.Instance.attackMode || GameManager.Instance.battleMode ||
			        GameManager.Instance.visitMode) {
				    return;
			    }
			    // Taps in the bottom-centre strip are ignored (viewport y < 0.2 and 0.38 < x <
			    // 0.71). For example, a tap at (0.5, 0.1) returns here, while one at (0.3, 0.1)
			    // continues.
			    if (Camera.main.ScreenToViewportPoint (Input.mousePosition).y < 0.2f) {
				    if (Camera.main.ScreenToViewportPoint (Input.mousePosition).x > 0.38f) {
					    if (Camera.main.ScreenToViewportPoint (Input.mousePosition).x < 0.71f) {
						    return;
					    }
				    }
			    }
			    GameObject woodTarget = null;
			    GameObject dotTarget = null;
			    Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			    // isIncorrectTouch runs before the playerId test and clears any selected plank as
			    // a side effect. When the inner branch runs, LastSelectedWood is therefore already
			    // null, and the goToTowerEditMode path is the one taken.
			    if (isIncorrectTouch () && GameManager.Instance.playerId > 0) {
				    if (!neshangar.activeSelf && GameManager.Instance.towerEditingMode && !GameManager.Instance.testMode) {
					    if (LastSelectedWood == null) {
						    GameManager.Instance.goToTowerEditMode ();
					    } else {
						    if (GameManager.Instance.cityMode || GameManager.Instance.towerEditingMode) {
							    LastSelectedWood.unSelect ();
							    SwitchPanel (true);
							    LastSelectedWood = null;
						    }
					    }
				    }
				    DeActivate ();
				    return;
			    }
			    RaycastHit hit = new RaycastHit ();
			    // Reset here so the raycast below always runs.
			    woodSelected = false;
			    if (!woodSelected) {
				    if (Physics.Raycast (ray, out hit)) {
					    // The hit is dispatched by tag. A dot is remembered. An "ellision"
					    // collider selects its parent plank. A building or blockEllision hides the
					    // dots. Any other tag, or no hit at all, falls through to the grid branch
					    // below.
					    if (hit.collider.gameObject.tag == "dot") {
						    dotSelected = true;
						    dotTarget = hit.collider.gameObject;
					    } else if (hit.collider.gameObject.tag == "ellision") {
						    woodSelected = true;
						    woodTarget = hit.collider.gameObject.transform.parent.gameObject;
					    } else if (hit.collider.gameObject.tag == "building" ||
					               hit.collider.gameObject.tag == "blockEllision") {
						    DeActivate ();
					    }
				    
				    }
			    }
			    if (woodSelected && GameManager.Instance.playerId > 0) {
				    GameManager.Instance.unSelectEditor ();
				    woodSelectManager targetSelected = woodTarget.GetComponent<woodSelectManager> ();

				    // Tapping the selected plank toggles it off. Otherwise the previous plank is
				    // unselected first, and the new one is selected only in city or tower-editing
				    // mode.
				    if (targetSelected.selected) {
					    targetSelected.unSelect ();
					    SwitchPanel (true);
					    LastSelectedWood = null;
				    } else {
					    if (LastSelectedWood != null) {
						    LastSelectedWood.unSelect ();
					    }
					    if (GameManager.Instance.playerId > 0) {
						    if (GameManager.Instance.cityMode || GameManager.Instance.towerEditingMode) {
							    targetSelected.select ();
							    SwitchPanel (false);
							    LastSelectedWood = targetSelected;
						    }
					    }
				    }
				    dotSelected = false;
				    woodSelected = false;
			    } else {
				    if (!GameManager.Instance.testMode) {
					    if (LastSelectedWood != null) {
						    LastSelectedWood.unSelect ();
						    SwitchPanel (true);
						    LastSelectedWood = null;
					    }
					    if (!GameManager.Instance.towerEditingMode)
						    return;
					    dotSystemMaker dotMaker = GameObject.Find ("InterfaceManager").GetComponent<dotSystemMaker>();
					    List<Vector3> dotPos = dotMaker.getDotPoses ();
					    // Valid world area is x from -0.5 to 285.5 and y from -0.5 to 226.5
					    // (45*5+1.5). A tap outside it hides the dots, unless one of the listed
					    // tutorial step objects is active.
					    if (GetWorldPositionOnPlane (Input.mousePosition, 0).x > 285.5f ||
					        GetWorldPositionOnPlane (Input.mousePosition, 0).x < -0.5 ||
					        GetWorldPositionOnPlane (Input.mousePosition, 0).y < -0.5 ||
					        GetWorldPositionOnPlane (Input.mousePosition, 0).y > 45 * 5 + 1.5) {
						    if (GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.4.1").activeSelf || GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.4").activeSelf ||
						        GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.3").activeSelf || GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.2.2").activeSelf || GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.2").activeSelf || GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.1").activeSelf)
							    return;
						    Debug.Log ("GOING TO DEACTIVATE");
						    DeActivate ();

					    } else {
						    int ind = 0;
						    // Dots are 5 units apart with 46 per column. For example, world point
						    // (52, 13) gives x = round(10.4) = 10 and y = round(2.6) = 3, so ind =
						    // 10*46+3 = 463.
						    int x = Mathf.RoundToInt (GetWorldPositionOnPlane (Input.mousePosition, 0).x / 5);
						    int y = Mathf.RoundToInt (GetWorldPositionOnPlane (Input.mousePosition, 0).y / 5);
						    ind = x * 46 + y;
						    // An index beyond the generated dot list is treated like a tap off the
						    // grid.
						    if (ind >= dotPos.Count || ind < 0) {
							    DeActivate();
							    return;
						    }
						    Vector3 pos = dotPos [ind];


						    // A 0.1-sized rect at the dot's position is tested for overlap. The
						    // dot is activated only if nothing occupies that spot.
						    if (!GameManager.Instance.isIntersect (new Rect (pos, new Vector2 (0.1f, 0.1f)), BuildingHandler.BuildingTypes.none, -10, false)) {
							    dotMaker.getDotTouches () [ind].Activate ();
							    if (LastSelectedWood != null) {
								    LastSelectedWood.unSelect ();
								    SwitchPanel (true);
								    LastSelectedWood = null;
							    }
							    dotSelected = false;
							    woodSelected = false;
						    }
					    }
				    }
			    }
		    }
	    }

   }
	/// <summary>
	/// Returns true when the tap lies above the height unlocked by the town hall level or outside
	/// the grid bounds. Before testing, it also unselects any plank and resets the panels.
	/// </summary>
	public bool isIncorrectTouch()
	{
		Debug.Log ("Incorrect Touch ");
		if (LastSelectedWood!=null)
		{
			LastSelectedWood.unSelect();
			SwitchPanel(true);

			LastSelectedWood=null;
		}
		float y=GetWorldPositionOnPlane(Input.mousePosition,0).y;
		int townHallTwoStartPoint=1;
		// Town hall level maps to a row count: below 3 gives 1, 3-4 gives 2, 5-6 gives 3, 7-8
		// gives 4, and 9 or more gives 5. The height limit is 45*n+2.5. For example, level 4 gives
		// 92.5, so a tap at y = 100 is rejected.
		if (GameManager.Instance.townHallLevel < 3) {
			townHallTwoStartPoint = 1;
		} else if (GameManager.Instance.townHallLevel<5) {
			townHallTwoStartPoint = 2;
		} else if (GameManager.Instance.townHallLevel<7) {
			townHallTwoStartPoint = 3;
		} else if (GameManager.Instance.townHallLevel<9) {
			townHallTwoStartPoint = 4;
		} else {
			townHallTwoStartPoint = 5;
		}
		if (y>45*townHallTwoStartPoint+2.5f)
			return true;
		// This left-edge screen region skips the grid-bounds check below, but it is still subject
		// to the height check above.
		if (Camera.main.ScreenToViewportPoint (Input.mousePosition).x < 0.09f) {
			if (Camera.main.ScreenToViewportPoint (Input.mousePosition).y < 0.554f) {
				//wen u r over the arch
				return false;
			}
		}
		if (GetWorldPositionOnPlane(Input.mousePosition,0).x>285.5f ||
			GetWorldPositionOnPlane(Input.mousePosition,0).x<-0.5 ||
			GetWorldPositionOnPlane(Input.mousePosition,0).y<-0.5 ||
			GetWorldPositionOnPlane(Input.mousePosition,0).y>45*5+1.5)
			return true;
		return false;
	}
	/// <summary>
	/// Does nothing outside tower editing or in test mode. Otherwise it parks the marker far
	/// off-screen at (-100,-100,-100) and hides it.
	/// </summary>
	public void DeActivate()
	{
		if (!GameManager.Instance.towerEditingMode) {
			return;
		}
		if (GameManager.Instance.testMode)
			return;
		neshangar.transform.position = new Vector3 (-100, -100, -100);
		neshangar.SetActive (false);
		dotSelected = false;
		woodSelected = false;
		// The first call collects every active object tagged "dot" and caches its renderer and
		// dotTouch. Later calls reuse these lists without searching again.
		if (dotTouches==null) {
			dotRenderers = new List<SpriteRenderer> ();
			dotTouches = new List<dotTouch> ();
			GameObject[] TargetDots = GameObject.FindGameObjectsWithTag ("dot");
			foreach (GameObject target in TargetDots) {


				SpriteRenderer rend = target.GetComponent<SpriteRenderer> ();
				rend.enabled = false;
				dotRenderers.Add (rend);
				dotTouch dt = target.GetComponent<dotTouch> ();
				dotTouches.Add (dt);
				if (dt.plunkStart) {
					dt.plunkStart = false;
				}

			}
		} else {
			for (int i = 0; i < dotTouches.Count; i++) {
				dotTouches [i].plunkStart = false;
				dotRenderers [i].enabled = false;
			}
		}

	}

}
