/*
 * Handles one grid dot of the tower editor. Activate applies the tutorial and mode gates, puts the
 * marker on this dot and shows only the nearby free dots a plank could reach. If another dot
 * already has plunkStart set and lies within range, it builds a plank between the two dots. It
 * then records the plank in the player's tower data and sends an ADD_PLUNK request. Otherwise this
 * dot becomes the pending start, so two successive Activate calls on dots within range make one
 * plank. notAvailableBecauaseTutorial limits which dots work during the first tutorial phase and
 * advances its steps.
 */
using System;
using System.Net.Sockets;
using LitJson;
using UnityEngine;
using System.Collections;

public class dotTouch : MonoBehaviour
{
	public GameManager gm;
	public bool plunkStart;
	public GameObject tower;
	public GameObject woodPlunk;
	/// <summary>
	/// Grid coordinates; GameManager.convertXYtoIntPos turns them into the index used for the dots
	/// array and server positions.
	/// </summary>
	public int xpos, ypos;
	public GameObject neshangar;

	public Vector2 mouseFirstPos;
	// Use this for initialization
	void Start ()
	{
		tower = GameObject.FindGameObjectWithTag("tower");
		gm = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
	}

	void sOnMouseDown ()
	{
		// In tutorial mode only the dots at (6,4) and (11,4) go past this check.
		if (gm.toutorialMode == true && ((xpos != 6 || ypos != 4) && (xpos != 11 || ypos != 4)))
			return;



		var screenSpace = Camera.main.WorldToScreenPoint (gameObject.transform.position);
		var curPosition = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
		mouseFirstPos = Camera.main.ScreenToViewportPoint (curPosition);
		if (gm.towerEditingMode == false)
			return;
	}

	public void Activate ()
	{
		if (GameObject.Find ("TutorialHandler").GetComponent<TutorialHandler> ().dotDeactive) {
			return;
		}
		if(notAvailableBecauaseTutorial()){
			return;
		}
		if (gm.towerEditingMode == false)
			return;
		if (gm.testMode == true) {
			return;
		}
		neshangar.transform.position = transform.position;
		neshangar.SetActive (true);
		GameObject[] dots;
		// Later lookups index this tag-search result with convertXYtoIntPos, so they rely on its
		// order matching the grid layout.
		dots = GameObject.FindGameObjectsWithTag ("dot");
		foreach (GameObject d in dots) {
			d.GetComponent<SpriteRenderer> ().enabled = false;
		}
		// Scans a 24 by 24 window from xpos-12 to xpos+11. Indices outside the array are skipped,
		// and any exception from a dot is swallowed.
		for (int i = xpos - 12; i < xpos + 12; i++) {
			for (int j = ypos - 12; j < ypos + 12; j++) {
				int iXModified = GameManager.convertXYtoIntPos (i, j);
				if (iXModified >= 0 && iXModified < dots.Length) {
					try {
						GameObject dd = dots [iXModified];
						float distance = Vector2.Distance (dd.transform.position, transform.position);
						// Distances under 1 (this dot itself) and over 50.1 (beyond plank reach)
						// stay hidden.
						if (distance > 50.1f || distance < 1f) {
							continue;
						}
						// A dot whose small 0.1 rectangle intersects something according to
						// isIntersect also stays hidden.
						if (GameManager.Instance.isIntersect (new Rect (dd.transform.position, new Vector2 (0.1f, 0.1f)), BuildingHandler.BuildingTypes.none, -10, true))
							continue;
						dd.GetComponent<SpriteRenderer> ().enabled = true;

					} catch (Exception) {
					}
				}
			}
		}

		woodPlunk = GameManager.Instance.getMaterial ();

		bool plankBuilt = false;
		// Only the first dot with plunkStart is used. If that dot is too far or is this same dot,
		// its flag is cleared and the loop ends with plankBuilt false. In that case this dot is
		// marked as the start below, so clicking one dot twice keeps it pending.
		foreach (GameObject go in dots) {
			if (go.GetComponent<dotTouch> ().plunkStart) {
				//check if go is neignoor
				plankBuilt = true;
				if (Vector2.Distance (go.transform.position, transform.position) > 50.1f ||
				    Vector2.Distance (go.transform.position, transform.position) < 1f) {
					plankBuilt = false;
					go.GetComponent<dotTouch> ().plunkStart = false;
					break;
				}
				GameObject.Find ("Managers").GetComponent<dotSelectionManager> ().DeActivate ();
				if (gm.toutorialMode) {
					GameObject.Find ("neshangar3").transform.position = new Vector2 (-5.8f,-500f);
					GameObject.Find ("neshangar2").GetComponent<positionHandler>().x = 0.35f;
					GameObject.Find ("neshangar2").GetComponent<positionHandler>().y = 0.2f;
				}
				gm.unsavedCastle = true;
				// Spawned at this dot; woodSelfManager.Start later moves it to the midpoint of
				// start and end.
				var wood = (GameObject)Instantiate (woodPlunk, transform.position, Quaternion.Euler (0, 0, 0));
				Camera.main.GetComponent<soundHandler>().runEffect("makeWood");
				wood.GetComponent<woodSelfManager> ().start = go.transform.position;
				wood.GetComponent<woodSelfManager> ().end = transform.position;
				wood.GetComponent<woodSelfManager> ().size = gm.matSize;
				int x1 = go.GetComponent<dotTouch> ().xpos;
				int y1 = go.GetComponent<dotTouch> ().ypos;
				// intX1/intY1 hold this dot and intX2/intY2 the earlier start dot, while WoodData
				// below receives the start dot's coordinates first.
				wood.GetComponent<woodSelfManager> ().intX1 = xpos;
				wood.GetComponent<woodSelfManager> ().intY1 = ypos;
				wood.GetComponent<woodSelfManager> ().intX2 = x1;
				wood.GetComponent<woodSelfManager> ().intY2 = y1;
				wood.gameObject.tag = "madeWood";
				// Physics stays off while the plank sits in the edited tower.
				wood.GetComponent<Rigidbody2D>().simulated = false;
				wood.transform.SetParent(tower.transform);
				gm.playerTowerObj.woodsPosition.Add(new TowerDataObject.WoodData(go.GetComponent<dotTouch> ().xpos, go.GetComponent<dotTouch> ().ypos, xpos, ypos,gm.selectedMaterialIndex));
				GameManager.Instance.lastWoodObj = wood;

				AddChangeMoveRemovePlunkRequest req = new AddChangeMoveRemovePlunkRequest();
				req.command = (int)WebSocketCommand.Command.ADD_PLUNK;
				// The request sends this dot as startPosition and the earlier dot as endPosition,
				// both in the convertXYtoIntPos form.
				req.startPosition = GameManager.convertXYtoIntPos(xpos,ypos);
				req.endPosition = GameManager.convertXYtoIntPos(x1,y1);
				req.plunkType = GameManager.Instance.selectedMaterialIndex;

				WebSocketManager.Instance.ConvertToMsgPckAndSend(req,null,()=> {
				}, ()=> {
					// The last callback removes the newest wood entry from the tower file and
					// destroys this plank, with its tag changed first.
					GameManager.Instance.removeLastWoodFromTowerFile();
					wood.tag = "removed_wood";
					Destroy(wood);
				});
				break;
			}
		}
		// Both branches return; only the no-plank branch makes this dot the pending start for the
		// next Activate.
		if (plankBuilt == false) {
			plunkStart = true;
			return;
		} else {
			return;
		}
	}

