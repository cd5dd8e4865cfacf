using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class WeaponManager : MonoBehaviour {
	/// <summary>
	/// The integer value of each entry is used as an index into weaponSDs, ShootingObjects and the
	/// button index fields, and the &gt; 10 check picks the oil price. Reordering the entries would
	/// change all of these.
	/// </summary>
	public enum WeaponType {
		granite,
		giantArrow,
		stoneSpike,
		dynamite,
		grenade,
		graniteDynamite,
		missile,
		stickyBomb,
		spear,		
		soundBomb,
		airStrike,
		fireArrow,
		fireBomb,
		zapper,
		pyramidOfFire,
		laser,
		firePot,
		thunderStorm,
		fireSpray,
		fireMegaBomb,
		thunderMegaBomb,
		none
	};

	private static WeaponManager instance;
	
	public GameObject[] ShootingObjects;
	public GameObject[] throwers;
	public List<List<Tuple<WeaponType, int>>> buildQueue;
	public List<int> buildTimers;
	public List<Tuple<WeaponType, int>> weaponsInventory;
	Dictionary<WeaponType, int> weaponLevels ;

	public GameObject weaponButtonTemplate;
	public GameObject weaponBuildButtonTemplate;
	public GameObject weaponQueueButtonTemplate;

	barHandler weaponBar;
	tk2dTextMesh weaponTimerText;

	List<Tuple<WeaponType, int>> usedWeaponsInBattle;
	List<BattleWeaponButtonHandler> battleWeaponHandlerButtonsList;

	public GameObject inventoryPositioner;
	public tk2dTextMesh inventoryCapacity;
	public tk2dTextMesh barracksCapacity;

	GameObject gemToFinishWeaponsParent;
	GameObject startMakeWeponsButton;
	tk2dTextMesh gemToFinishWeaponGemText;
	public int totallAmmo;
	int boostMultiplier=2;
	/// <summary>
	/// The instance is looked up on the GameManager object the first time it is needed, so it works
	/// even before Awake has run.
	/// </summary>
	public static WeaponManager Instance
	{
		get 
		{
			if (instance == null)
			{
				instance = GameObject.Find("GameManager").GetComponent<WeaponManager>();
			}
			
			return instance;
		}
	}

	void Awake()
	{
		// The first instance survives scene loads. Any later copy destroys its own object.
		if (instance == null)
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	public GameObject getWeaponBattleButton(WeaponType wep, bool list= false)
	{
		GameObject res = Instantiate(weaponButtonTemplate);
		res.GetComponent<tk2dSprite> ().SetSprite (getSpriteIdForWeapon (wep));
		BattleWeaponButtonHandler handler = res.GetComponent<BattleWeaponButtonHandler>();
		if(list)handler.GetComponent<BoxCollider>().size=Vector3.zero;
		handler.weaponindex = (int)wep;
		handler.type = wep;
		handler.updateNumbers(list);
		battleWeaponHandlerButtonsList.Add(handler);
		return res;
	}

	public GameObject getWeaponBuildButton(WeaponType wep, bool disable = false)
	{
		GameObject res = Instantiate(weaponBuildButtonTemplate);
		res.GetComponent<tk2dSprite> ().SetSprite (getSpriteIdForWeapon (wep));
		if(disable)res.GetComponent<tk2dSprite>().color = Color.gray;
		makeWeaponButtonHandler handler = res.GetComponent<makeWeaponButtonHandler>();
		handler.disable = disable;
		handler.weaponIndex = (int)wep;
		handler.type = wep;
		handler.updateNumbers();
		return res;
	}

	public GameObject getWeaponQueueButton(WeaponType wep,int count)
	{
		GameObject res = Instantiate(weaponQueueButtonTemplate);
		res.GetComponent<tk2dSprite> ().SetSprite (getSpriteIdForWeapon (wep));
		weaponQeueButtonHandler handler = res.GetComponent<weaponQeueButtonHandler>();
		handler.weaponIndex = (int)wep;
		handler.type = wep;
		handler.updateNumbers(count);
		return res;
	}

	/// <summary>
	/// Sets up three queues, two gold and one oil, each with an idle timer of -1. This appends to
	/// buildTimers, so that list must already exist and start empty. It also starts the flush
	/// coroutine.
	/// </summary>
	void initiateLists()
	{
		gemToFinishWeaponGemText = GameObject.Find ("gemToFinishWeaponGemText").GetComponent<tk2dTextMesh>();
		gemToFinishWeaponsParent = GameObject.Find ("gemToFinishWeaponParent");
		startMakeWeponsButton = GameObject.Find ("startMakeWeponsButton");
		inventoryCapacity = GameObject.Find ("ammoSpace").GetComponent<tk2dTextMesh>();
		barracksCapacity = GameObject.Find ("ammoSpace").GetComponent<tk2dTextMesh>();

		weaponBar = GameObject.Find ("weaponsBar").GetComponent<barHandler> ();
		weaponTimerText = GameObject.Find ("weaponsTimerText").GetComponent<tk2dTextMesh> ();

		weaponsInventory = new List<Tuple<WeaponType, int>>();
		usedWeaponsInBattle = new List<Tuple<WeaponType, int>>();
		weaponLevels = new Dictionary<WeaponType, int> ();

		buildQueue = new List<List<Tuple<WeaponType, int>>>();
		for(int i = 0 ; i < 3 ; i++)
		{
			List<Tuple<WeaponType, int>> buildq = new List<Tuple<WeaponType, int>>();
			buildQueue.Add(buildq);
			buildTimers.Add(-1);
		}

		battleWeaponHandlerButtonsList = new List<BattleWeaponButtonHandler>();
		StartCoroutine (BufferCouroutine ());
	}

	// Use this for initialization
	void Start () {
		initiateLists ();
	}

	/// <summary>
	/// Sets up a shared launcher for the weapon and returns it. Several weapons reuse the same
	/// thrower slot, so each call overwrites that slot's projectile, index, name and level. The
	/// level lookup throws if setWeaponLevel has not stored a value for the weapon yet.
	/// </summary>
	public GameObject getWeaponThrower(WeaponType wep)
	{
		switch (wep) {
		case WeaponType.granite:
			DragAndShootKesh granitethrower = throwers [0].GetComponentInChildren<DragAndShootKesh> ();
			granitethrower.shootingObject = ShootingObjects [0];
			granitethrower.weaponIndex = (int)WeaponType.granite;
			granitethrower.level = weaponLevels [WeaponType.granite];
			granitethrower.weaponName = "GRANITE";
			return throwers [0];
		case WeaponType.giantArrow:
			DragAndShoot giantarrowthrower = throwers [3].GetComponentInChildren<DragAndShoot> ();
			giantarrowthrower.shootingObject = ShootingObjects [1];
			giantarrowthrower.weaponIndex = (int)WeaponType.giantArrow;
			giantarrowthrower.weaponName = "GIANT_ARROW";
			giantarrowthrower.level = weaponLevels [WeaponType.giantArrow];
			return throwers [3];
		case WeaponType.stoneSpike:
			DragAndShootKesh stonespikethrower = throwers [0].GetComponentInChildren<DragAndShootKesh> ();
			stonespikethrower.shootingObject = ShootingObjects [2];
			stonespikethrower.weaponIndex = (int)WeaponType.stoneSpike;
			stonespikethrower.level = weaponLevels [WeaponType.stoneSpike];
			stonespikethrower.weaponName = "STONE_SPIKE";
			return throwers [0];
		case WeaponType.dynamite:
			dragAndShootFanar dynamitethrower = throwers [1].GetComponentInChildren<dragAndShootFanar> ();
			dynamitethrower.shootingObject = ShootingObjects [3];
			dynamitethrower.weaponIndex = (int)WeaponType.dynamite;
			dynamitethrower.level = weaponLevels [WeaponType.dynamite];
			dynamitethrower.weaponName = "DYNAMITE";
			return throwers [1];
		case WeaponType.grenade:
			DragAndShootKesh grenadethrower = throwers [0].GetComponentInChildren<DragAndShootKesh> ();
			grenadethrower.shootingObject = ShootingObjects [4];
			grenadethrower.weaponIndex = (int)WeaponType.grenade;
			grenadethrower.weaponName = "GRENADE";
			grenadethrower.level = weaponLevels [WeaponType.grenade];
			return throwers [0];
		case WeaponType.graniteDynamite:
			DragAndShootKesh granitedynamitethrower = throwers [0].GetComponentInChildren<DragAndShootKesh> ();
			granitedynamitethrower.shootingObject = ShootingObjects [5];
			granitedynamitethrower.weaponIndex = (int)WeaponType.graniteDynamite;
			granitedynamitethrower.level = weaponLevels [WeaponType.graniteDynamite];
			granitedynamitethrower.weaponName = "GRANITE_DYNAMITE";
			return throwers[0];
		case WeaponType.missile:
			DragAndShoot missilethrower = throwers [4].GetComponentInChildren<DragAndShoot> ();
			missilethrower.shootingObject = ShootingObjects [6];
			missilethrower.weaponIndex = (int)WeaponType.missile;
			missilethrower.level = weaponLevels [WeaponType.missile];
			missilethrower.weaponName = "MISSILE";
			return throwers [4];
		case WeaponType.stickyBomb:
			dragAndShootFanar stickybombthrower = throwers [1].GetComponentInChildren<dragAndShootFanar> ();
			stickybombthrower.shootingObject = ShootingObjects [7];
			stickybombthrower.weaponIndex = (int)WeaponType.stickyBomb;
			stickybombthrower.level = weaponLevels [WeaponType.stickyBomb];
			stickybombthrower.weaponName = "STICKY_BOMB";
			return throwers [1];
		case WeaponType.spear:
			DragAndShootKesh spearthrower = throwers [2].GetComponentInChildren<DragAndShootKesh> ();
			spearthrower.shootingObject = ShootingObjects [8];
			spearthrower.weaponIndex = (int)WeaponType.spear;
			spearthrower.weaponName = "SPEAR";
			spearthrower.level = weaponLevels [WeaponType.spear];
			return throwers [2];
		case WeaponType.soundBomb:
			DragAndShootKesh soundthrower = throwers [0].GetComponentInChildren<DragAndShootKesh> ();
			soundthrower.shootingObject = ShootingObjects [9];
			soundthrower.weaponIndex = (int)WeaponType.soundBomb;
			soundthrower.level = weaponLevels [WeaponType.soundBomb];
			soundthrower.weaponName = "SOUND_BOMB";
			return throwers [0];
		case WeaponType.airStrike:
			DragAndShootKesh airstrikethrower = throwers [0].GetComponentInChildren<DragAndShootKesh> ();
			airstrikethrower.shootingObject = ShootingObjects [10];
			airstrikethrower.weaponIndex = (int)WeaponType.airStrike;
			airstrikethrower.level = weaponLevels [WeaponType.airStrike];
			airstrikethrower.weaponName = "AIR_STRIKE";
			return throwers [0];
		case WeaponType.fireArrow:
			DragAndShoot firearrowthrower = throwers [3].GetComponentInChildren<DragAndShoot> ();
			firearrowthrower.shootingObject = ShootingObjects [11];
			firearrowthrower.weaponIndex = (int)WeaponType.fireArrow;
			firearrowthrower.level = weaponLevels [WeaponType.fireArrow];
			firearrowthrower.weaponName = "FIRE_ARROW";
			return throwers [3];
		case WeaponType.fireBomb:
			DragAndShootKesh firebombthrower = throwers [0].GetComponentInChildren<DragAndShootKesh> ();
			firebombthrower.shootingObject = ShootingObjects [12];
			firebombthrower.weaponIndex = (int)WeaponType.fireBomb;
			firebombthrower.level = weaponLevels [WeaponType.fireBomb];
			firebombthrower.weaponName = "FIRE_BOMB";
			return throwers [0];
		case WeaponType.zapper:
			DragAndShootKesh zapperthrower = throwers [0].GetComponentInChildren<DragAndShootKesh> ();
			zapperthrower.shootingObject = ShootingObjects [13];
			zapperthrower.weaponIndex = (int)WeaponType.zapper;
			zapperthrower.weaponName = "ZAPPER";
			zapperthrower.level = weaponLevels [WeaponType.zapper];
			return throwers [0];
		case WeaponType.pyramidOfFire:
			DragAndShootKesh pyramidcfirethrower = throwers [0].GetComponentInChildren<DragAndShootKesh> ();
			pyramidcfirethrower.shootingObject = ShootingObjects [14];
			pyramidcfirethrower.weaponIndex = (int)WeaponType.pyramidOfFire;
			pyramidcfirethrower.weaponName = "PYRAMID_OF_FIRE";
			pyramidcfirethrower.level = weaponLevels [WeaponType.pyramidOfFire];
			return throwers [0];
		case WeaponType.laser:
			DragAndShootKesh laserthrower = throwers [0].GetComponentInChildren<DragAndShootKesh> ();
			laserthrower.shootingObject = ShootingObjects [15];
			laserthrower.weaponIndex = (int)WeaponType.laser;
			laserthrower.weaponName = "LASER";
			laserthrower.level = weaponLevels [WeaponType.laser];
			return throwers [0];
		case WeaponType.firePot:
			DragAndShootKesh firepotthrower = throwers [0].GetComponentInChildren<DragAndShootKesh> ();
			firepotthrower.shootingObject = ShootingObjects [16];
			firepotthrower.weaponIndex = (int)WeaponType.firePot;
			firepotthrower.weaponName = "FLAME_THROWER";
			firepotthrower.level = weaponLevels [WeaponType.firePot];
			return throwers [0];
		case WeaponType.thunderStorm:
			DragAndShootKesh thunderthrower = throwers [0].GetComponentInChildren<DragAndShootKesh> ();
			thunderthrower.shootingObject = ShootingObjects [17];
			thunderthrower.weaponIndex = (int)WeaponType.thunderStorm;
			thunderthrower.weaponName = "THUNDER";
			thunderthrower.level = weaponLevels [WeaponType.thunderStorm];
			return throwers [0];
		case WeaponType.fireSpray:
			DragAndShootMulty firesprayhthrower = throwers [5].GetComponentInChildren<DragAndShootMulty> ();
			firesprayhthrower.shootingObject = ShootingObjects [18];
			firesprayhthrower.weaponIndex = (int)WeaponType.fireSpray;
			firesprayhthrower.weaponName = "FIRE_SPRAY";
			firesprayhthrower.type = WeaponType.fireSpray;
			firesprayhthrower.level = weaponLevels [WeaponType.fireSpray];
			return throwers [5];
		case WeaponType.fireMegaBomb:
			DragAndShootKesh firmegabombthrower = throwers [0].GetComponentInChildren<DragAndShootKesh> ();
			firmegabombthrower.shootingObject = ShootingObjects [19];
			firmegabombthrower.weaponIndex = (int)WeaponType.fireMegaBomb;
			firmegabombthrower.weaponName = "SUPER_FIRE_BOMB";
			firmegabombthrower.level = weaponLevels [WeaponType.fireMegaBomb];
			return throwers [0];
		case WeaponType.thunderMegaBomb:
			DragAndShootKesh thundermegabombthrower = throwers [0].GetComponentInChildren<DragAndShootKesh> ();
			thundermegabombthrower.shootingObject = ShootingObjects [20];
			thundermegabombthrower.weaponIndex = (int)WeaponType.thunderMegaBomb;
			thundermegabombthrower.weaponName = "THUNDER_BOMB";
			thundermegabombthrower.level = weaponLevels [WeaponType.thunderMegaBomb];
			return throwers [0];
		// none and any unknown value return launcher 0 without setting it up.
		case WeaponType.none:
			return throwers [0];
		default:
			return throwers [0];
		}
	}

	List<Tuple<WeaponType, int>> buildBuffer;

	public void addToBuffer(WeaponType type, int count= 1)
	{
		// The buffer holds one net count per weapon type, so adds and removes made within the same
		// second cancel each other out. For example, +3 then -1 leaves +2.
		if(buildBuffer==null)buildBuffer = new List<Tuple<WeaponType, int>>();
		for(int i = 0; i< buildBuffer.Count;i++)
		{
			if(buildBuffer[i].Item1==type)
			{
				buildBuffer[i].SetSecond(buildBuffer[i].Item2 + count);
				return;
			}
		}
		buildBuffer.Add(new Tuple<WeaponType, int>(type , count));
	}
		
	/// <summary>
	/// This runs for the object's whole lifetime and flushes the buffer at most once per second.
	/// All changes from that second go out in a single command-68 request.
	/// </summary>
	public IEnumerator BufferCouroutine()
	{
		while (true) 
		{
			if(buildBuffer!=null && buildBuffer.Count>0)
			{
				ProcessWeaponQueueRequest prq = new ProcessWeaponQueueRequest();
				prq.command =68;
				prq.payWithGem =true;
				prq.weaponBuildItems = new List<WeaponBuildItem>();
				for(int i =0 ; i< buildBuffer.Count;i++)
				{							
					WeaponBuildItem wpnBuildItem = new WeaponBuildItem();
					wpnBuildItem.type = getWeaponTypeForServer(buildBuffer[i].Item1);
					// The sign of the net count picks the operation: positive sends operation 1,
					// anything else sends operation 2. The count is always sent as a positive
					// number.
					wpnBuildItem.count = Mathf.Abs(buildBuffer[i].Item2);
					wpnBuildItem.operationType = buildBuffer[i].Item2>0?1:2 ;
					prq.weaponBuildItems.Add(wpnBuildItem);
				}				
				// The buffer is cleared before the send call. Entries added after this point wait
				// for the next one-second tick.
				buildBuffer.Clear();
				WebSocketManager.Instance.ConvertToMsgPckAndSend(prq,null,null,null);
			}
			yield return new WaitForSeconds(1);
		}
	}


	public void removeWeaponToBuildList(WeaponType type , int barracksIndex, int count = 1)
	{
		addToBuffer(type,-1);		
		for(int i = 0 ; i< buildQueue[barracksIndex].Count ; i++)
		{
			Tuple<WeaponType , int> wpn =buildQueue[barracksIndex][i];
			if(wpn.Item1 ==type)
			{
				wpn.SetSecond(wpn.Item2-count);
				if(wpn.Item2<=0)
				{	
					buildQueue[barracksIndex].RemoveAt(i);
					break;
				}
				break;
			}
		}
		makeWeaponQueueUi(barracksIndex);
	}

	public void addWeaponToBuildList(bool sendToServer , WeaponType type, int barracksIndex , int count = 1 , bool withGem = false)
	{
	
		// The capacity check runs only for player-initiated adds and relies on totallAmmo, which
		// only updateWeaponsSpaceInInventoryAndBarracksDialogs recalculates. The new weapon's
		// housing space is added to it and compared with the weapon space of the current inventory
		// level; if it would not fit, the space label shakes and nothing is queued.
		if (sendToServer&&totallAmmo+PatchManager.Instance.weaponSDs [(int)type] [1].housingSpace > PatchManager.Instance.inventorySDs [GameManager.Instance.inventoryLevel].weaponSpace)
		{
			GameObject.Find("ammoSpace").GetComponent<Animator>().SetTrigger("Shake");
			return;
		}
		if(!withGem && sendToServer)
		{
			// Enum values above 10 (fireArrow onward) are paid with oil and the rest with gold.
			// This is why the enum order must not change.
			if((int)type>10)
			{
				if(PatchManager.Instance.weaponSDs [(int)type]  [1].buildingCost > GameManager.Instance.currentOil)
				{
					// If the player accepts the gem offer, this method runs again with withGem set
					// to true. That skips the price check, so the weapon is queued without any
					// further resource test.
					GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemToGoldDialog(()=>
					{
						addWeaponToBuildList(sendToServer,type,barracksIndex,count,true);
					},GameManager.Instance.getRequiredGemForOil(PatchManager.Instance.weaponSDs [(int)type]  [1].buildingCost),true);
					return;
				}
				
			}else{
				if(PatchManager.Instance.weaponSDs [(int)type]  [1].buildingCost > GameManager.Instance.currentGold)
				{
					GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemToGoldDialog(()=>
					{
						addWeaponToBuildList(sendToServer,type,barracksIndex,count,true);
					},GameManager.Instance.getRequiredGemForGold(PatchManager.Instance.weaponSDs [(int)type]  [1].buildingCost));
					return;
				}	
			}
		}

		// Only player-initiated adds are batched for the server. Calls with sendToServer false
		// only rebuild the local queue, for example from saved state.
		if(sendToServer && (buildQueue[barracksIndex].Count < GameManager.Instance.slotCount[barracksIndex] || buildQueue[barracksIndex].Exists(t => t.Item1 == type)))
			addToBuffer(type,1);		
		for(int i = 0 ; i< buildQueue[barracksIndex].Count ; i++)
		{
			Tuple<WeaponType , int> wpn =buildQueue[barracksIndex][i];
			if(wpn.Item1 ==type)
			{
				// An entry that already exists grows in place and is capped at 100 per weapon type
				// in one queue.
				wpn.SetSecond(Mathf.Min(wpn.Item2+count,100));
				makeWeaponQueueUi(barracksIndex);
				return;
			}
		}
		// A new weapon type takes a free slot. When the barracks has no free slot left, the call
		// returns without changing the queue.
		if(buildQueue[barracksIndex].Count == GameManager.Instance.slotCount[barracksIndex] )
		{

			return;
		}
		buildQueue[barracksIndex].Add(new Tuple<WeaponType , int>(type , count));
		makeWeaponQueueUi(barracksIndex);
	}



	/// <summary>
	/// This counts the timer down by one step per call; -1 means the barracks is idle and 0 means
	/// the head weapon is done. Only queue 0 is processed here.
	/// </summary>
	public void updateWeaponQueueTimers()
	{
		for(int i = 0 ; i < 1 ; i++)
		{	
			if(buildTimers[i]>0)
				buildTimers[i]--;
			if(GameManager.Instance.activeBarracksDialog ==i)
			{
				updateTimerUi(i);
			}
			// When a unit finishes, one is taken from the head entry and goes into the inventory,
			// except in battle mode. The next timer is then set from the head weapon's data.
			if(buildTimers[i] ==0 && buildQueue[i].Count>0)
			{
				if (GameObject.Find("TutorialHandler/PhaseOneTutorial/State6.5").activeSelf) {
					GameObject.Find("TutorialHandler/PhaseOneTutorial").SendMessage("goState6_6");
				}
				gemToFinishWeaponsParent.transform.localPosition = new Vector3 (649.8f,21.6f);
				buildQueue[i][0].SetSecond( buildQueue[i][0].Item2-1);
				if(!GameManager.Instance.battleMode)
				{
					addWeaponToInventory(buildQueue[i][0].Item1,1);
				}
				if(i==GameManager.Instance.activeBarracksDialog)
				{
					makeWeaponListForBuild(i);
					makeWeaponQueueUi(i);
				}
				if(buildQueue[i][0].Item2==0)
				{
					buildQueue[i].RemoveAt(0);
					if(i==GameManager.Instance.activeBarracksDialog)
					{
						makeWeaponQueueUi(i);
					}
				}

				if(buildQueue[i].Count>0)
				{
					int barracksreq  =GameManager.Instance.patchManager.weaponSDs [(int)buildQueue[0][0].Item1]  [1].barracksLevelRequired;
					int barracksCount = GameManager.Instance.BarracksLevel.ToList().Where(t => t>=barracksreq).ToList().Count;
					if(GameManager.Instance.patchManager.weaponSDs [(int)buildQueue[0][0].Item1]  [1].type >=40)
					{
						barracksCount =1;						
					}
					// The build time is split across all barracks whose level meets the weapon's
					// requirement and across the boost. For example, a time of 60 with 2
					// qualifying barracks and a boost of 2 gives 60/(2*2) = 15. Weapons with
					// server type 40 or above always count as one barracks.
					buildTimers[i] = GameManager.Instance.patchManager.weaponSDs [(int)buildQueue[i][0].Item1]  [1].buildingTime/(barracksCount *getBoostMultiplier(i));
				}else{
					// With nothing left to build, the timer is set back to the idle marker -1.
					buildTimers[i] = -1;
				}
			}
		}
	}


	/// <summary>
	/// Queue 2 is paid with oil and the others with gold. The total is the price of each entry at
	/// its current level times its count.
	/// </summary>
	public void sendQueueBuildRequest(int index)
	{
		int buildtotalPrice =0;
		for(int i =0 ; i< buildQueue[index].Count ;i++)
		{
			buildtotalPrice+= PatchManager.Instance.getWeaponBuildPriceByType(buildQueue[index][i].Item1 , getWeaponLevel(buildQueue[index][i].Item1))*buildQueue[index][i].Item2;
		}
		int currentPrice =0;
		if(index==2)
		{
			currentPrice = GameManager.Instance.currentOil;
		}else{
			currentPrice = GameManager.Instance.currentGold;
		}
		if( currentPrice< buildtotalPrice)
		{			
			bool isOil = index ==2;
			GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemToGoldDialog(()=>
   			{
				// If the player has too little, the gem price covers only the shortfall, which is
				// the total minus the current stock. The request is then sent with the gem flag
				// and the active dialog's queue.
				WebServiceUtil.sendMakeWeaponsRequest(buildQueue[GameManager.Instance.activeBarracksDialog],true,GameManager.Instance.activeBarracksDialog);
			},isOil? GameManager.Instance.getRequiredGemForOil(-GameManager.Instance.currentOil+buildtotalPrice):GameManager.Instance.getRequiredGemForGold(-GameManager.Instance.currentGold+buildtotalPrice),isOil);
		}else{
		WebServiceUtil.sendMakeWeaponsRequest(buildQueue[GameManager.Instance.activeBarracksDialog],false,GameManager.Instance.activeBarracksDialog);
		}
	}

	public int getSpriteIdForWeapon(WeaponType type)
	{
		switch(type)
		{
		case WeaponType.granite:
			return 10;
		case WeaponType.giantArrow:
			return 2;
		case WeaponType.stoneSpike:
			return 8;
		case WeaponType.dynamite:
			return 1;
		case WeaponType.grenade:
			return 11;
		case WeaponType.graniteDynamite:
			return 9;
		case WeaponType.missile:
			return 6;
		case WeaponType.stickyBomb:
			return 14;
		case WeaponType.spear:
			return 3;
		case WeaponType.soundBomb:
			return 7;
		case WeaponType.airStrike:
			return 0;
		case WeaponType.fireArrow:
			return 22;
		case WeaponType.fireBomb:
			return 26;
		case WeaponType.zapper:
			return 27;
		case WeaponType.pyramidOfFire:
			return 25;
		case WeaponType.laser:
			return 23;
		case WeaponType.firePot:
			return 28;
		case WeaponType.thunderStorm:
			return 20;
		case WeaponType.fireSpray:
			return 19;
		case WeaponType.fireMegaBomb:
			return 24;
		case WeaponType.thunderMegaBomb:
			return 21;
		case WeaponType.none:
			return 13;
		default :
			return 13;

		}
	}

	/// <summary>
	/// Old buttons are destroyed with DestroyImmediate so they are gone before the new buttons with
	/// the same tag are made. battleWeaponHandlerButtonsList is cleared first so it keeps only the
	/// new buttons.
	/// </summary>
	public void makeWeaponListInBattle(bool all, bool matchMake = false)
	{
		battleWeaponHandlerButtonsList.Clear();
		GameObject[] objs ;
		objs = GameObject.FindGameObjectsWithTag(matchMake?"battleWeaponButtonList":"battleWeaponButton");
		float interval = 14;
		float initialOffset =7;
		for(int i = 0 ; i < objs.Length ; i++)
		{
			GameObject.DestroyImmediate(objs[i]);
		}
		Transform weaponListPosition = GameObject.Find ("WeponListPosition").transform;

		if(	matchMake)
		{
			interval = 6;
			initialOffset = 3;
			weaponListPosition = GameObject.Find ("AvailableListWeapons").transform;			
		}
		tk2dUIScrollableArea sclarea = weaponListPosition.transform.parent.GetComponent<tk2dUIScrollableArea>();
		if(!matchMake) sclarea.ContentLength=0;
		// When all is false, only weapons with stock in the inventory are listed. When all is
		// true, every weapon is listed up to the highest barracks level.
		List<List<WeaponSD>> strongWeapons = GameManager.Instance.patchManager.weaponSDs.Where (t => t[1].type>=40&&(getWeaponCountInInventory (getWeaponTypeByServerType(t[1].type))>0 || all)).ToList();
		List<List<WeaponSD>> weakWeapons = GameManager.Instance.patchManager.weaponSDs.Where (t => t[1].type<30 &&( getWeaponCountInInventory (getWeaponTypeByServerType(t[1].type))>0 || all)).ToList();
		int counter = 0;
		for (int i = 0; i < weakWeapons.Count; i++) {
			// The loop stops at the first weapon that is still locked, so no entries after it are
			// shown.
			if(!all || weakWeapons[i][1].barracksLevelRequired<=Mathf.Max(GameManager.Instance.BarracksLevel[0],GameManager.Instance.BarracksLevel[1]))
			{
				GameObject wpnBut = WeaponManager.Instance.getWeaponBattleButton(getWeaponTypeByName(weakWeapons[i][1].name),matchMake);
				wpnBut.transform.position = weaponListPosition.position + new Vector3 (initialOffset+ i * interval, 0, 0);
				wpnBut.transform.localScale = new Vector3 (0.7f, 0.7f, 1);
				if(	matchMake) 
				{
					wpnBut.transform.localScale = new Vector3 (0.4f, 0.4f, 1);
					wpnBut.tag="battleWeaponButtonList";
				}					
				wpnBut.transform.parent = weaponListPosition.transform;
				if(!matchMake)
				{
					wpnBut.tag="battleWeaponButton";
					sclarea.ContentLength+= 14;
				}
				// counter keeps the last gold index, so the oil buttons continue in the same row
				// right after it.
				counter = i;
			}else{
				break;
			}
		} 
		for (int i = 0; i < strongWeapons.Count; i++) {

			if(!all || strongWeapons[i][1].barracksLevelRequired <=Mathf.Max(GameManager.Instance.oilBarracksLevel[0],GameManager.Instance.oilBarracksLevel[1]))
			{
				GameObject wpnBut = WeaponManager.Instance.getWeaponBattleButton(getWeaponTypeByName(strongWeapons[i][1].name),matchMake);
				wpnBut.transform.position = weaponListPosition.position + new Vector3 (initialOffset+ ((counter+1+i)) * interval, 0, 0);
				wpnBut.transform.localScale = new Vector3 (0.7f, 0.7f, 1);
				if(	matchMake) 
				{
					wpnBut.transform.localScale = new Vector3 (0.4f, 0.4f, 1);
					wpnBut.tag="battleWeaponButtonList";
				}
				wpnBut.transform.parent = weaponListPosition.transform;
				if(!matchMake)
				{
					wpnBut.tag="battleWeaponButton";
					sclarea.ContentLength+= 14;
				}
			}else{
				break;
			}
		}

		
	}

	/// <summary>
	/// Gold weapons go in the top row and oil weapons 17 units lower. A button is greyed and
	/// disabled when its required level is above this barracks' level, or above the first oil
	/// barracks' level for oil weapons.
	/// </summary>
	public void makeWeaponListForBuild(int barracksIndex)
	{
		GameObject[] objs ;
		objs = GameObject.FindGameObjectsWithTag("buildingWeaponButtons");
		float interval = 15.9f;
		float initialOffset =7;
		for(int i = 0 ; i < objs.Length ; i++)
		{
			GameObject.DestroyImmediate(objs[i]);
		}

		foreach (Transform child in GameObject.Find ("ticketPositionerInWeapon").transform) {
			GameObject.Destroy (child.gameObject);
		}
			
		Transform weaponListPosition = GameObject.Find ("BarracksDialog").transform.Find ("Barracks/ScrollableArea_Vertical/weaponBuildingButtonsPosition");
		List<List<WeaponSD>> strongWeapons = GameManager.Instance.patchManager.weaponSDs.Where(t => t[1].type>=40).ToList();;
		List<List<WeaponSD>> weakWeapons =  GameManager.Instance.patchManager.weaponSDs.Where(t => t[1].type<30).ToList();
		for(int i = 0 ; i < weakWeapons.Count ; i++)
		{
			bool disable = false;
			if(weakWeapons[i][1].barracksLevelRequired<=GameManager.Instance.BarracksLevel[barracksIndex])
			{
				disable = false;
			}else{
				disable = true;
			}
			GameObject buildWpnBut = WeaponManager.Instance.getWeaponBuildButton(getWeaponTypeByName(weakWeapons[i][1].name),disable);
			buildWpnBut.transform.position = weaponListPosition.position + new Vector3 (initialOffset + i * interval, 0, 0);
			buildWpnBut.transform.localScale = new Vector3 (0.7f, 0.7f, 1);
			buildWpnBut.transform.parent = weaponListPosition.transform;
			// The colliders are pushed toward the camera, to z -250, so these buttons take taps
			// ahead of the dialog behind them.
			buildWpnBut.GetComponent<BoxCollider>().center = new Vector3(0,0,-250);
			buildWpnBut.transform.Find("info").GetComponent<BoxCollider>().center = new Vector3(0,0,-250);
			buildWpnBut.tag="buildingWeaponButtons";
		}
		for(int i = 0 ; i < strongWeapons.Count ; i++)
		{
			bool disable = false;
			if(strongWeapons[i][1].barracksLevelRequired<=GameManager.Instance.oilBarracksLevel[0])
			{
				disable = false;
			}else{
				disable = true;
			}
			GameObject buildWpnBut = WeaponManager.Instance.getWeaponBuildButton(getWeaponTypeByName(strongWeapons[i][1].name),disable);
			buildWpnBut.transform.position = weaponListPosition.position + new Vector3 (initialOffset +i * interval, -17, 0);
			buildWpnBut.transform.localScale = new Vector3 (0.7f, 0.7f, 1);
			buildWpnBut.transform.parent = weaponListPosition.transform;
			buildWpnBut.GetComponent<BoxCollider>().center = new Vector3(0,0,-250);
			buildWpnBut.transform.Find("info").GetComponent<BoxCollider>().center = new Vector3(0,0,-250);
			buildWpnBut.tag="buildingWeaponButtons";

		}
	}

	public void updateTimerUi(int barracksIndex)
	{
		// The index is forced to 0, so the timer, bar and gem price always show queue 0.
		barracksIndex = 0;
		if(buildQueue[barracksIndex].Count>0 && buildTimers[barracksIndex]!=-1)
		{
			weaponTimerText.text = GameManager.Instance.stilizeTime( Mathf.Max(buildTimers[barracksIndex],0),true);
			int barracksreq  =GameManager.Instance.patchManager.weaponSDs [(int)buildQueue[barracksIndex][0].Item1]  [1].barracksLevelRequired;
			int barracksCount = GameManager.Instance.BarracksLevel.ToList().Where(t => t>=barracksreq).ToList().Count;
			if(GameManager.Instance.patchManager.weaponSDs [(int)buildQueue[barracksIndex][0].Item1]  [1].type >=40)
			{
				barracksCount =1;						
			}
			weaponBar.setMax(GameManager.Instance.patchManager.weaponSDs [(int)buildQueue[barracksIndex][0].Item1]  [1].buildingTime/barracksCount,false);
			weaponBar.now = buildTimers[barracksIndex];
			gemToFinishWeaponsParent.transform.localPosition = new Vector3 (50.6f,21.6f,-1.5F);
			int time = 0;
			time = Instance.getBuildingQueueTime(barracksIndex);
			
			// The remaining queue time is divided by the boost before it is turned into a gem
			// price. Doubling the speed therefore halves the gems needed to finish.
			time /= getBoostMultiplier(barracksIndex);
			
			gemToFinishWeaponGemText.text = ""+GameManager.Instance.getRequiredGemForTime(time);
		}else{
			gemToFinishWeaponsParent.transform.localPosition = new Vector3 (648.8f,21.6f,-1.5F);
			weaponTimerText.text = "";
			// With nothing building, the bar is shown as full.
			weaponBar.setMax(10000,false);
			weaponBar.now = 10000;
		}
	}

	public void updateWeaponBattleUis()
	{
		for(int i = 0 ; i < battleWeaponHandlerButtonsList.Count; i++)
		{
			BattleWeaponButtonHandler butt = battleWeaponHandlerButtonsList [i];
			butt.updateNumbers(false);
		}
	}

	/// <summary>
	/// Queue entry i is placed on child slot i of slotsHost. The slot must exist for every entry,
	/// which the slot-count limit keeps true. The head entry is drawn slightly higher.
	/// </summary>
	public void makeWeaponQueueUi(int barracksId)
	{
		GameObject host = GameObject.Find ("slotsHost");
		GameObject[] objs ;
		objs = GameObject.FindGameObjectsWithTag("buildingQueueButtons");
		for(int i = 0 ; i < objs.Length ; i++)
		{
			Destroy (objs [i].gameObject);
		}
		for(int i = 0 ;i< buildQueue[barracksId].Count ; i++)
		{
			Tuple<WeaponType , int > wpn = buildQueue[barracksId][i];
			GameObject buildWpnBut = WeaponManager.Instance.getWeaponQueueButton(wpn.Item1,wpn.Item2);
			if(i==0){
				buildWpnBut.transform.position = new Vector3(host.transform.GetChild(i).position.x,host.transform.GetChild(i).position.y+1.89f ,host.transform.GetChild(i).position.z);
			}else{
				buildWpnBut.transform.position =host.transform.GetChild(i).position;
			}
			buildWpnBut.transform.localScale=new Vector3(0.6f,0.6f ,1);
			buildWpnBut.transform.parent = host.transform.GetChild(i);
			buildWpnBut.tag = "buildingQueueButtons";
		}
		updateTimerUi (barracksId);
		updateWeaponsSpaceInInventoryAndBarracksDialogs ();
	}
		
	/// <summary>
	/// Index 2 reads the first oil barracks boost flag. Other indexes read BarracksBoosting
	/// directly.
	/// </summary>
	public int getBoostMultiplier(int i)
	{
		if(i==2) return GameManager.Instance.OilBarracksBoosting[0]?boostMultiplier:1;
		return GameManager.Instance.BarracksBoosting[i]?boostMultiplier:1;

	}

	public void addWeaponToInventory(WeaponType type, int count = 1)
	{
		for(int i = 0 ; i< weaponsInventory.Count;i++)
		{
			if(weaponsInventory[i].Item1 == type)
			{
				weaponsInventory[i].SetSecond(weaponsInventory[i].Item2+count);
				return;
			}
		}
		weaponsInventory.Add(new Tuple<WeaponType, int>(type,count));
	}

	public int getWeaponCountInInventory(WeaponType type)
	{
		for(int i = 0 ; i< weaponsInventory.Count;i++)
		{
			if(weaponsInventory[i].Item1 == type)
			{
				return weaponsInventory[i].Item2;
			}
		}
		return 0;
	}

	public void setWeaponLevel(WeaponType weaponType,int i)
	{
		weaponLevels[weaponType]=i;
	}

	/// <summary>
	/// Taking a weapon from stock also records it as used in the current battle. If the type is not
	/// in stock, it is still recorded.
	/// </summary>
	public void reduceWeaponCountInInventory(WeaponType type, int count = 1)
	{
		for(int i = 0 ; i< weaponsInventory.Count;i++)
		{
			if(weaponsInventory[i].Item1 == type)
			{
				weaponsInventory[i].SetSecond(weaponsInventory[i].Item2 -count);
				break;
			}
		}
		addWeaponToBattleUsedWeapons (type,count);
	}

	public void addWeaponToBattleUsedWeapons(WeaponType type, int count = 1)
	{
		for(int i = 0 ; i< usedWeaponsInBattle.Count;i++)
		{
			if(usedWeaponsInBattle[i].Item1 == type)
			{
				usedWeaponsInBattle[i].SetSecond(usedWeaponsInBattle[i].Item2 +count);
				return;
			}
		}
		usedWeaponsInBattle.Add (new Tuple<WeaponType, int>(type, count));
	}

	/// <summary>
	/// Returns 0 when no level has been stored for the type, where the plain indexer would throw.
	/// </summary>
	public int getWeaponLevel(WeaponType type)
	{
	   	int result=0;
		try{
			result= weaponLevels[type];}catch(Exception){return 0;}
		return result;
	}

	public void resetBattleWeapons()
	{
		usedWeaponsInBattle.Clear ();
	}



	public List<Tuple<WeaponType, int>> getUsedWeaponsInBattle()
	{
		if(usedWeaponsInBattle==null)return new List<Tuple<WeaponType, int>>();
		return usedWeaponsInBattle;
	}

	public static WeaponType getWeaponTypeByName(string name)
	{ 
		switch (name)
		{
		case "GRANITE":			
			return WeaponType.granite;
		case "GIANT_ARROW":
			return WeaponType.giantArrow;
		case "STONE_SPIKE":
			return WeaponType.stoneSpike;
		case "DYNAMITE":
			return WeaponType.dynamite;
		case "GRENADE":
			return WeaponType.grenade;
		case "DYNAMITE_GRANITE":
			return WeaponType.graniteDynamite;
		case "MISSILE":
			return WeaponType.missile;
		case "STICKY_BOMB":
			return WeaponType.stickyBomb;
		case "SPEAR":
			return WeaponType.spear;
		case "SOUND_BOMB":
			return WeaponType.soundBomb;
		case "AIR_STRIKE":
			return WeaponType.airStrike;
		case "FIRE_ARROW":
			return WeaponType.fireArrow;
		case "FIRE_BOMB":
			return WeaponType.fireBomb;
		case "ZAPPER":
			return WeaponType.zapper;
		case "PYRAMID_OF_FIRE":
			return WeaponType.pyramidOfFire;
		case "LASER":
			return WeaponType.laser;
		case "FLAME_THROWER":
			return WeaponType.firePot;
		case "THUNDER":
			return WeaponType.thunderStorm;
		case "FIRE_SPRAY":
			return WeaponType.fireSpray;
		case "SUPER_FIRE_BOMB":
			return WeaponType.fireMegaBomb;
		case "THUNDER_BOMB":
			return WeaponType.thunderMegaBomb;
		default:
			return WeaponType.none;
		}
	}

	/// <summary>
	/// Server types 11 to 21 are gold weapons and 40 to 49 are oil weapons. The lists filter on
	/// &lt; 30 and &gt;= 40 to split them. Any other value maps to none.
	/// </summary>
	public static WeaponType getWeaponTypeByServerType(int type)
	{
		switch (type)
		{
		case 11:
			return WeaponType.granite;
		case 12:
			return WeaponType.giantArrow;
		case 13:
			return WeaponType.stoneSpike;
		case 14:
			return WeaponType.dynamite;
		case 15:
			return WeaponType.grenade;
		case 16:
			return WeaponType.graniteDynamite;
		case 17:
			return WeaponType.missile;
		case 18:
			return WeaponType.stickyBomb;
		case 19:
			return WeaponType.spear;
		case 20:
			return WeaponType.soundBomb;
		case 21:
			return WeaponType.airStrike;
		case 40:
			return WeaponType.fireArrow;
		case 41:
			return WeaponType.fireBomb;
		case 42:
			return WeaponType.zapper;
		case 43:
			return WeaponType.pyramidOfFire;
		case 44:
			return WeaponType.laser;
		case 45:
			return WeaponType.firePot;
		case 46:
			return WeaponType.thunderStorm;
		case 47:
			return WeaponType.fireSpray;
		case 48:
			return WeaponType.fireMegaBomb;
		case 49:
			return WeaponType.thunderMegaBomb;
		default:
			return WeaponType.none;
		}
	}

	public static int getWeaponTypeForServer (WeaponType type)
	{
		switch(type)
		{
		case WeaponType.granite:			
			return 11;
		case WeaponType.giantArrow:
			return 12;
		case WeaponType.stoneSpike:
			return 13;
		case WeaponType.dynamite:
			return 14;
		case WeaponType.grenade:
			return 15;
		case WeaponType.graniteDynamite:
			return 16;
		case WeaponType.missile:
			return 17;
		case WeaponType.stickyBomb:
			return 18;
		case WeaponType.spear:
			return 19;
		case WeaponType.soundBomb:
			return 20;
		case WeaponType.airStrike:
			return 21;
		case WeaponType.fireArrow:
			return 40;
		case WeaponType.fireBomb:
			return 41;
		case WeaponType.zapper:
			return 42;
		case WeaponType.pyramidOfFire:
			return 43;
		case WeaponType.laser:
			return 44;
		case WeaponType.firePot:
			return 45;
		case WeaponType.thunderStorm:
			return 46;
		case WeaponType.fireSpray:
			return 47;
		case WeaponType.fireMegaBomb:
			return 48;
		case WeaponType.thunderMegaBomb:
			return 49;
		// none and unknown types are sent as 0.
		default:
			return 0;
		}
	}

	public static string getWeaponNameByType (WeaponType type)
	{
	 switch(type)
		{
		case WeaponType.granite:			
			return "GRANITE";
		case WeaponType.giantArrow:
			return "GIANT_ARROW";
		case WeaponType.stoneSpike:
			return "STONE_SPIKE";
		case WeaponType.dynamite:
			return "DYNAMITE";
		case WeaponType.grenade:
			return "GRENADE";
		case WeaponType.graniteDynamite:
			return "DYNAMITE_GRANITE";
		case WeaponType.missile:
			return "MISSILE";
		case WeaponType.stickyBomb:
			return "STICKY_BOMB";
		case WeaponType.spear:
			return "SPEAR";
		case WeaponType.soundBomb:
			return "SOUND_BOMB";
		case WeaponType.airStrike:
			return "AIR_STRIKE";
		case WeaponType.fireArrow:
			return "FIRE_ARROW";
		case WeaponType.fireBomb:
			return "FIRE_BOMB";
		case WeaponType.zapper:
			return "ZAPPER";
		case WeaponType.pyramidOfFire:
			return "PYRAMID_OF_FIRE";
		case WeaponType.laser:
			return "LASER";
		case WeaponType.firePot:
			return "FLAME_THROWER";
		case WeaponType.thunderStorm:
			return "THUNDER";
		case WeaponType.fireSpray:
			return "FIRE_SPRAY";
		case WeaponType.fireMegaBomb:
			return "SUPER_FIRE_BOMB";
		case WeaponType.thunderMegaBomb:
			return "THUNDER_BOMB";
		default:
			return "";
		}
	}

	/// <summary>
	/// Any id that matches neither of the first two barracks maps to index 2, the oil barracks.
	/// </summary>
	public static int getBarracksIndexById(int id)
	{
		if(GameManager.Instance.barracksId[0]==id ){
			return 0;
		}else if(GameManager.Instance.barracksId[1]==id )
		{			
			return 1;
		}else 
		{
			return 2;
		}
	}

	/// <summary>
	/// Returns the time left for the whole queue: every entry's time times its count, minus the
	/// time already spent on the head unit. For example, 3 units of 20 with the timer at 5 gives 60
	/// - (20 - 5) = 45. The queue must not be empty, because the head entry is read.
	/// </summary>
	public int getBuildingQueueTime(int index)
	{
		int remainBuildTimetotal =0;
		for (int i =0 ; i < buildQueue[index].Count;i++)
		{
			Tuple<WeaponType, int> bq = buildQueue[index][i];
			remainBuildTimetotal +=GameManager.Instance.patchManager.weaponSDs [(int)bq.Item1]  [1].buildingTime * bq.Item2;
		}
		int timenow = GameManager.Instance.patchManager.weaponSDs[(int)buildQueue[index][0].Item1][1].buildingTime - buildTimers[index];
		remainBuildTimetotal -= timenow;
		return remainBuildTimetotal;
	}

	public void setInventoryWeapons()
	{
		List<Tuple<WeaponType, int>> inventory = WeaponManager.Instance.weaponsInventory;
		List<Tuple<WeaponType, int>> availableInventory = new List<Tuple<WeaponType, int>> ();
		for (int i = 0; i< inventory.Count; i++) {
			if (inventory [i].Item2 > 0) {
				availableInventory.Add (inventory [i]);
			}	
		}
		foreach (Transform child in inventoryPositioner.transform) {
			GameObject.Destroy (child.gameObject);
		}
		int maxWeaponSpaceHousing = GameManager.Instance.patchManager.inventorySDs [GameManager.Instance.inventoryLevel].weaponSpace;
		int totalHousing = 0;
		for (int i = 0; i< availableInventory.Count; i++) {
			Tuple<WeaponType, int> wpn = availableInventory [i];
			GameObject wpnQBut = WeaponManager.Instance.getWeaponQueueButton (wpn.Item1, wpn.Item2);
			// Five buttons per row. For example, item 7 goes in column 7 % 5 = 2 of the second
			// row. Every item from index 5 on uses the row 17 units down.
			wpnQBut.transform.position = inventoryPositioner.transform.position + new Vector3 ((i % 5) * 15.9f, i > 4 ? -17 : 0, 0) + new Vector3 (13, -15, 0);
			totalHousing += GameManager.Instance.patchManager.weaponSDs [(int)wpn.Item1] [1].housingSpace * wpn.Item2;
			wpnQBut.transform.localScale = new Vector3 (0.8f, 0.8f, 1);
			wpnQBut.tag = "Untagged";
			wpnQBut.transform.parent = inventoryPositioner.transform;
			BoxCollider bxC = wpnQBut.transform.GetComponent<BoxCollider> ();
			bxC.enabled = false;
		}
		inventoryCapacity.text = totalHousing + "/" + maxWeaponSpaceHousing;
	}

	/// <summary>
	/// Housing space is split into three parts: weapons in the inventory, queue items counted while
	/// the timer is running (timer above -1), and queue items still waiting, which are counted
	/// while the timer is -1. Only queue 0 is counted.
	/// </summary>
	public void updateWeaponsSpaceInInventoryAndBarracksDialogs()
	{
		int currInventoryHousing = 0;
		int currAmmoHousing = 0;
		int creatingAmmoHousing = 0;
		int maxHousing = GameManager.Instance.patchManager.inventorySDs [GameManager.Instance.inventoryLevel].weaponSpace;
		for (int i = 0; i < weaponsInventory.Count; i++) {
			currInventoryHousing += weaponsInventory[i].Item2 * PatchManager.Instance.weaponSDs [(int)weaponsInventory[i].Item1] [1].housingSpace;
		}
		for(int t = 0 ; t<1;t++)
		{
			List<Tuple<WeaponManager.WeaponType, int>> buildQ = buildQueue[t];
			for (int i = 0; i < buildQ.Count; i++) {
				Tuple<WeaponManager.WeaponType, int> wpn = buildQ[i];
				if(buildTimers[t]>-1)
				{
					currAmmoHousing += wpn.Item2 * PatchManager.Instance.weaponSDs [(int)wpn.Item1] [1].housingSpace;
				}else{
					creatingAmmoHousing += wpn.Item2 * PatchManager.Instance.weaponSDs [(int)wpn.Item1] [1].housingSpace;		
				}
			}
		}
		inventoryCapacity.text = currInventoryHousing+"/"+maxHousing+"";
		// The ^c codes set the tk2d inline colours. The waiting amount is shown as (+n) in one
		// colour when the total would go over the maximum and in another when it fits.
		barracksCapacity.text = "^cfc6f" + (currInventoryHousing + currAmmoHousing) + 
			(creatingAmmoHousing >0?(creatingAmmoHousing+currInventoryHousing+currAmmoHousing>maxHousing?
				"^cc00f(+"+creatingAmmoHousing+")":"^c0f0f(+"+creatingAmmoHousing+")"):"")+	 "^c963f"+"/"+maxHousing + "";
		// This sum is the space figure that addWeaponToBuildList checks before queueing more.
		totallAmmo  = currInventoryHousing + currAmmoHousing + creatingAmmoHousing;
	}

	/// <summary>
	/// Waits one second, the same as the buffer flush interval, before it recounts space after a
	/// build tap.
	/// </summary>
	public IEnumerator updateUIAfterBuildButtonPressed()
	{
		yield return new WaitForSeconds (1f);
		updateWeaponsSpaceInInventoryAndBarracksDialogs ();
	}
	public void corutiner()
	{
		StartCoroutine(updateUIAfterBuildButtonPressed ());
	}
}
