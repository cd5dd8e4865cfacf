/*
 * Drives the guided tutorial, one step per instance of this component. Most handlers wait for a
 * tap inside a fixed screen region, perform that step's game action, raise
 * TutorialManager.Instance.state, call tutorialStateHandler and then destroy this object.
 * goToBarracks raises the state by two instead of one. createWood and createTwoGranite keep their
 * progress in counters across calls, so they finish only after several taps. The static barracks
 * field carries an object from finalBarrackCreate2 to goToBarracks, which runs on a different
 * step's instance. Hit tests use three coordinate spaces: points on the z = 0 world plane, raw
 * pixels, and fractions of the main camera's pixel size.
 */
using UnityEngine;
using System.Collections;

public class TutorialStateChanger : MonoBehaviour {

	public GameObject select;
	public bool isDeffence;
	public bool woodSelected;
	public bool dotSelected;
	public woodSelectManager LastSelectedWood;
	public bool isWoodSelector;
	/// <summary>
	/// Sub-step of createWood, from 0 to 5; Start resets it to 0.
	/// </summary>
	int counter;
	Vector2 mouseDownPos;
	/// <summary>
	/// Static, so it is shared by every instance and outlives the step object that assigned it.
	/// </summary>
	static GameObject barracks;
	/// <summary>
	/// Counts accepted taps in createTwoGranite's first region; it starts at the default 0.
	/// </summary>
	int waeponCounter;

	void Start(){
		isDeffence = false;
		counter = 0;
	}

	/// <summary>
	/// Destroying the object after the state advances removes this step's handler, so it stops
	/// reacting to further input.
	/// </summary>
	void goToNextState(){
		TutorialManager.Instance.state = (TutorialManager.Instance.state + 1);
		TutorialManager.Instance.tutorialStateHandler();
		Destroy(gameObject);
	}

	/// <summary>
	/// Does nothing while toutorialMode is set; otherwise it enters tower edit mode before
	/// advancing.
	/// </summary>
	void goToEditingMode(){

		if (GameManager.Instance.toutorialMode) return;
		GameManager.Instance.goToTowerEditMode ();
		TutorialManager.Instance.state = (TutorialManager.Instance.state + 1);
		TutorialManager.Instance.tutorialStateHandler();
		Destroy(gameObject);
	}

	/// <summary>
	/// Advances only when the town hall clone's local position is within 4 units of x = 170 and y =
	/// 0. For example, x = 172 and y = -3 passes.
	/// </summary>
	void moveTownHall(){
		GameObject g = GameObject.Find ("TownHall1(Clone)");
		if ( Mathf.Abs ( g.transform.localPosition.x - 170 ) < 4 ) {
			if ( Mathf.Abs ( g.transform.localPosition.y ) < 4 ) {
				g.GetComponent<BuildingHandler>().intPosition = 1380;
				// validPos is false during moveToPosition and is set back to true right after it.
				g.GetComponent<BuildingHandler>().validPos = false;
				g.GetComponent<BuildingHandler>().moveToPosition();
				g.GetComponent<BuildingHandler>().validPos = true;
				TutorialManager.Instance.state = (TutorialManager.Instance.state + 1);
				TutorialManager.Instance.tutorialStateHandler();
				Destroy(gameObject);
			}
		}
	}

	void woodMatSeter(){
		GameManager.Instance.selectedMaterialIndex = 0;
		TutorialManager.Instance.state = (TutorialManager.Instance.state + 1);
		TutorialManager.Instance.tutorialStateHandler();
		Destroy(gameObject);
	}