	/// <summary>
	/// Each listed tutorial state allows one dot; for example, State3.1 allows only (31,0). Hitting
	/// that dot advances the step and returns false, and any other dot in those states returns
	/// true, which blocks it. Each match returns at once, so a state activated by SendMessage is
	/// not tested again in the same call. Outside these states the method returns false.
	/// </summary>
	private bool notAvailableBecauaseTutorial ()
	{
		Debug.Log ("NotAvailableBcsTutorial");

		if (GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.1").activeSelf) {
			if (xpos == 31 && ypos == 0) {
				GameObject.Find ("TutorialHandler/PhaseOneTutorial").SendMessage ("goState3_2");
				return false;
			}
		}

		if (GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.2").activeSelf) {
			if (xpos == 31 && ypos == 8) {
				GameObject.Find ("TutorialHandler/PhaseOneTutorial").SendMessage ("goState3_2_2");
				return false;
			}
		}

		if (GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.2.2").activeSelf) {
			if (xpos == 31 && ypos == 9) {
				GameObject.Find ("TutorialHandler/PhaseOneTutorial").SendMessage ("goState3_3");
				return false;
			}
		}

		if (GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.3").activeSelf) {
			if (xpos == 41 && ypos == 9) {
				GameObject.Find ("TutorialHandler/PhaseOneTutorial").SendMessage ("goState3_4");
				return false;
			}
		}
		if (GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.4").activeSelf) {
			if (xpos == 41 && ypos == 8) {
				GameObject.Find ("TutorialHandler/PhaseOneTutorial").SendMessage ("goState3_4_1");
				return false;
			}
		}
		// The final step moves on to goState4 through a coroutine that waits 0.2 seconds.
		if (GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.4.1").activeSelf) {
			if (xpos == 41 && ypos == 0) {
				StartCoroutine (gotoState4AfterWhile ());
				return false;
			}
		}
		if (GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.4.1").activeSelf ||
		    GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.4").activeSelf ||
		    GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.3").activeSelf ||
		    GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.2.2").activeSelf ||
		    GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.2").activeSelf ||
		    GameObject.Find ("TutorialHandler/PhaseOneTutorial/State3.1").activeSelf) {
			return true;
		}
		return false;
	}

	private IEnumerator gotoState4AfterWhile (){
		yield return new WaitForSeconds (0.2f);
		GameObject.Find ("TutorialHandler/PhaseOneTutorial").SendMessage ("goState4");
	}
}
