/*
 * Builds hard-coded response objects (a position, a barrack, a tower layout and a level-one player
 * profile), each with status "okay", and starts the tutorial step saved in PlayerPrefs. The saved
 * step is stored under the key "newTutorialState" as "#" followed by the integer value of a states
 * member, and defaults to "#0". PrepareFakeCastleResponse and StartTut both copy that value into
 * GameManager.Instance.singlePlayerData before parsing it. StartTut turns the step into one active
 * PhaseOneTutorial child, and setQuests routes a quest into setQuestBar, which fills the quest
 * panel text and button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
public class TutorialHandler : MonoBehaviour {
	public GameObject QuestGameObject;
	/// <summary>
	/// Each member of this enum has its own case in setQuests, so a new member needs a matching
	/// case there or setQuests ignores it.
	/// </summary>
	public enum quests{gold_gen_mine,gold_gen_mine_up,gold_gen_storage,gold_gen_storage_up,oil_gen_drill,oil_gen_drill_up,oil_gen_storage,oil_gen_storage_up,build_barracks_up,build_lab,weapon_up,build_lab_up,boost_ticket,build_oil_barracks,build_oil_barracks_up,build_armory,build_armory_up,level_up_vip};
	public bool dotDeactive = false;
	
	/// <summary>
	/// Holds the text and collectable flag that setQuestBar's display step reads to fill the quest
	/// panel.
	/// </summary>
	class QuestData{
		public int questIndex = 0;
		public bool collectable = false;
		public string questText;
	}
	public static TutorialHandler instance;
	/// <summary>
	/// Returns a new response on each call, always at position 0 with status "okay".
	/// </summary>
	public static FindAvailablePositionResponse PrepareFakeValidPosition(){
		FindAvailablePositionResponse fapr = new FindAvailablePositionResponse ();
		fapr.position = 0;
		fapr.status = "okay";
		return fapr;
	}
	/// <summary>
	/// The 5000 money here equals the starting money in PreparePlayerFakeProfile, and no gems are
	/// spent.
	/// </summary>
	public static CreateBarrackResponse PrepareFakeCreateBarracks(){
		CreateBarrackResponse createBarrack = new CreateBarrackResponse ();
		createBarrack.playerNewMoney = 5000;
		createBarrack.playerUsedGem = 0;
		createBarrack.location = 0;
		createBarrack.status = "okay";
		createBarrack.id = 1;
		return createBarrack;
	}
	/// <summary>
	/// Rebuilds the tower from the saved tutorial step, and as a side effect overwrites
	/// GameManager.Instance.singlePlayerData with the saved value. Convert.ToInt32 throws
	/// FormatException if the saved text is not an integer once "#" is removed.
	/// </summary>
	public static NewTowerDataResponse PrepareFakeCastleResponse(){
		NewTowerDataResponse tower = new NewTowerDataResponse ();
		tower.buildings = new List<NewBuildingsData> ();
		tower.plunks = new List<NewPlunksData> ();
		tower.blocks = new List<NewBlocksData> ();
		GameManager.Instance.singlePlayerData = PlayerPrefs.GetString("newTutorialState", "#0");
		states st = (states)Convert.ToInt32(GameManager.Instance.singlePlayerData.Replace("#", string.Empty));

		// Relies on the declared order of states, so basic_building and every later step count as
		// past town_hall_defence. Example: "#3" parses to basic_building, so hasPlunk is true, the
		// town hall sits at 1472 and the three plunks are added. "#2" keeps the town hall at 0
		// with no plunks.
		bool hasPlunk = st > states.town_hall_defence;
		NewBuildingsData townHall = new NewBuildingsData();
		townHall.id = 0;
		// 1472 is the same tower position that subMethods writes for the town hall when it is
		// dragged during the tutorial.
		townHall.position = hasPlunk?1472:0;
		townHall.buildingType = 0;
		tower.buildings.Add (townHall);

		NewBuildingsData castle = new NewBuildingsData();
		castle.id = 0;
		castle.position = 414;
		castle.buildingType = 8;
		tower.buildings.Add (castle);

		NewBuildingsData moon = new NewBuildingsData();
		moon.id = 0;
		moon.position = 828;
		moon.buildingType = 7;
		tower.buildings.Add (moon);

		NewBuildingsData watchTower = new NewBuildingsData();
		watchTower.id = 0;
		watchTower.position = 1104;
		watchTower.buildingType = 3;
		tower.buildings.Add (watchTower);
		// The three plunks are only added together, in this order, and only once the town hall has
		// moved.
		if (hasPlunk) {
			NewPlunksData toPlunk = new NewPlunksData();
			toPlunk.startPosition = 1434;
			toPlunk.endPosition = 1426;
			tower.plunks.Add (toPlunk);

			NewPlunksData atPlunk = new NewPlunksData();
			atPlunk.startPosition = 1435;
			atPlunk.endPosition = 1895;
			tower.plunks.Add (atPlunk);

			NewPlunksData fromPlunk = new NewPlunksData();
			fromPlunk.startPosition = 1894;
			fromPlunk.endPosition = 1886;
			tower.plunks.Add (fromPlunk);
		}
		return tower;

	}
	/// <summary>
	/// Builds a level-one profile with 5000 money, 50 purchased gems, and one gold mine, gold
	/// storage, inventory and town hall, each at level 1 with id 1. It also holds a single weapon.
	/// Every value is fixed except the locale.
	/// </summary>
	public static PlayerProfileResponse PreparePlayerFakeProfile(){
		PlayerProfileResponse player = new PlayerProfileResponse ();
		player.avatarId = 0;
		player.achievements = new List<Achievement>();
		player.advisingCode = "xxxx";
		player.blockItems = new List<BlockItem>();
		player.castle = new Castle();
		player.castle.castleData = string.Empty;
		player.castle.towerData = null;
		player.castle.diamondLevel = 0;
		player.castle.diamondUpdating = false;
		player.castle.id = -1;
		player.castle.redDiamondLevel = 0;
		player.castle.redDiamondUpdating = false;
		player.castle.steelLevel = 0;
		player.castle.steelUpdating = false;
		player.castle.stoneLevel = 0;
		player.castle.stoneUpdating = false;
		player.castle.upgrade = null;
		player.castle.weight = 0;
		player.castle.woodLevel = 1;
		player.castle.woodUpdating = false;
		player.dailyLoginAwardAvailable = true;
		player.dailyLoginAwardTime = 0;
		player.dailyLoginCounter = 1;
		player.dailyLoginNextAwardTime = 0;
		player.dailyMissionCount = 0;
		player.email = null;
		player.gemsPurchased = 50;
		player.gemsUsed = 0;
		player.id = -1;
		// Uses FA when LanguageManager reports a right-to-left language and EN otherwise.
		player.locale = LanguageManager.Instance.IsRTL () ? "FA" : "EN";
		player.questsEnabled = true;
		// This timestamp and the ones below are fixed millisecond values, not read from the clock.
		player.dailyLoginRewardsResetTime = 1504207800000;
		player.lastDayOfMonth = 31;
		player.leagueLevel = 1;
		player.level = 1;
		player.nickName = null;
		player.loginToken = string.Empty;
		player.money = 5000;
		player.oil = 0;
		player.rating = 1200;
		player.registered = true;
		player.rewardAvailable = false;
		player.sevenDayAwardAvailable = false;
		player.sevenDayAwardTime = 0;
		player.sevenDayNextAvailableRewardTime = 0;
		player.shard = null;
		player.shield = new Shield();
		player.shield.coolDownEndTime = 0;
		player.shield.coolDownStartTime = 0;
		player.shield.endTime = 0;
		player.shield.inCoolDown = false;
		player.shield.inShield = false;
		player.shield.startTime = 0;
		// Uses the same "#n" format as the PlayerPrefs value StartTut parses, here set to the
		// first step.
		player.singlePlayerData = "#0";
		player.specialPurchaseAvailable = true;
		player.starterDailyLoginAwardAvailable = true;
		player.starterDailyLoginCounter = 1;
		player.starterDailyLoginNextAwardTime = 0;
		player.status = "okay";
		player.tickets = new List<Ticket>();
		player.totalGamesPlayed = 0;
		player.totalLoot = 1;
		player.totalWins = 0;
		player.town = new Town();
		player.town.busyWorkerCount = 0;
		player.town.maxWorkerCount = 2;
		// These town lists are left null rather than empty, unlike goldMines, goldStorage,
		// inventories and townHalls below.
		player.town.armories = null;
		player.town.barracks = null;
		player.town.labs = null;
		player.town.oilDrills = null;
		player.town.oilStorage =null;
		player.town.oilBarracks =null;
		player.town.goldMines = new List<GoldMine>();
		player.town.goldStorage = new List<GoldStorage>();
		player.town.inventories = new List<Inventory>();
		player.town.townHalls = new List<TownHall>();
		GoldMine gm = new GoldMine();
		gm.current = new GoldMineItem();
		gm.current.level = 1;
		gm.current.id = 1;
		gm.current.boosted = false;
		gm.current.updating = false;
		gm.current.upgradeId = 0;
		gm.current.currentMoney = 0;
		gm.current.townId = 0;
		player.town.goldMines.Add (gm);

		GoldStorage gs = new GoldStorage();
		gs.current = new GoldStorageItem();
		gs.current.level = 1;
		gs.current.id = 1;
		gs.current.updating = false;
		gs.current.upgradeId = 0;
		gs.current.townId = 0;
		player.town.goldStorage.Add (gs);

		Inventory iv = new Inventory();
		iv.current = new InventoryItem();
		iv.current.usedWeaponSpace = 0;
		iv.current.level = 1;
		iv.current.townId = 0;
		iv.current.updating = false;
		iv.current.upgradeId = 0;
		iv.current.id = 1;
		player.town.inventories.Add (iv);

		TownHall th = new TownHall();
		th.current = new TownHallItem();
		th.current.level = 1;
		th.current.townId = 0;
		th.current.updating = false;
		th.current.upgradeId = 0;
		th.current.id = 1;
		player.town.townHalls.Add (th);

		player.weapons = new List<Weapon>();
		Weapon fb = new Weapon();
		fb.c = 10;
		fb.l = 1;
		fb.t = 11;
		fb.u = false;
		player.weapons.Add (fb);
		player.vipLevel = 1;
		player.weekLeagueEndTime = 1504524600000;
		player.winDefences = 0;
		player.xp = 0;
		player.message = null;
		player.status = "okay";
		// Tagged with the PLAYER_PROFILE command and message id 1, so it carries the same header
		// fields as a socket message.
		player.command = (int)WebSocketCommand.Command.PLAYER_PROFILE;
		player.sendTime = 1503906615071;
		player.wsMessageId = 1;
		player.payload = null;
		return player;
	}

	/// <summary>
	/// The integer value of each member is what gets saved after "#", and PrepareFakeCastleResponse
	/// compares members by their order. Reordering or inserting members therefore changes how saved
	/// progress is read.
	/// </summary>
	public enum states{introduce,town_hall_safe,town_hall_defence,basic_building,build_barracks,make_weapon,fire_bomb_gift,attack_castle,finished};
	public states currentState;
	/// <summary>
	/// Saved text without "#" means finished, which activates nothing and leaves the camera alone.
	/// Every other listed step disables panCamera on the main camera and activates the matching
	/// PhaseOneTutorial child. A number outside the enum matches no case and changes nothing.
	/// </summary>
	void StartTut(){
		GameManager.Instance.singlePlayerData = PlayerPrefs.GetString("newTutorialState", "#0");
		if(GameManager.Instance.singlePlayerData.Contains("#")){
			currentState = (states)Convert.ToInt32(GameManager.Instance.singlePlayerData.Replace("#", String.Empty));
		}else{
			currentState = states.finished;
		}
		switch (currentState) {
		case states.introduce:
			Camera.main.GetComponent<panCamera>().enabled = false;
			transform.Find ("PhaseOneTutorial/State1").gameObject.SetActive (true);
			break;
		case states.town_hall_safe:
			Camera.main.GetComponent<panCamera>().enabled = false;
			transform.Find ("PhaseOneTutorial/State2").gameObject.SetActive (true);
			break;
		case states.town_hall_defence:
			Camera.main.GetComponent<panCamera>().enabled = false;
			// This step enters tower edit mode before its overlay, State3.1, is shown.
			GameManager.Instance.goToTowerEditMode ();
			transform.Find ("PhaseOneTutorial/State3.1").gameObject.SetActive (true);
			break;
		case states.basic_building:
			Camera.main.GetComponent<panCamera>().enabled = false;
			transform.Find ("PhaseOneTutorial/State4").gameObject.SetActive (true);
			break;
		case states.build_barracks:
			Camera.main.GetComponent<panCamera>().enabled = false;
			transform.Find ("PhaseOneTutorial/State5").gameObject.SetActive (true);
			break;
		case states.make_weapon:
			Camera.main.GetComponent<panCamera>().enabled = false;
			transform.Find ("PhaseOneTutorial/State6").gameObject.SetActive (true);
			break;
		case states.fire_bomb_gift:
			Camera.main.GetComponent<panCamera>().enabled = false;
			transform.Find ("PhaseOneTutorial/State7").gameObject.SetActive (true);
			break;
		case states.attack_castle:
			Camera.main.GetComponent<panCamera>().enabled = false;
			transform.Find ("PhaseOneTutorial/State8").gameObject.SetActive (true);
			break;
		}
	}
	/// <summary>
	/// Passes each quest value unchanged to setQuestBar.
	/// </summary>
	public void setQuests(quests current_quest){
		switch (current_quest) {
		case quests.gold_gen_mine:
			setQuestBar(quests.gold_gen_mine);
			break;
		case quests.boost_ticket:
			setQuestBar(quests.boost_ticket);
			break;
		case quests.build_armory:
			setQuestBar(quests.build_armory);
			break;
		case quests.build_armory_up:
			setQuestBar(quests.build_armory_up);
			break;
		case quests.build_barracks_up:
			setQuestBar(quests.build_barracks_up);
			break;
		case quests.build_lab:
			setQuestBar(quests.build_lab);
			break;
		case quests.build_lab_up:
			setQuestBar(quests.build_lab_up);
			break;
		case quests.build_oil_barracks:
			setQuestBar(quests.build_oil_barracks);
			break;
		case quests.build_oil_barracks_up:
			setQuestBar(quests.build_oil_barracks_up);
			break;
		case quests.gold_gen_mine_up:
			setQuestBar(quests.gold_gen_mine_up);
			break;
		case quests.gold_gen_storage:
			setQuestBar(quests.gold_gen_storage);
			break;
		case quests.level_up_vip:
			setQuestBar(quests.level_up_vip);
			break;
		case quests.oil_gen_drill:
			setQuestBar(quests.oil_gen_drill);
			break;
		case quests.oil_gen_drill_up:
			setQuestBar(quests.oil_gen_drill_up);
			break;
		case quests.gold_gen_storage_up:
			setQuestBar(quests.gold_gen_storage_up);
			break;
		case quests.weapon_up:
			setQuestBar(quests.weapon_up);
			break;
		case quests.oil_gen_storage_up:
			setQuestBar(quests.oil_gen_storage_up);
			break;
		case quests.oil_gen_storage:
			setQuestBar(quests.oil_gen_storage);
			break;
		}
	}

	/// <summary>
	/// setQuestBar's display step reads this field, not the QuestData it builds locally.
	/// </summary>
	QuestData deleteMe;
	/// <summary>
	/// Looks up the "quest" child and fills its qtext from the stored QuestData. A non-collectable
	/// quest turns the button glow off and uses sprite 14, while a collectable one turns the glow
	/// on and uses sprite 6; each case sets its own label.
	/// </summary>
	void setQuestBar(quests questIndex){
		GameObject questObj = transform.Find ("quest").gameObject;

		QuestData newData = new QuestData ();
		newData.questIndex = 0;
		System.Action setIt = () => {
			QuestData retrievedQuestData = deleteMe;
			questObj.transform.Find ("qtext").GetComponent<tk2dTextMesh>().text = retrievedQuestData.questText;
			if(!retrievedQuestData.collectable){
				questObj.transform.Find ("qbtn/glow").gameObject.SetActive(false);
				questObj.transform.Find ("qbtn").GetComponent<tk2dSprite>().SetSprite(14);
				questObj.transform.Find ("qbtntext").GetComponent<tk2dTextMesh>().text = "ﻉﻭﺮﺷ";
			}else{
				questObj.transform.Find ("qbtn/glow").gameObject.SetActive(true);
				questObj.transform.Find ("qbtn").GetComponent<tk2dSprite>().SetSprite(6);
				questObj.transform.Find ("qbtn/qbtntext").GetComponent<tk2dTextMesh>().text = "ﺖﻓﺎﯾﺭﺩ";
			}
		};
		// The display action runs once, immediately.
		setIt ();
	}
	void Update () {
	}
}