	/// <summary>
	/// Acts only on the frame the left button is released. Each counter case accepts a release
	/// inside a roughly 30 by 30 box on the z = 0 plane, activates one dot and moves this hint's
	/// positionHandler to the next target. Cases 1, 3 and 5 also raycast for a "dot" collider and
	/// call isIntersect on a 0.1 by 0.1 rect at the dot. Only case 5 advances the tutorial.
	/// </summary>
	public void createWood(){
		
		if (Input.GetMouseButtonUp (0)) {
			Vector3 mouseDragPos = Input.mousePosition;
			mouseDragPos = GetWorldPositionOnPlane(mouseDragPos, 0);
			Debug.Log(mouseDragPos.x+" "+mouseDragPos.y+" "+mouseDragPos.z);
			switch (counter) {
			case 0:
				if(mouseDragPos.x>180&&mouseDragPos.x<210&&mouseDragPos.y>-15&&mouseDragPos.y<15){
					dotSystemMaker instance = GameObject.Find("InterfaceManager").GetComponent<dotSystemMaker>();
					System.Collections.Generic.List<Vector3> poses = instance.getDotPoses();
					
					int X=40;
					int Y = 0;
					// The dot index is X*46 + Y; here it is 40*46 + 0 = 1840.
					int i = X*46 + Y;
					Vector3 temp = poses [i];
					instance.getDotTouches()[i].Activate();
					counter = 1;
					this.GetComponent<positionHandler>().x = .177f;
					this.GetComponent<positionHandler>().y = .35f;

					// After the first accepted tap, three child objects are hidden and the hint
					// keeps only its pointer.
					transform.FindChild("Shahrbanoo").gameObject.SetActive(false);
					transform.FindChild("back 1").gameObject.SetActive(false);
					transform.FindChild("text").gameObject.SetActive(false);
				}
				break;
			case 1:
				if(mouseDragPos.x>180&&mouseDragPos.x<210&&mouseDragPos.y>20&&mouseDragPos.y<50){
					dotSystemMaker instance = GameObject.Find("InterfaceManager").GetComponent<dotSystemMaker>();
					System.Collections.Generic.List<Vector3> poses = instance.getDotPoses();
					GameObject temp1=null;
					GameObject temp2 = null;
					{
						
						Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
						RaycastHit hit=new RaycastHit();
						// dotSelected is set only when the first collider hit carries the "dot"
						// tag.
						if(Physics.Raycast(ray,out hit)){
							if(hit.collider.gameObject.tag=="dot"){
								dotSelected=true;
								temp2 = hit.collider.gameObject;
							}
						}
					}
					
					int X=40;
					int Y = 6;
					int i = X*46 + Y;
					Vector3 temp = poses [i];
					instance.getDotTouches()[i].Activate();
					GameManager.Instance.isIntersect(new Rect(temp, new Vector2(0.1f,0.1f)), BuildingHandler.BuildingTypes.oilStorage, 0, false);
					counter = 2;
					this.GetComponent<positionHandler>().x = .23f;
					this.GetComponent<positionHandler>().y = .2f;
				}
				break;
			case 2:
				if(mouseDragPos.x>205 && mouseDragPos.x<235 && mouseDragPos.y>-15 && mouseDragPos.y<15){
					dotSystemMaker instance = GameObject.Find("InterfaceManager").GetComponent<dotSystemMaker>();
					System.Collections.Generic.List<Vector3> poses = instance.getDotPoses();
					
					int X=44;
					int Y = 0;
					int i = X*46 + Y;
					Vector3 temp = poses [i];
					instance.getDotTouches()[i].Activate();
				
					counter = 3;
					this.GetComponent<positionHandler>().x = .23f;
					this.GetComponent<positionHandler>().y = .35f;
				}
				break;
			case 3:
				if(mouseDragPos.x>205&&mouseDragPos.x<235&&mouseDragPos.y>20&&mouseDragPos.y<50){
					dotSystemMaker instance = GameObject.Find("InterfaceManager").GetComponent<dotSystemMaker>();
					System.Collections.Generic.List<Vector3> poses = instance.getDotPoses();
					GameObject temp1=null;
					GameObject temp2 = null;
					{
						
						Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
						RaycastHit hit=new RaycastHit();
						if(Physics.Raycast(ray,out hit)){
							if(hit.collider.gameObject.tag=="dot"){
								dotSelected=true;
								temp2 = hit.collider.gameObject;
							}
						}
					}
					
					int X=44;
					int Y = 6;
					// Index 44*46 + 6 = 2030, the partner of the dot activated in case 2.
					int i = X*46 + Y;
					Vector3 temp = poses [i];
					instance.getDotTouches()[i].Activate();
					GameManager.Instance.isIntersect(new Rect(temp, new Vector2(0.1f,0.1f)), BuildingHandler.BuildingTypes.oilStorage, 0, false);
					this.GetComponent<positionHandler>().x = .175f;
					this.GetComponent<positionHandler>().y = .36f;
					counter = 4;
				}
				break;
			case 4:
				// Case 4 accepts x between 185 and 215 and y between 20 and 50, then activates
				// index 40*46 + 7 = 1847.
				if(mouseDragPos.x>185&&mouseDragPos.x<215&&mouseDragPos.y>20&&mouseDragPos.y<50){
					dotSystemMaker instance = GameObject.Find("InterfaceManager").GetComponent<dotSystemMaker>();
					System.Collections.Generic.List<Vector3> poses = instance.getDotPoses();

					int X=40;
					int Y = 7;
					int i = X*46 + Y;
					Vector3 temp = poses [i];
					instance.getDotTouches()[i].Activate();
					
					counter = 5;
					this.GetComponent<positionHandler>().x = .227f;
					this.GetComponent<positionHandler>().y = .36f;
				
				}
				break;
			case 5:
				if(mouseDragPos.x>205&&mouseDragPos.x<230&&mouseDragPos.y>20&&mouseDragPos.y<50){
					dotSystemMaker instance = GameObject.Find("InterfaceManager").GetComponent<dotSystemMaker>();
					System.Collections.Generic.List<Vector3> poses = instance.getDotPoses();
					GameObject temp1=null;
					GameObject temp2 = null;
					{
						
						Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
						RaycastHit hit=new RaycastHit();
						if(Physics.Raycast(ray,out hit)){
							if(hit.collider.gameObject.tag=="dot"){
								dotSelected=true;
								temp2 = hit.collider.gameObject;
							}
						}
					}
					int X=44;
					int Y = 7;
					int i = X*46 + Y;
					Vector3 temp = poses [i];
					instance.getDotTouches()[i].Activate();
					GameManager.Instance.isIntersect(new Rect(temp, new Vector2(0.1f,0.1f)), BuildingHandler.BuildingTypes.oilStorage, 0, false);
					// This is the last sub-step, so the tutorial moves on here rather than raising
					// counter.
					TutorialManager.Instance.state = (TutorialManager.Instance.state + 1);
					TutorialManager.Instance.tutorialStateHandler();
					Destroy(gameObject);
				}
				break;

			}
		}
	}
	/// <summary>
	/// Intersects the camera ray through the screen point with the plane z = z, whose normal is
	/// Vector3.forward. The bool result of Plane.Raycast is not checked, so the returned point uses
	/// whatever distance that call set.
	/// </summary>
	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
	{
		Ray ray = Camera.main.ScreenPointToRay (screenPosition);
		Plane xy = new Plane (Vector3.forward, new Vector3 (0, 0, z));
		float distance;
		xy.Raycast (ray, out distance);
		return ray.GetPoint (distance);

		
	}

