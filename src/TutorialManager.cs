/*
 * Drives a step-by-step in-game tutorial from one TutorialManager that persists across scene
 * loads. setFirstState maps a saved step number back to the first step of its group, and
 * tutorialStateHandler then dispatches on state to one step method. Most step methods clone a
 * dialog prefab, activate it, and move the shared markers neshangar2, BuildingsSignTutorial and
 * BarracksSignTutorial by writing 0–1 screen fractions into their positionHandler, often after
 * projecting a world position through a camera. The battle steps hide the woods and spawn a
 * tutorial thrower, and goToBattle snapshots GameManager.buildings, which finishBattle and
 * ResetBuildingPoses later use to restore the city.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TutorialManager : MonoBehaviour
{
	public int buildingsCounter = 0;
	/// <summary>
	/// Current step: setFirstState sets it, tutorialStateHandler reads it, and the getName reward
	/// callback sets it to noTutorial.
	/// </summary>
	public TutorialState state;
	/// <summary>
	/// Dialog prefabs: a step method clones one of these with Instantiate and activates the clone,
	/// so the prefab itself is never shown.
	/// </summary>
	public GameObject firstLoginShahrbanoo;
	public GameObject clickOnEditingModeButton;
	public GameObject beforeClickOnWoodTypeDialog;
	public GameObject clickOnWoodTypeDialog;
	public GameObject createDeffenceWoodDialog;
	public GameObject attackWarningDialog;
	public GameObject createBarrackDialog;
	public GameObject createFinalBarrack;
	public GameObject createFinalBarrack2;
	public GameObject createWeaponDialog;
	public GameObject clickOnBarrack;
	public GameObject GiftDialog;
	public GameObject finalStage;
	public GameObject whileAttack;
	public GameObject goToBarrackDialog;
	public GameObject createTwoGraniteDialog;
	public GameObject ReadyMessageForBattleDialog;
	public GameObject winDialog;

	/// <summary>
	/// The single kept instance, set by the first Awake or lazily by the Instance getter.
	/// </summary>
	private static TutorialManager instance;

	/// <summary>
	/// Found by hierarchy path in Start; showEditingModeButton projects its position, so Start must
	/// have run before that step.
	/// </summary>
	private GameObject editModeButton;

	public GameObject grenade;
	public GameObject thrower;
	private int throwCounter;

	/// <summary>
	/// Snapshot of GameManager.buildings taken at the end of goToBattle; it stays null until that
	/// coroutine has finished its wait, and ResetBuildingPoses walks it.
	/// </summary>
	private GameObject[] buildings;
	/// <summary>
	/// Seconds goToBattle waits before showing its dialog: setFirstState sets 30, but the
	/// goToBattleDialog branch of tutorialStateHandler overwrites it with 1 just before starting
	/// the coroutine.
	/// </summary>
	public int waitTimer;
	/// <summary>
	/// Live clone of the whileAttack overlay, made by prepareDummyAttack and destroyed by
	/// destroyAfterAwhile.
	/// </summary>
	public GameObject whileAttack2;
	/// <summary>
	/// Set on the first prepareDummyAttack so the whileAttack overlay is cloned at most once.
	/// </summary>
	private bool isAttack;

	/// <summary>
	/// The steps in order; the tutorial moves on with state + 1. Each upper-case name is another name
	/// for the step just above it, so it adds no step and changes no number.
	/// </summary>
	public enum TutorialState{
		firstLogin = 0, 
		showEditingModeButton = 1, 
		finalBarrackCreate,
		finalBarrackCreate2,
		clickeOnBarrack,
		createWeapon,
		showGifts,
		CARD_DONE = showGifts,
		goToBattleDialog,
		GO_TO_BATTLE = goToBattleDialog,
		teachBattling, 
		finishBattle, 
		GO_TO_CITY = finishBattle,
		showEditingModeButton2, 
		beforeShowChoosWoodType,
		showChoosWoodType, 
		showCreateDeffenceWood,
		finalStage,
		dummyWoodTutorialEarned = finalStage,
		getName,
		noTutorial
	}

	/// <summary>
	/// Because instance is static, every later copy sees the first one and destroys its own
	/// GameObject; buildingsCounter is reset before that check, so a duplicate also resets its
	/// counter.
	/// </summary>
	void Awake () {
		buildingsCounter = 0;
		if (instance == null) {
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else if (instance != this) {
			Destroy(gameObject);
		}
	}

	public static TutorialManager Instance {
		get {
			// If read before any Awake has run, falls back to the TutorialManager on the
			// GameObject named GameManager and caches it.
			return instance ?? (instance = GameObject.Find ("GameManager").GetComponent<TutorialManager>());
		}
	}

	void Start ()
	{
		// Walks UICam > village_ui_components > hudbl > build (1); a renamed or missing child
		// throws here, leaving editModeButton null.
		editModeButton = GameObject.Find ("UICam").transform.FindChild ("village_ui_components").FindChild ("hudbl").FindChild ("build (1)").gameObject;

	}

	/// <summary>
	/// Maps a saved step number to the first step of its group. For example, 3
	/// (finalBarrackCreate2) restarts at 1 (showEditingModeButton) and 12 restarts at 10
	/// (showEditingModeButton2). It also resets waitTimer to 30.
	/// </summary>
	public void setFirstState(int stateNumber){
		// Default for a number that no case matches, such as a negative one.
		state = TutorialState.noTutorial;
		waitTimer = 30;
		// 16 is the value of noTutorial, so a larger number such as 20 becomes 16 and the tutorial
		// counts as done.
		if(stateNumber > 16)
			stateNumber = 16;	   
		// Each alias has the same value as the step above it, so an alias label would duplicate a
		// case; only the primary names appear here.
		switch (( TutorialState)stateNumber){
		    case TutorialState.firstLogin: 
			    state = TutorialState.firstLogin;
			    break;
		    case TutorialState.showEditingModeButton: 
			    state = TutorialState.firstLogin;
			    break;
		    case TutorialState.finalBarrackCreate :
			    state = TutorialState.showEditingModeButton;
			    break;
		    case TutorialState.finalBarrackCreate2:
			    state = TutorialState.showEditingModeButton;
			    break;
		    case TutorialState.clickeOnBarrack:
			    state = TutorialState.showEditingModeButton;
			    break;
		    case TutorialState.showGifts:
			    state = TutorialState.showGifts;
			    break;
		    case TutorialState.createWeapon:
			    state = TutorialState.createWeapon;
			    break;
		    case TutorialState.goToBattleDialog:
			    state = TutorialState.goToBattleDialog;
			    break;
		    case TutorialState.teachBattling: 
			    state = TutorialState.goToBattleDialog;
			    break;
		    case TutorialState.finishBattle : 
			    state = TutorialState.goToBattleDialog;
			    break;
		    case TutorialState.showEditingModeButton2 : 
			    state = TutorialState.showEditingModeButton2;
			    break;
		    case TutorialState.beforeShowChoosWoodType:
			    state = TutorialState.showEditingModeButton2;
			    break;
		    case TutorialState.showChoosWoodType :
			    state = TutorialState.showEditingModeButton2;
			    break;
		    case TutorialState.showCreateDeffenceWood:
			    state = TutorialState.showEditingModeButton2;
			    break;
		    case TutorialState.finalStage:
			    state = TutorialState.finalStage;
			    break;
		    case TutorialState.getName:
			    state = TutorialState.finalStage;
			    break;
			case TutorialState.noTutorial:
				state = TutorialState.noTutorial;
				break;
		}
	}

	/// <summary>
	/// Runs the current step once. On every call it first calls sendSetNickNameRequest with
	/// "tutorial", then dispatches on state.
	/// </summary>
	public void tutorialStateHandler(){

		GameManager.Instance.sendSetNickNameRequest ("tutorial");

		switch (state) {
		case TutorialState.firstLogin: 
			showFirstLoginDialog ();
			break;
		case TutorialState.showEditingModeButton : 
			showEditingModeButton ();
			break;
		case TutorialState.finalBarrackCreate :
			createBarrack ();
			break;
		case TutorialState.finalBarrackCreate2:
			finalBarrackCreate ();
			break;
		case TutorialState.clickeOnBarrack:
			barrackPositioning ();
			break;
		case TutorialState.showGifts:
			showGifts ();
			break;
		case TutorialState.createWeapon:
			createWeapon ();
			break;
		case TutorialState.goToBattleDialog:
			// Forces a one-second wait, overriding the 30 set by setFirstState.
			waitTimer = 1;
			StartCoroutine (goToBattle ());
			break;
		case TutorialState.teachBattling: 
			prepareDummyAttack ();
			break;
		case TutorialState.finishBattle : 
			// Both coroutines start in the same frame: the overlay is destroyed after 0.1 s, while
			// finishBattle clears bullets and waits 3 s before restoring the city.
			StartCoroutine (destroyAfterAwhile ());
			StartCoroutine (finishBattle ());
			break;
		case TutorialState.showEditingModeButton2 : 
			showEditingModeButton (true);
			break;
		case TutorialState.beforeShowChoosWoodType:
			beforeShowChooseWoodType ();
			break;
		case TutorialState.showChoosWoodType :
			showChooseWoodType ();
			break;
		case TutorialState.showCreateDeffenceWood:
			createDeffenciveWood ();
			break;
		case TutorialState.finalStage:
			showFinalStage ();
			break;
		case TutorialState.getName:
			// Last step: shows a single instant reward of 200 gems. When that UI calls back, the
			// nickname dialog opens, state becomes noTutorial and the nickname request is sent
			// again.
			List<RewardManager.Reward> list = new List<RewardManager.Reward> ();
			RewardManager.Reward rw = new RewardManager.Reward ();
			rw.rType = RewardManager.RewardType.rewardGem;
			rw.tType = RewardManager.Type.instant;
			rw.value = 200;
			list.Add (rw);
			RewardManager.Instance.showRewardInUi (list, 0, () => {GameManager.Instance.ShowNickNameDialog (); state = TutorialState.noTutorial;
			GameManager.Instance.sendSetNickNameRequest ("tutorial");});
			break;
		}
	}

	public void showFirstLoginDialog(){
		// Panning is switched off here; finishBattle and showFinalStage switch it back on.
		Camera.main.GetComponent<panCamera> ().enabled = false;
		// Every dialog in this class is cloned at the same fixed point (1000, 1000, -99) and then
		// activated.
		GameObject go = (GameObject)Instantiate (firstLoginShahrbanoo, new Vector3 (1000, 1000, -99), Quaternion.identity);
		go.gameObject.SetActive (true);
	}

	/// <summary>
	/// tutorialStateHandler calls this for showEditingModeButton and, with secontTime true, for
	/// showEditingModeButton2; the flag only swaps the dialog text.
	/// </summary>
	public void showEditingModeButton(bool secontTime = false){

		// Projected through Camera.allCameras[1], the same camera whose pixel size normalizes the
		// result below.
		Vector3 screenPos = Camera.allCameras [1].WorldToScreenPoint (editModeButton.transform.position);
		Camera.main.GetComponent<panCamera> ().enabled = false;
		GameObject go = (GameObject)Instantiate (clickOnEditingModeButton, new Vector3 (1000, 1000, -99), Quaternion.identity);
		go.gameObject.SetActive (true);

		if (secontTime) {
			(go.transform.FindChild ("text").GetComponent<tk2dTextMesh> ()).text = 
				".ﻢﯿﻨﮐ ﻩﺩﺎﻣﺁ ﻭﺭ ﻥﻮﻣﺩﻮﺧ ﺪﯾﺎﺑ ﻦﻨﮐ ﻪﻠﻤﺣ ﻥﻮﻤﻬﺑ ﻪﮑﻨﯾﺍ ﺯﺍ ﻞﺒﻗ\n" +
					"!ﻢﯾﺯﺎﺴﺑ ﺏﻮﭼ ﺪﯾﺎﺑ ﻉﺎﻓﺩ ﯼﺍﺮﺑ";
		}


			
		// Pixels become 0–1 fractions of that camera's view. A button at (900, 120) on an
		// 1800×1200 view gives x 0.5 and y 0.1, and the marker is placed at y 0.25, which is 0.15
		// above the button.
		screenPos.x = screenPos.x/Camera.allCameras[1].pixelWidth;
		screenPos.y = screenPos.y/Camera.allCameras[1].pixelHeight;

		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().x = screenPos.x;
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().y = screenPos.y + 0.15f;
	}

	public void beforeShowChooseWoodType(){
		GameObject go = (GameObject)Instantiate (beforeClickOnWoodTypeDialog, new Vector3 (1000, 1000, -99), Quaternion.identity);
		go.gameObject.SetActive (true);

		// Fixed marker position, not derived from any object.
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().x = 0.65f;
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().y = .3f;

	}

	public void showChooseWoodType(){
		GameObject redButton = GameObject.Find ("red_diamond_button (1)");
		Vector3 screenPos = redButton.transform.position;
		screenPos = Camera.allCameras[1].WorldToScreenPoint(screenPos);
		screenPos.x = screenPos.x/Camera.main.pixelWidth;
		screenPos.y = screenPos.y/Camera.main.pixelHeight;

		GameObject go = (GameObject)Instantiate (clickOnWoodTypeDialog, new Vector3 (1000, 1000, -99), Quaternion.identity);
		go.gameObject.SetActive (true);
		// 10 is far outside the 0–1 fractions the projected positions use; other steps use 5 or 10
		// in the same way for a marker that is not needed.
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().x = 10;
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().y = 10;

		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().x = .48f;
		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().y = -0f;
		// Enlarged to 2.6 here; barrackPositioning sets 1.5 and goToBattle sets 3.8, so each step
		// sets its own scale.
		GameObject.Find ("BarracksSignTutorial").transform.localScale = new Vector3(2.6f, 2.6f, 1);

	}

	/// <summary>
	/// Projects the world origin through the main camera before the camera is moved, so the dialog
	/// sits where the origin was on screen at the start of this step.
	/// </summary>
	public void createDeffenciveWood(){

		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().x = 1.533f;
		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().y = 1.082f;

		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().x = 5;
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().y = 5;

		Vector3 screenPos = Camera.main.WorldToScreenPoint(Vector3.zero);

		screenPos.x = screenPos.x/Camera.main.pixelWidth;
		screenPos.y = screenPos.y/Camera.main.pixelHeight;

		// Drops the main camera 20 units at once, then calls setPositionForCamera with (140, 80,
		// -300).
		Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x,
			Camera.main.transform.position.y - 20,
			Camera.main.transform.position.z);

		GameObject go = (GameObject)Instantiate (createDeffenceWoodDialog, new Vector3 (1000, 1000, -99), Quaternion.identity);
		// The dialog's own positionHandler receives the normalized origin position.
		go.GetComponent<positionHandler> ().x = screenPos.x;
		go.GetComponent<positionHandler> ().y = screenPos.y;
		go.gameObject.SetActive (true);
		Camera.main.GetComponent<panCamera> ().setPositionForCamera (new Vector3 (140, 80, -300), 0.1f, true);
	}

	public void showAttackWarningDialog(){
		GameObject go = (GameObject)Instantiate (attackWarningDialog, new Vector3 (1000, 1000, -99), Quaternion.identity);
		go.gameObject.SetActive (true);
	}

	/// <summary>
	/// Spawns the first thrower prefab in tutorial mode with shooting object 0, named GRANITE;
	/// prepareDummyAttack does the same with object 12.
	/// </summary>
	public void showEnemyAttacking(){

		GameObject thrPos = GameObject.Find ("throwerPos");
		// The shared throwerPos object is moved first, and the thrower is cloned at its new
		// position.
		thrPos.transform.position  = new Vector3 (-327, 90, 0);

		GameObject thrower_ = (GameObject)Instantiate (WeaponManager.Instance.throwers[0], thrPos.transform.position, new Quaternion ());
			DragAndShootKesh shoot_ = thrower_.GetComponentInChildren<DragAndShootKesh> ();
			shoot_.shootingObject = WeaponManager.Instance.ShootingObjects[0];
			shoot_.weaponIndex = 0;
			shoot_.weaponName = "GRANITE";
			shoot_.isTutorial = true;
			Camera.main.transform.GetComponent<panCamera> ().setPositionForCamera (new Vector3 (-200,90,-400), 0.1f, true);
	}
		
	public void createBarrack(){
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().x = 10;
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().y = 10;

		GameObject edit_mode = GameObject.Find ("button_circle (3)").gameObject;
		Vector3 screenPos = edit_mode.transform.position;
		// The button's world position is shifted by (-3, -2) before it is projected through camera
		// 1.
		screenPos.y =screenPos.y-2;
		screenPos.x = screenPos.x-3;
		screenPos = Camera.allCameras[1].WorldToScreenPoint(screenPos);
		Camera.main.GetComponent<panCamera> ().enabled = false;

		GameObject go = (GameObject)Instantiate (createBarrackDialog, new Vector3 (1000, 1000, -99), Quaternion.identity);
		go.gameObject.SetActive (true);
		Camera.main.transform.GetComponent<panCamera> ().setPositionForCamera (new Vector3 (110,80,-300), 0.1f, true);

		screenPos.x = screenPos.x/Camera.allCameras[1].pixelWidth;
		screenPos.y = screenPos.y/Camera.allCameras[1].pixelHeight;
		// Adds one whole view height, so a normalized y of 0.2 becomes 1.2. finalBarrackCreate and
		// barrackPositioning use 1 - y instead.
		screenPos.y=1+screenPos.y;

		GameObject.Find ("BuildingsSignTutorial").GetComponent<positionHandler> ().x = screenPos.x;
		GameObject.Find ("BuildingsSignTutorial").GetComponent<positionHandler> ().y = screenPos.y;
	}

	public void finalBarrackCreate(){

		GameObject.Find ("BuildingsSignTutorial").GetComponent<positionHandler> ().x = 10;
		GameObject.Find ("BuildingsSignTutorial").GetComponent<positionHandler> ().y = 10;

		// GameObject.Find returns null if nothing is named Barracks, and reading .gameObject then
		// throws.
		GameObject signPosi = GameObject.Find ("Barracks").gameObject;
		Vector3 screenPos = signPosi.transform.position;
		screenPos.x=screenPos.x-40;
		screenPos.y=screenPos.y+40;
		screenPos =Camera.allCameras[1].WorldToScreenPoint(screenPos);
		Camera.main.GetComponent<panCamera> ().enabled = false;

		GameObject go = (GameObject)Instantiate (createFinalBarrack, new Vector3 (1000, 1000, -99), Quaternion.identity);
		go.gameObject.SetActive (true);

		screenPos.x = screenPos.x/Camera.allCameras[1].pixelWidth;
		screenPos.y = screenPos.y/Camera.allCameras[1].pixelHeight;
		screenPos.y=1-screenPos.y;
		// BarracksSignTutorial goes to the fixed fraction (0.5, 0.55).
		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().x = .5f;
		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().y = .55f;

	}

	/// <summary>
	/// Needs a placed object named Barracks1(Clone); if none exists, Find returns null and the next
	/// line throws.
	/// </summary>
	public void barrackPositioning(){

		GameObject buildingPosi = GameObject.Find ("Barracks1(Clone)").gameObject;
		Vector3 buildingPosiVec = buildingPosi.transform.position;
		// The point is moved 57 world units right and normalized through Camera.allCameras[0]:
		// pixel x 540 on a 1080-wide view gives marker x 0.5. The y computed alongside is replaced
		// by the fixed 0.085.
		buildingPosiVec.x = buildingPosiVec.x + 57;
		Vector3 screenPos = Camera.allCameras [0].WorldToScreenPoint (buildingPosiVec);
		screenPos.x = screenPos.x / Camera.allCameras [0].pixelWidth;
		screenPos.y = screenPos.y / Camera.allCameras [0].pixelHeight;
		screenPos.y = 1 - screenPos.y;

		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().x = screenPos.x;
		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().y = 0.085f;
		GameObject.Find ("BarracksSignTutorial").transform.localScale = new Vector3 (1.5f, 1.5f, 1f);

		GameObject go = (GameObject)Instantiate (createFinalBarrack2, new Vector3 (1000, 1000, -99), Quaternion.identity);
		go.gameObject.SetActive (true);


		GameObject.Find ("BuildingsSignTutorial").GetComponent<positionHandler> ().x = 10;
		GameObject.Find ("BuildingsSignTutorial").GetComponent<positionHandler> ().y = 10;
	}
		
	public void showGifts(){
		// Moves all three shared markers to (10, 10) before the gift dialog appears; createWeapon
		// repeats the same reset.
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().x = 10;
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().y = 10;
		GameObject.Find ("BuildingsSignTutorial").GetComponent<positionHandler> ().x = 10;
		GameObject.Find ("BuildingsSignTutorial").GetComponent<positionHandler> ().y = 10;
		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().x = 10;
		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().y = 10;

		GameObject go = (GameObject)Instantiate (GiftDialog, new Vector3 (1000, 1000, -99), Quaternion.identity);
		go.gameObject.SetActive (true);
	}
		
	public void createWeapon(){

		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().x = 10;
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().y = 10;
		GameObject.Find ("BuildingsSignTutorial").GetComponent<positionHandler> ().x = 10;
		GameObject.Find ("BuildingsSignTutorial").GetComponent<positionHandler> ().y = 10;
		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().x = 10;
		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().y = 10;

		GameObject go = (GameObject)Instantiate (createWeaponDialog, new Vector3 (1000, 1000, -99), Quaternion.identity);
		go.gameObject.SetActive (true);


			// The dialog's destroyAfterAwhile(14) is started on this manager, so the coroutine is
			// tied to the manager's lifetime rather than the dialog's.
			StartCoroutine (go.GetComponent<TutorialStateChanger>().destroyAfterAwhile(14));

	}

	public void showBarrackForceClick(){


		GameObject go = (GameObject)Instantiate (clickOnBarrack, new Vector3 (1000, 1000, -99), Quaternion.identity);
		go.gameObject.SetActive (true);
		// Fixed marker spot with rotation reset to identity; goToBarrack and
		// showCreateTwoGraniteDialog do the same with their own values.
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().x = 0.775f;
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().y = 0.33f;
		GameObject.Find ("neshangar2").transform.rotation = Quaternion.Euler (0, 0, 0);

	}

	public void goToBarrack(){
		GameObject go = (GameObject)Instantiate (goToBarrackDialog, new Vector3 (1000, 1000, -99), Quaternion.identity);
		go.gameObject.SetActive (true);
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().x = 0.65f;
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().y = 0.27f;
		GameObject.Find ("neshangar2").transform.rotation = Quaternion.Euler (0, 0, 0);
	}

	public void showCreateTwoGraniteDialog(){
		GameObject go = (GameObject)Instantiate (createTwoGraniteDialog, new Vector3 (1000, 1000, -99), Quaternion.identity);
		go.gameObject.SetActive (true);
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().x = 5;
		GameObject.Find ("neshangar2").GetComponent<positionHandler> ().y = 5;
		GameObject.Find ("neshangar2").transform.rotation = Quaternion.Euler (0, 0, 0);

	}

	/// <summary>
	/// Waits waitTimer seconds, which is 1 when started by tutorialStateHandler. It then moves and
	/// enlarges BarracksSignTutorial, sets GameManager.dark false and enablePan true, and shows the
	/// ready dialog.
	/// </summary>
	public IEnumerator  goToBattle(){
		yield return new WaitForSeconds (waitTimer);

		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().x = .86f;
		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().y = -0.05f;
		GameObject.Find ("BarracksSignTutorial").transform.localScale = new Vector3(3.8f, 3.8f, 1);


		GameManager.Instance.dark = false;
		GameManager.Instance.enablePan = true;
		GameObject go = (GameObject)Instantiate (ReadyMessageForBattleDialog, new Vector3 (1000, 1000, -99), Quaternion.identity);
		go.gameObject.SetActive (true);

		// Taken last, so finishBattle's reset only works after this coroutine has completed.
		buildings = GameManager.Instance.buildings.ToArray ();


	}

	/// <summary>
	/// Sets up the scripted attack: hides the city, profile and matchmaking UI, shows the attack
	/// UI, deactivates the woods and spawns a level-6 FIRE_BOMB thrower.
	/// </summary>
	public void prepareDummyAttack(){
		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().x = 10;
		GameObject.Find ("BarracksSignTutorial").GetComponent<positionHandler> ().y = -0.05f;

		// Repeated calls skip the overlay but redo everything else, cloning one more thrower each
		// time.
		if (!isAttack) {
			isAttack = true;
		
			whileAttack2 = (GameObject)Instantiate (whileAttack, new Vector3 (1000, 1000, -99), Quaternion.identity);
			whileAttack2.gameObject.SetActive (true);
		}
		GameManager.Instance.hideCityUI ();
		GameManager.Instance.HideProfileUI ();
		GameManager.Instance.HideMatchMakingUI ();
		GameManager.Instance.ShowAttackUI ();

		GameManager.Instance.enablePan = true;

		throwCounter++;

		GameManager gm = GameManager.Instance;
		// Every wood is deactivated; finishBattle reactivates them all after its 3-second wait.
		for (int i = 0; i < gm.woods.Count; i++) {
			gm.woods[i].SetActive (false);
		}


		GameObject thrPos = GameObject.Find ("throwerPos");
		thrPos.transform.position  = new Vector3 (-327, 90, 0);

			GameObject thrower_ = (GameObject)Instantiate (WeaponManager.Instance.throwers[0], thrPos.transform.position, new Quaternion ());
			DragAndShootKesh shoot_ = thrower_.GetComponentInChildren<DragAndShootKesh> ();
			shoot_.shootingObject = WeaponManager.Instance.ShootingObjects[12];
			shoot_.weaponIndex = 12;
			shoot_.weaponName = "FIRE_BOMB";
			shoot_.isTutorial = true;
			shoot_.level = 6;
			Camera.main.transform.GetComponent<panCamera> ().setPositionForCamera (new Vector3 (-200,90,-400), 0.1f, true);

	}
		

	public IEnumerator  destroyAfterAwhile(){
		yield return new WaitForSeconds (.1f);
		Destroy (whileAttack2);
	}

	/// <summary>
	/// Bullets tagged "bullet" are destroyed at once, before the 3-second wait.
	/// </summary>
	public IEnumerator finishBattle(){
		Camera.main.GetComponent<panCamera> ().enabled = true;
		GameObject[] objs = GameObject.FindGameObjectsWithTag ("bullet");
		for (int i = 0; i < objs.Length; i++) {
			Destroy (objs [i]);
		}

		yield return new WaitForSeconds (3);
		GameManager gm = GameManager.Instance;
		for (int i = 0; i < gm.woods.Count; i++) {
			gm.woods [i].SetActive (true);
		}
		// After the woods are restored, opens the end-of-battle dialog with false, seven zeros and
		// true, then resets buildings from the goToBattle snapshot.
		BattleManager.Instance.callEndBattleDialog (false, 0,0,0,0,0,0,0,true);


		ResetBuildingPoses ();
	}

	/// <summary>
	/// Reactivates each building, marks validPos false and calls moveToPosition. An exception for
	/// one entry, such as a destroyed building or a missing BuildingHandler, is swallowed so the
	/// rest are still reset. buildings must be non-null, because Length is read outside the try.
	/// </summary>
	public void ResetBuildingPoses(){
		for (int i = 0; i < buildings.Length; i++) {
			try{
				buildings[i].SetActive(true);
				buildings[i].GetComponent<BuildingHandler> ().validPos = false;
				buildings[i].GetComponent<BuildingHandler> ().moveToPosition ();
			}catch(Exception){

			}

		}
	}

	public void showFinalStage(){
		// Re-enables panning that earlier steps turned off, then shows the last dialog.
		Camera.main.GetComponent<panCamera> ().enabled = true;
		GameObject go = (GameObject)Instantiate (finalStage, new Vector3 (1000, 1000, -99), Quaternion.identity);
		go.gameObject.SetActive (true);

	}
}