	/// <summary>
	/// Builds the target from the BuildingsSignTutorial positionHandler fractions. It scales them
	/// by the second camera's pixel size, adds 60 to x and multiplies y by 10, then accepts taps
	/// within ±30 px horizontally and ±20 px vertically. Example: x = 0.1 on a 1000 px wide camera
	/// gives 160, so x must fall between 130 and 190. Camera.allCameras[1] requires at least two
	/// active cameras.
	/// </summary>
	public void goToCreateBarrack(){
		
		Vector3 mouseDragPos = Input.mousePosition;
		
		float buildingButtonPos_x = GameObject.Find("BuildingsSignTutorial").GetComponent<positionHandler>().x;
		float buildingButtonPos_y = GameObject.Find("BuildingsSignTutorial").GetComponent<positionHandler>().y;
		
		buildingButtonPos_x = buildingButtonPos_x * Camera.allCameras[1].pixelWidth;
		buildingButtonPos_y = buildingButtonPos_y * Camera.allCameras[1].pixelHeight;
		
		buildingButtonPos_x = buildingButtonPos_x + 60;
		buildingButtonPos_y = buildingButtonPos_y * 10;
		
		// The eight tests reduce to one box check around the computed point.
		if (mouseDragPos.x > (buildingButtonPos_x - 30) && mouseDragPos.y < (buildingButtonPos_y + 20)  && 
		    mouseDragPos.x < (buildingButtonPos_x + 30) && mouseDragPos.y < (buildingButtonPos_y + 20)  &&
		    mouseDragPos.x > (buildingButtonPos_x - 30) && mouseDragPos.y > (buildingButtonPos_y - 20)  &&
		    mouseDragPos.x < (buildingButtonPos_x + 30) && mouseDragPos.y > (buildingButtonPos_y - 20)
		    ) {
			
			GameManager.Instance.displayMenu.showBuildingMenu();
			TutorialManager.Instance.state = (TutorialManager.Instance.state + 1);
			TutorialManager.Instance.tutorialStateHandler();
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Accepts taps with x between 0.5 and 0.7 and y between 0.6 and 0.9 of the main camera's size.
	/// It then places the barracks, hides the building menu and returns to city mode before
	/// advancing.
	/// </summary>
	public void finalBarrackCreate(){
		Vector3 mousePos = Input.mousePosition;	
		Vector2 pos = new Vector2 ();
		pos.x = mousePos.x / Camera.main.pixelWidth;
		pos.y = mousePos.y / Camera.main.pixelHeight;
		
		if (pos.x > 0.5f && pos.y < 0.9f && 
		    pos.x < 0.7f && pos.y < 0.9f &&
		    pos.x > 0.5f && pos.y > 0.6f &&
		    pos.x < 0.7f && pos.y > 0.6f 
		    ) {

			GameObject.Find("BuildingPositionManager").GetComponent<buildingPositionHandler>().makeBarracks(true);
			GameManager.Instance.displayMenu.hideBuildingMenu();
			GameManager.Instance.goToCityMode(false);
			TutorialManager.Instance.state = (TutorialManager.Instance.state + 1);
			TutorialManager.Instance.tutorialStateHandler();
			Destroy(gameObject);
			
		}		
	}

	/// <summary>
	/// Accepts taps with x between 0.6 and 0.79 and y between 0.1 and 0.29, since both lower y
	/// bounds apply. The barracks clone's intPosition is sent as the build id, and the clone is
	/// kept in the static field for goToBarracks.
	/// </summary>
	public void finalBarrackCreate2(){
		Vector3 mousePos = Input.mousePosition;	
		Vector2 pos = new Vector2 ();
		pos.x = mousePos.x / Camera.main.pixelWidth;
		pos.y = mousePos.y / Camera.main.pixelHeight;
		Debug.Log (pos);
		if (pos.x > 0.6f && pos.y < 0.29f && 
		    pos.x < 0.79f && pos.y < 0.29f &&
		    pos.x > 0.6f && pos.y > 0.09f &&
		    pos.x < 0.79f && pos.y > 0.1f 
		    ) {

			//making call to create barracks
			barracks = GameObject.Find ("Barracks1(Clone)");
			int id = barracks.transform.GetComponent<BuildingHandler>().intPosition;

			GameManager.Instance.sendMakeBarracksRequest(id , false);
			GameManager.Instance.potentialBuildMode = false;
			GameManager.Instance.sendSaveCastleRequest();
			
			TutorialManager.Instance.state = (TutorialManager.Instance.state + 1);
			TutorialManager.Instance.tutorialStateHandler();

			GameManager.Instance.sendSaveCastleRequest();
			GameManager.Instance.potentialBuildMode = false;
			
			// Removes the parents of all objects tagged "buildornot".
			GameObject[] objList = GameObject.FindGameObjectsWithTag("buildornot");
			
			for(int o=0;o<objList.Length;o++) {
				try {//when the buildor not list is deleted another cubse it do not exist and it's null
					DestroyImmediate(objList[o].transform.parent.gameObject);
				} catch(System.Exception) {
				}	
			}
			
			
			

			Destroy(gameObject);
		}		
	}

	/// <summary>
	/// Plays the barracks sound, places the UpdatingMenu at fractions 0.5 and 0.12, selects
	/// barracks index 0 and advances.
	/// </summary>
	public void forceClickOnBarrack(){
		Vector3 mousePos = Input.mousePosition;	
		Debug.Log (mousePos.x +" "+ mousePos.y);

		if (mousePos.x > 911 && mousePos.y < 210 &&
		    mousePos.x < 1035f && mousePos.y < 210f &&
		    mousePos.x > 911 && mousePos.y > 120 &&
		    mousePos.x < 1035f && mousePos.y > 120 
		    ) {
			
		}

		Camera.main.GetComponent<soundHandler>().runEffectForBuilding(BuildingHandler.BuildingTypes.barracks);

		GameObject.Find ("UpdatingMenu").GetComponent<ui_availibility_handler>().totalX = 0.5f;
		GameObject.Find ("UpdatingMenu").GetComponent<ui_availibility_handler>().totalY = 0.12f;
		GameManager.Instance.selectedBuildingName = BuildingHandler.BuildingTypes.barracks;
		GameManager.Instance.selectedBuildingIndex = 0;

		TutorialManager.Instance.state = (TutorialManager.Instance.state + 1);
		TutorialManager.Instance.tutorialStateHandler();
		Destroy(gameObject);

	} 

	/// <summary>
	/// Accepts taps with x between 0.69 and 0.79 and y between 0.19 and 0.39 of the main camera's
	/// size.
	/// </summary>
	public void goToBarracks () {
		Vector2 pos = new Vector2 ();
		pos.x = Input.mousePosition.x / Camera.main.pixelWidth;
		pos.y = Input.mousePosition.y / Camera.main.pixelHeight;
		
		if (pos.x > 0.69f && pos.y < 0.39f && 
		    pos.x < 0.79f && pos.y < 0.39f &&
		    pos.x > 0.69f && pos.y > 0.19f &&
		    pos.x < 0.79f && pos.y > 0.19f 
		    ) {
			// barracks was set by finalBarrackCreate2 on an earlier step's object; the field is static.
			DestroyImmediate (barracks);
			GameManager.Instance.selectedBuildingName = BuildingHandler.BuildingTypes.barracks;
			GameManager.Instance.selectedBuildingIndex = 0;
			GameManager.Instance.displayMenu.showBarracksDialog ();
			
			// The state is raised twice before the single tutorialStateHandler call, so the
			// handler sees state + 2 and the state in between never gets handled.
			TutorialManager.Instance.state = (TutorialManager.Instance.state + 1);
			TutorialManager.Instance.state = (TutorialManager.Instance.state + 1);
			TutorialManager.Instance.tutorialStateHandler();
			Destroy (gameObject);
			
		}
	}

	/// <summary>
	/// Cases 0 and 1 share one branch: each tap with x between 0.19 and 0.39 and y between 0.39 and
	/// 0.69 adds one to waeponCounter. Once the count is 2, a tap with x between 0.69 and 0.89 and
	/// y between 0.59 and 0.79 queues build request 0 and advances.
	/// </summary>
	public void createTwoGranite(){
		Vector2 pos = new Vector2 ();
		pos.x = Input.mousePosition.x / Camera.main.pixelWidth;
		pos.y = Input.mousePosition.y / Camera.main.pixelHeight;
		switch (waeponCounter) {
		case 0:	
		case 1:

			if (pos.x > 0.19f && pos.y < 0.69f && 
			    pos.x < 0.39f && pos.y < 0.69f &&
			    pos.x > 0.19f && pos.y > 0.39f &&
			    pos.x < 0.39f && pos.y > 0.39f 
			    ) {
				
				waeponCounter ++;
				GameManager instance = GameManager.Instance;
			}


			// This check runs in the same call as the increment, so the second accepted tap swaps
			// the "back" sprite to id 1 and moves it to y = -30 at once.
			if (waeponCounter == 2) {
				Transform temp = this.transform.FindChild("back");
				temp.GetComponent<tk2dSprite>().spriteId = 1;
				temp.transform.localPosition=new Vector3(0f,-30f,0f);
			}
				break;
			case 2:
			if (pos.x > 0.69f && pos.y < 0.79f && 
				pos.x < 0.89f && pos.y < 0.79f &&
				pos.x > 0.69f && pos.y > 0.59f &&
				pos.x < 0.89f && pos.y > 0.59f 
				) {
				GameManager.Instance.activeBarracksDialog = 0;
				WeaponManager.Instance.sendQueueBuildRequest(0);
				TutorialManager.Instance.state = (TutorialManager.Instance.state + 1);
				TutorialManager.Instance.tutorialStateHandler();
				Destroy(gameObject);
			}
			break;
		}


	}

		

	public void goToBattle(){
		TutorialManager.Instance.state = (TutorialManager.Instance.state + 1);
		TutorialManager.Instance.tutorialStateHandler();
		Destroy(gameObject);
	}


	/// <summary>
	/// Must be started with StartCoroutine. It waits the given seconds in scaled time and then
	/// advances through goToNextState.
	/// </summary>
	public IEnumerator destroyAfterAwhile(float time) {
		yield return new WaitForSeconds(time);
		goToNextState();
	}
	public void giveGiftButton(){
		TutorialManager.Instance.state = (TutorialManager.Instance.state + 1);
		TutorialManager.Instance.tutorialStateHandler();
		Destroy(gameObject);
	}

}
