/*
 * Central game state lives in a singleton MonoBehaviour: resources, per-slot building ids, levels
 * and timers, mode flags and many UI references. Awake keeps the first instance alive across scene
 * loads, and Instance falls back to finding a GameObject named "GameManager". Start sets up Google
 * Play Games, the PatchManager, per-slot flags, the building update table, gravity and the HUD,
 * then sends a login request and registers with OneSignal. Server calls are passed on to
 * WebServiceUtil, and updateUiNumbers redraws the HUD from the current field values. Toast helpers
 * show and hide dialogs by changing screen coordinates on ui_availibility_handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
    public GameObject videoTicket;
    public GameObject questButton;
    public BlockHandler.BlockType typeForNewBlock;
    public GameObject MagicBlock;
    public string singlePlayerData;
    public bool blockInfoShowing;
    public bool blockSelectedInTown;
    /// <summary>
    /// Backing field for Instance. It is set in Awake and again in Start, and it is filled lazily
    /// by the Instance getter if still null.
    /// </summary>
    private static GameManager instance;
    public AchievmentHandler ach;
    public int activeBarracksDialog;
    public int ArmoryId;
    public int ArmoryLevel;
    public int ArmoryTimer;
    public GameObject armoryObj;
    public GameObject[] armoryPrefabs;
    public string adviserCode;
    public string advisingCode;
    public attackDataUiHandler atdata;
    public bool attackMode;
    public float attackStartTime;
    public bool nEnablePan;
    public tk2dTextMesh attackTimerText;
    public int attackTimer = 20;
    /// <summary>
    /// The three barracks boost arrays are parallel and indexed by barracks slot: a flag, the
    /// remaining boost time and the boost's full length. The oil barracks arrays below follow the
    /// same pattern with two slots.
    /// </summary>
    public bool[] BarracksBoosting = new bool[3];
    public int[] BarracksBoostingTimer = new int[3];
    public int[] BarracksBoostingTimerMax = new int[3];
    public bool[] OilBarracksBoosting = new bool[2];
    public int[] OilBarracksBoostingTimer = new int[2];
    public int[] OilBarracksBoostingTimerMax = new int[2];
    /// <summary>
    /// Parallel per-slot arrays for up to five gold mines and five oil drills: remaining and full
    /// boost times.
    /// </summary>
    public int[] goldMineBoostTimer = new int[5];
    public int[] DrillBoostTimer = new int[5];
    public int[] goldMineBoostTimerMax = new int[5];
    public int[] DrillBoostTimerMax = new int[5];
    public int[] barracksId = new int[2];
    public int[] BarracksLevel = new int[2];
    public int availableBuildPos;
    public GameObject[] barracksObj;
    public GameObject[] BarracksPrefabs;
    public int[] oilBarracksId = new int[2];
    public int[] oilBarracksLevel = new int[2];
    public GameObject[] oilBarracksObj;
    public GameObject[] oilBarracksPrefabs;
    public int[] barracksTimer = new int[2];
    public int[] oilbarracksTimer = new int[2];
    public Transform[] barracksSlots;
    public int battleAvailableGoldLoot;
    public int battleAvailableOilLoot;
    public int battleTimer = 20;
    /// <summary>
    /// Holds "NotAvailable" until a battle token is assigned.
    /// </summary>
    public string battleToken = "NotAvailable";
    public bool battleMode;
    public tk2dTextMesh battleTimerText;
    /// <summary>
    /// Maps each building type to six flags. InitiateLists rebuilds it in Start with ten building
    /// types, each set to all false.
    /// </summary>
    public Dictionary<BuildingHandler.BuildingTypes, List<bool>> BuildingUpdate = new Dictionary<BuildingHandler.BuildingTypes, List<bool>>();
    public Dictionary<BuildingHandler.BuildingTypes, List<Rect>> BuildingZones = new Dictionary<BuildingHandler.BuildingTypes, List<Rect>>();
    public GameObject boostParticle;
    public bool buildingMode;
    public GameObject bullet;
    [HideInInspector]
    public bool CtaAvailable = true;
    [HideInInspector]
    public bool DirectAvailable = true;
    public panCamera cameraSetting;
    public Transform[] chestPositions;
    public GameObject chestPrefeb;
    public GameObject chestPrefebClose;
    public bool cityMode;
    public clouderHandler clouder;
    public int coolDownTimer;
    public bool create_rope;
    public int currentGold;
    public int currentOil;
    public int currentLevel;
    [HideInInspector]
    public bool dark;
    public displayMenu displayMenu;
    private GameObject dotGrid;
    public GameObject[] drillObj = new GameObject[5];
    public GameObject[] drillPrefabs;
    public string email;
    public bool enablePan = true;
    public bool tempEnablePan = true;
    public string phoneNumber;
    public int endBattleTimer;
    public int gemsPurchased;
    public int gemsUsed;
    public tk2dTextMesh gemText;
    public GameObject gemToast;
    public tk2dTextMesh goldText;
    public tk2dTextMesh oilText;
    public bool hasAchivment;
    public bool hasMessages;
    public int inventoryId;
    public int inventoryLevel;
    public GameObject inventoryObj;
    public GameObject[] inventoryPrefabs;
    public int inventoryTimer;
    /// <summary>
    /// Gold mine ids, levels and timers share one index per mine slot, with five slots.
    /// </summary>
    public int[] GoldMineId = new int[5];
    public int[] GoldMineLevels = new int[5];
    public int[] goldMineTimer = new int[5];
    public int[] GoldStorageId = new int[5];
    public int[] GoldStorageLevels = new int[5];
    public tk2dTextMesh goldForMatchMakingText;
    public tk2dTextMesh goldForMatchMakingText2;
    public int[] goldStorageTimer = new int[5];
    /// <summary>
    /// The four instantiation flag arrays are created in Start with six entries each, one more than
    /// the five-slot id and level arrays.
    /// </summary>
    public bool[] GoldMineInsiciation;
    public bool[] GoldStorageInsiciation;
    public GameObject[] storagePrefabs;
    public int labId;
    public Transform labInfo;
    public int LabLevel;
    public GameObject labObj;
    public GameObject[] labPrefabs;
    /// <summary>
    /// A location of -1 is the starting value here and for armoryLocation and townHallLocation
    /// below, before any position is known.
    /// </summary>
    public int labLocation = -1;
    public int armoryLocation = -1;
    public Transform labSlot;
    public int labTimer;
    public tk2dTextMesh labTimerText;
    public int labUpdatingItemName;
    public GameObject leaderBoardItem;
    public GameObject leaderBoardItemtridot;
    public Transform leaderPos;
    public int leagueLevel;
    public bool leagueShouldChange;
    public bool leagueUp;
    public tk2dTextMesh levelText;
    public List<bool> matAvailables;
    public GameObject[] matButtons;
    /// <summary>
    /// Material levels by material index. getMaterialLevelByIndex reads this list except in the
    /// case it handles specially.
    /// </summary>
    public List<int> matLevels;
    /// <summary>
    /// Holds "NAN" until a matchmaking token is assigned.
    /// </summary>
    public string matchMakingToken = "NAN";
    public List<GameObject> materials = new List<GameObject>();
    public GameObject messagesBoardAttackMessageItem;
    public GameObject messagesBoardDefenceMessageItem;
    public GameObject messagesBoardDefendMessageItem;
    public GameObject messagesBoardPersoalMessageItem;
    public Transform messagesPos;
    public float matSize = 1;
    public GameObject[] minePrefabs;
    public bool[] MineBoosting = new bool[5];
    public bool[] DrillBossting = new bool[5];
    public GameObject[] mineObj = new GameObject[5];
    public bool missionAvailable;
    public tk2dTextMesh nameText;
    public string nickName = string.Empty;
    public GameObject newsItem;
    public string notificationToken = string.Empty;
    public bool offerAvailable = true;
    public float noInputTimeStart;
    public int[] OilDrillId = new int[5];
    public int[] OilDrillLevels = new int[5];
    public int[] OilDrillTimer = new int[5];
    public bool[] OilDrillInstanciation;
    public int[] OilStorageId = new int[5];
    public int[] OilStorageLevels = new int[5];
    public GameObject[] oilStorageObj = new GameObject[5];
    public int[] oilStorageTimer = new int[5];
    public bool[] oildStorageInsiciation;
    public GameObject[] oilStoragePrefabs;
    public PatchManager patchManager;
    public int playerId;
    public TowerDataObject playerTowerObj;
    public TowerDataObject tempPlayerTowerObj;
    public bool potentialBuildMode;
    public tk2dTextMesh ratingText;
    public bool replayMode;
    public Transform rope_end;
    public Transform rope_start;
    public StaticData sd;
    public int selectedBuildingId;
    public int selectedBuildingIndex;
    public BuildingHandler.BuildingTypes selectedBuildingName;
    public int selectedMaterialIndex;
    public GameObject shieldObj;
    public int shieldTimer;
    public List<ShootinDataObject> shootingData;
    public GameObject shopItemPrefabs;
    private List<GameObject> shopItems;
    /// <summary>
    /// Starts with a value of 2 for each of three entries.
    /// </summary>
    public int[] slotCount = new int[] { 2, 2, 2 };
    public Transform slotsHost;
    public GameObject splash;
    public GameObject[] starsInBattle;
    public GameObject[] storageObj = new GameObject[5];
    public System.DateTime tapsellStartTime;
    public bool tapsellWatching;
    public bool testMode;
    public GameObject toast;
    public GameObject toBuildBuilding;
    public GameObject topAttackerItem;
    public GameObject topDefenderItem;
    public GameObject topPlayerItem;
    public GameObject topRobberItem;
    public Transform topsPos;
    public tk2dTextMesh totalammoSpaceText;
    public int totalGamePlayed;
    public long totalLoot;
    public int totalRating;
    public int townHallId;
    public GameObject townHallObj;
    public GameObject[] townHallPrefabs;
    public int townHallTimer;
    public int townId;
    public int townHallLevel = 1;
    /// <summary>
    /// Town hall level starts at 1 and indexes sd.goldsForMatch and
    /// PatchManager.Instance.townHallSDs in the HUD code, so it must stay within those tables.
    /// </summary>
    public int townHallLocation = -1;
    public ToutorialHandler toth;
    public bool toutorialMode;
    public int toutorialState;
    public bool towerEditingMode;
    public GameObject towerParent;
    public float towerWeight;
    public bool unsavedCastle;
    public GameObject updateSign;
    public bool visitMode;
    public int winAttacks;
    public int winDefences;
    public int xp;
    public Camera UICam;
    public GameObject grid;
    public int dailyMissionsTimer;
    private IEnumerator Alpha1Lerper;
    private IEnumerator Alpha2Lerper;
    private bool sentNotif;
    public bool afterGoogleSign;
    public GameObject lastWoodObj;
    public bool justSaved = true;
    public int avatarId = 1;
    public List<GameObject> woods = new List<GameObject>();
    public List<GameObject> buildings = new List<GameObject>();
    public List<GameObject> blocks = new List<GameObject>();
    public List<GameObject> enemyBlocks = new List<GameObject>();
    public List<GameObject> enemyWoods = new List<GameObject>();
    public List<GameObject> enemyBuildings = new List<GameObject>();
    /// <summary>
    /// Countdown seed of 30, kept private to this class.
    /// </summary>
    private int serverSendAliveTimer = 30;
    private string gpData = string.Empty;

    protected GameManager()
    {
    }

    public static GameManager Instance
    {
        get
        {
            // Lazy lookup. It returns the cached instance, or on first use finds the object named
            // "GameManager" and caches its component. If that object is missing, the GetComponent
            // call throws NullReferenceException.
            return instance ?? (instance = GameObject.Find("GameManager").GetComponent<GameManager>());
        }
    }

    /// <summary>
    /// Returns the level of the material at index. Material 0 reports level 1 whenever playerId is
    /// negative, without reading matLevels. Any other index must lie within matLevels.
    /// </summary>
    public int getMaterialLevelByIndex(int index)
    {
        if (index == 0 && playerId < 0)
        {
            return 1;
        }
        return matLevels[index];
    }

    /// <summary>
    /// Direct index into materials. An index outside the list throws ArgumentOutOfRangeException.
    /// </summary>
    public GameObject getMaterial(int i)
    {
        return materials[i];
    }

    /// <summary>
    /// Returns the material picked by selectedMaterialIndex, so that index must be set within the
    /// materials list first.
    /// </summary>
    public GameObject getMaterial()
    {
        return materials[selectedMaterialIndex];
    }

    /// <summary>
    /// Clears the editor selection through the dotSystemMaker on the object named
    /// "InterfaceManager".
    /// </summary>
    public void unSelectEditor()
    {
        dotSystemMaker _dotSystemMaker = GameObject.Find("InterfaceManager").GetComponent<dotSystemMaker>();
        _dotSystemMaker.unselectAll();
    }

    public void addGem(int amount)
    {
    }

    /// <summary>
    /// Rebuilds the wood lists from every object tagged "madeWood", sorting each into enemyWoods or
    /// woods by its woodSelfManager.isEnemyWood flag.
    /// </summary>
    public void refreshwoods(bool enemy = false)
    {
        // enemyWoods is always cleared, but woods is cleared only when enemy is false. When enemy
        // is true, the friendly woods found are appended to the entries woods already holds.
        if (!enemy)
        {
            woods.Clear();
        }
        enemyWoods.Clear();
        // Every object with this tag must carry a woodSelfManager, or GetComponent returns null
        // and the flag read throws.
        var ws = new List<GameObject>(GameObject.FindGameObjectsWithTag("madeWood"));
        for (var i = 0; i < ws.Count; i++)
        {
            if (ws[i].GetComponent<woodSelfManager>().isEnemyWood)
            {
                enemyWoods.Add(ws[i]);
            }
            else
            {
                woods.Add(ws[i]);
            }
        }
    }

    public void SendgetLeaderBoardRequest()
    {
        WebServiceUtil.SendgetLeaderBoardRequest(this);
    }

    public void sendGetCastleRequest()
    {
        WebServiceUtil.sendGetCastleRequest(this);
    }

    public void sendRenewMissionRequest(int missionId, System.Action successAction)
    {
        WebServiceUtil.sendRenewMissionRequest(missionId, successAction);
    }

    public void sendGetSelectableAvatars()
    {
        WebServiceUtil.sendGetSelectableAvatars(this);
    }

    /// <summary>
    /// Only the tutorial branch acts here. In tutorial mode it resumes the tutorial through the
    /// continueToutorialFrom9 coroutine, and the gem and index arguments are not read.
    /// </summary>
    public void SendMakeWeaponsRequest(bool gem, int index)
    {
        if (toutorialMode)
        {
            StartCoroutine(continueToutorialFrom9());
        }
    }

    /// <summary>
    /// Maps a server item key to its display name. The eleven weapon keys index
    /// sd.weaponPersianName from 0 to 10, and the five material keys index sd.materialPersianName
    /// from 0 to 4. Any other key, including a case mismatch, returns null, so callers must handle
    /// null.
    /// </summary>
    public string getLabPersianNameValleNex(string name)
    {
        switch (name)
        {
            case "GRANITE":
                return sd.weaponPersianName[0];
            case "GIANT_ARROW":
                return sd.weaponPersianName[1];
            case "STONE_SPIKE":
                return sd.weaponPersianName[2];
            case "DYNAMITE":
                return sd.weaponPersianName[3];
            case "GRENADE":
                return sd.weaponPersianName[4];
            case "DYNAMITE_GRANITE":
                return sd.weaponPersianName[5];
            case "MISSILE":
                return sd.weaponPersianName[6];
            case "STICKY_BOMB":
                return sd.weaponPersianName[7];
            case "SPEAR":
                return sd.weaponPersianName[8];
            case "SOUND_BOMB":
                return sd.weaponPersianName[9];
            case "AIR_STRIKE":
                return sd.weaponPersianName[10];
            case "WOOD":
                return sd.materialPersianName[0];
            case "STONE":
                return sd.materialPersianName[1];
            case "STEEL":
                return sd.materialPersianName[2];
            case "DIAMOND":
                return sd.materialPersianName[3];
            case "RED_DIAMOND":
                return sd.materialPersianName[4];
        }
        return null;
    }

    /// <summary>
    /// Singleton guard. The first GameManager is kept across scene loads. A later one destroys only
    /// this component, not its GameObject.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }

    private void OnReceiveMessage(string message)
    {
    }

    public void getFireBaseTokenFromFCMConsole()
    {
    }

    /// <summary>
    /// Startup order matters. The edit bar is closed and Google Play Games is activated first.
    /// PatchManager must be fetched before PreInitiationTime and before InitiateLists creates the
    /// tower object. The login request is sent before OneSignal is configured.
    /// </summary>
    private void Start()
    {
        Debug.Log("START OF GAMEMANAGER");
        GameObject.Find("EditBar").SendMessage("CloseBar");
        gpidToken = string.Empty;
        // Builds a default Play Games client configuration, installs it, turns on Play Games debug
        // logging and makes it the active platform.
        var config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();
        Debug.Log("START OF GAMEMANAGER2");
        instance = this;
        patchManager = GetComponent<PatchManager>();
        patchManager.PreInitiationTime();
        // These flag arrays get six entries, and the loop resets the first five.
        GoldMineInsiciation = new bool[6];
        OilDrillInstanciation = new bool[6];
        GoldStorageInsiciation = new bool[6];
        oildStorageInsiciation = new bool[6];
        for (var i = 0; i < 5; i++)
        {
            GoldMineInsiciation[i] = false;
            OilDrillInstanciation[i] = false;
            GoldStorageInsiciation[i] = false;
            oildStorageInsiciation[i] = false;
        }
        instance = this;
        InitiateLists();
        testMode = false;
        noInputTimeStart = Time.time;
        activeBarracksDialog = 0;
        Debug.Log("START OF GAMEMANAGER3");
        Physics2D.gravity = new Vector2(0f, -9.8f);
        // Seeds the XP bar with fixed values of 100 and 75 until updateUiNumbers redraws it from
        // real data.
        GameObject.Find("xp_bar_fill_parent").GetComponent<xpBarFillHandler>().updateBar(100f, 75f);
        // Caches the scene object named "grid". Find returns null if it is absent, and the
        // following .gameObject would then throw.
        dotGrid = GameObject.Find("grid").gameObject;
        Screen.sleepTimeout = Screen.sleepTimeout;
        buildingMode = false;
        toast = GameObject.Find("toastMessage");
        // Starting zoom for the pan camera. Panning is enabled at the same time.
        cameraSetting.targetZoom = -300f;
        enablePan = true;
        shootingData = new List<ShootinDataObject>();
        selectedBuildingName = BuildingHandler.BuildingTypes.none;
        Debug.Log("START OF GAMEMANAGER4");
        sendLoginRequest(false, false);
        Debug.Log("START OF GAMEMANAGER5");
        var oneSignalkey = "ONESIGNAL_APP_ID";
        // Sets up OneSignal with a notification-opened handler. The subscription observer below
        // reacts to later changes of the subscription id.
        OneSignal.StartInit(oneSignalkey, null).HandleNotificationOpened(HandleNotificationOpened).EndInit();
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
        OneSignal.subscriptionObserver += OneSignal_subscriptionObserver;
        OneSignal.SetSubscription(true);
        // If OneSignal already has a user id, it is stored and sent to the server at once through
        // the nickname request with type "notif". Otherwise the observer sends it once one
        // arrives.
        instance.notificationToken = OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId;
        if (!string.IsNullOrEmpty(instance.notificationToken))
        {
            sendSetNickNameRequest("notif");
        }
    }

    /// <summary>
    /// Runs when the OneSignal subscription changes. It stores the new user id and, if the id is
    /// non-empty, sends it through the "notif" nickname request, so one id may be sent more than
    /// once.
    /// </summary>
    private void OneSignal_subscriptionObserver(OSSubscriptionStateChanges stateChanges)
    {
        Debug.Log("stateChanges: " + stateChanges);
        Debug.Log("stateChanges.to.userId: " + stateChanges.to.userId);
        instance.notificationToken = stateChanges.to.userId;
        if (!string.IsNullOrEmpty(instance.notificationToken))
        {
            sendSetNickNameRequest("notif");
        }
        Debug.Log("stateChanges.to.pushToken: " + stateChanges.to.pushToken);
        Debug.Log("stateChanges.to.subscribed: " + stateChanges.to.subscribed);
    }

    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }

    /// <summary>
    /// Converts a hex string to bytes by taking each pair of characters at even offsets. For
    /// example, "0aff" becomes {0x0a, 0xff}. An odd length makes the last Substring throw, and
    /// non-hex characters make Convert.ToByte throw FormatException.
    /// </summary>
    public static byte[] StringToByteArray(string hex)
    {
        return Enumerable.Range(0, hex.Length).Where(x => x % 2 == 0)
            .Select(x => Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
    }

    /// <summary>
    /// Inverse of StringToByteArray. Each byte becomes two lowercase hex digits, for example {0x0a,
    /// 0xff} becomes "0aff". The builder's capacity is preset to twice the byte count.
    /// </summary>
    public static string ByteArrayToString(byte[] ba)
    {
        var hex = new System.Text.StringBuilder(ba.Length * 2);
        foreach (var b in ba)
        {
            hex.AppendFormat("{0:x2}", b);
        }

        return hex.ToString();
    }

    /// <summary>
    /// Resets the shop item list and the BuildingUpdate table and creates a fresh TowerDataObject
    /// for the player's tower. Start calls it after PatchManager's pre-initiation.
    /// </summary>
    private void InitiateLists()
    {
        shopItems = new List<GameObject>();
        BuildingUpdate = new Dictionary<BuildingHandler.BuildingTypes, List<bool>>();
        BuildingUpdate.Add(BuildingHandler.BuildingTypes.townHall, new List<bool> { false, false, false, false, false, false });
        BuildingUpdate.Add(BuildingHandler.BuildingTypes.barracks, new List<bool> { false, false, false, false, false, false });
        BuildingUpdate.Add(BuildingHandler.BuildingTypes.goldMine, new List<bool> { false, false, false, false, false, false });
        BuildingUpdate.Add(BuildingHandler.BuildingTypes.goldStorage, new List<bool> { false, false, false, false, false, false });
        BuildingUpdate.Add(BuildingHandler.BuildingTypes.oilBarracks, new List<bool> { false, false, false, false, false, false });
        BuildingUpdate.Add(BuildingHandler.BuildingTypes.oilDrill, new List<bool> { false, false, false, false, false, false });
        BuildingUpdate.Add(BuildingHandler.BuildingTypes.oilStorage, new List<bool> { false, false, false, false, false, false });
        BuildingUpdate.Add(BuildingHandler.BuildingTypes.lab, new List<bool> { false, false, false, false, false, false });
        BuildingUpdate.Add(BuildingHandler.BuildingTypes.inventory, new List<bool> { false, false, false, false, false, false });
        BuildingUpdate.Add(BuildingHandler.BuildingTypes.armory, new List<bool> { false, false, false, false, false, false });
        playerTowerObj = new TowerDataObject();
    }

    /// <summary>
    /// Shows a toast in red by default or in green. The text is passed through
    /// PersianParser.FixedPersian before display.
    /// </summary>
    public void showToast(string s, bool red = true)
    {
        if (red)
        {
            toast.GetComponent<toastHandler>().showRed(PersianParser.FixedPersian(s));
        }
        else
        {
            toast.GetComponent<toastHandler>().showGreen(PersianParser.FixedPersian(s));
        }
    }

    public void showToastGem(string s)
    {
        // Prefixes the amount with "+" and shows it on the gem toast.
        gemToast.GetComponent<toastHandler>().showIdentical("+" + s);
    }

    public void showToastGemAndXp(string xp, string gem)
    {
        GameObject.Find("gemAndXpDialog").GetComponent<toastHandler>().showIdentical2(xp, gem);
    }

    public GameObject internetToast, internetTempToast;

    /// <summary>
    /// Moves the temporary connection toast onto the screen by setting its target coordinates.
    /// hideTempToastInternet moves it off again by raising Y from 0.85 to 2.2.
    /// </summary>
    public void showTempToastInternet()
    {
        internetTempToast.GetComponent<ui_availibility_handler>().totalX = 0.8f;
        internetTempToast.GetComponent<ui_availibility_handler>().totalY = 0.85f;
    }

    public void hideTempToastInternet()
    {
        internetTempToast.GetComponent<ui_availibility_handler>().totalX = 0.8f;
        internetTempToast.GetComponent<ui_availibility_handler>().totalY = 2.2f;
    }

    /// <summary>
    /// Connection-lost handler run as a coroutine. Outside battle it centres the internet dialog
    /// and disables panning. It then marks the socket as retrying and waits 4.1 seconds.
    /// </summary>
    public IEnumerator showToastInternet()
    {
        if (!battleMode)
        {
            internetToast.GetComponent<ui_availibility_handler>().totalX = 0.5f;
            internetToast.GetComponent<ui_availibility_handler>().totalY = 0.5f;
            enablePan = false;
        }
        WebSocketManager.Instance.retrying = true;
        yield return new WaitForSeconds(4.1f);
        // After the wait, a battle with more than 10 left on battleTimer keeps going: retrying is
        // cleared, the small temporary toast is shown and the socket reconnects. In every other
        // case, including battle mode with 10 or less, the whole game is reset.
        if (battleMode && battleTimer > 10)
        {
            WebSocketManager.Instance.retrying = false;
            showTempToastInternet();
            WebSocketManager.Instance.ws.Connect();
        }
        else
        {
            ResetGame();
        }
    }

    /// <summary>
    /// Moves the internet dialog far below view (Y 10.5) and enables panning again. The short wait
    /// only makes this usable as a coroutine.
    /// </summary>
    public IEnumerator hideToastInternet()
    {
        internetToast.GetComponent<ui_availibility_handler>().totalX = 0.5f;
        internetToast.GetComponent<ui_availibility_handler>().totalY = 10.5f;
        enablePan = true;
        yield return new WaitForSeconds(0.1f);
    }

    public void showToastLoading()
    {
        GameObject.Find("loadingDialog").GetComponent<toastHandler>().show();
    }

    public void hideToastLoading()
    {
        GameObject.Find("loadingDialog").GetComponent<toastHandler>().hide();
    }

    public GameObject goldToast;

    /// <summary>
    /// Plays the "jiling" sound effect on the main camera, then shows the amount with a "+" prefix
    /// on the gold toast.
    /// </summary>
    public void showToastGold(string s)
    {
        Camera.main.GetComponent<soundHandler>().runEffect("jiling");
        goldToast.GetComponent<toastHandler>().showIdentical("+" + s);
    }

    /// <summary>
    /// Shows a blocking dialog: panning is disabled, the dark flag is set, and the "serverMaintain"
    /// object is centred with the Persian-fixed text s. Nothing in this method hides it again.
    /// </summary>
    public void showCloseDialogWithText(string s)
    {
        enablePan = false;
        dark = true;
        GameObject.Find("serverMaintain").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("serverMaintain").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("serverMaintain").GetComponent<ui_availibility_handler>().totalY = 0.5f;
        GameObject.Find("serverMaintain").transform.Find("text").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(s);
    }

    /// <summary>
    /// Animates a number label toward target in about 100 steps, one every 0.01 seconds. Prefixing
    /// "0" lets an empty label parse as 0. For example, going from 0 to 251 gives a step of 2: the
    /// label climbs to 250, the gap of 1 falls below the step, the loop stops, and the last line
    /// writes 251.
    /// </summary>
    private IEnumerator CountTextTo(tk2dTextMesh textMesh, int target)
    {
        int curNum = Convert.ToInt32("0" + textMesh.text);
        int delta = Mathf.Abs(curNum - target) / 100;
        // A gap under 100 gives a step of 0 under integer division, so it is raised to 1.
        // Otherwise the loop would never move. For example, 5 to 3 counts down by 1.
        delta = delta == 0 ? 1 : delta;
        while (curNum != target)
        {
            yield return new WaitForSeconds(0.01f);
            if (Mathf.Abs(curNum - target) < delta)
            {
                break;
            }
            // Sign(cur - target) is negative when counting up, so subtracting delta times it moves
            // curNum toward target from either side.
            curNum += -delta * System.Math.Sign(curNum - target);
            textMesh.text = curNum + string.Empty;
        }
        textMesh.text = target + string.Empty;
    }

    /// <summary>
    /// Same animation as the overload above, but the postfix is removed before parsing and added
    /// back on every frame, so labels such as a number with a unit suffix keep their suffix.
    /// </summary>
    private IEnumerator CountTextTo(string postfix, tk2dTextMesh textMesh, int target)
    {
        int curNum = Convert.ToInt32("0" + textMesh.text.Replace(postfix, string.Empty));
        int delta = Mathf.Abs(curNum - target) / 100;
        delta = delta == 0 ? 1 : delta;
        while (curNum != target)
        {
            yield return new WaitForSeconds(0.01f);
            if (Mathf.Abs(curNum - target) < delta)
            {
                break;
            }
            curNum += -delta * System.Math.Sign(curNum - target);
            textMesh.text = curNum + postfix;
        }
        textMesh.text = target + postfix;
    }

    /// <summary>
    /// Redraws the HUD. This covers the attack chest progress and cooldown, the avatars, the loot
    /// offered, animated resource, level and rating counters, the matchmaking cost, the XP bar,
    /// castle weight and the league icon. Every object named here must exist in the scene, or the
    /// Find call returns null and the access throws.
    /// </summary>
    public void updateUiNumbers(bool tutorial = false)
    {
        // At exactly 20 collected, the reward chest is moved into view and its "avail" animation
        // is triggered. At any other count it is parked at Y -3000.8, out of view.
        if (RewardManager.Instance.attackChestNumber == 20)
        {
            GameObject.Find("shardsToRewardChest").transform.localPosition = new Vector3(-32.4f, -30.8f, 0f);
            GameObject.Find("shardsToRewardChest").transform.GetComponentInChildren<Animator>().SetTrigger("avail");
        }
        else
        {
            GameObject.Find("shardsToRewardChest").transform.localPosition = new Vector3(-32.4f, -3000.8f, 0f);
        }
        GameObject.Find("attackChestInProfile/stars_count/stars_gained").GetComponent<tk2dTextMesh>().text = RewardManager.Instance.attackChestNumber + "/20";
        // The fill bar's alpha cutoff shrinks as the count grows. For example, 14 gives (20 - 14)
        // / 20 = 0.3, and 20 gives 0, a full bar.
        float amount = (20 - RewardManager.Instance.attackChestNumber) / 20f;
        GameObject.Find("attackChestInProfile/Fill Bar").GetComponent<SpriteRenderer>().material.SetFloat("_Cutoff", amount);
        if (RewardManager.Instance.inCoolDown)
        {
            GameObject.Find("attackChestInProfile/sprite").GetComponent<tk2dSprite>().spriteId = 16;
            GameObject.Find("attackChestInProfile/coolDown").GetComponent<tk2dTextMesh>().text = stilizeTime(RewardManager.Instance.coolDownTimer, false);
        }
        else
        {
            GameObject.Find("attackChestInProfile/sprite").GetComponent<tk2dSprite>().spriteId = 12;
            GameObject.Find("attackChestInProfile/coolDown").GetComponent<tk2dTextMesh>().text = string.Empty;
        }
        tk2dSprite _tk2dSprite = GameObject.Find("avatarInProfile").GetComponent<tk2dSprite>();
        tk2dSprite _tk2dSprite2 = GameObject.Find("avatarInHUD").GetComponent<tk2dSprite>();
        // One sprite id, resolved through the profile avatar's collection, is applied to both the
        // profile and the HUD avatar, so both must use the same sprite collection.
        int spriteIdByName = PatchManager.Instance.getAvatarSpriteId(_tk2dSprite,
            avatarId);
        _tk2dSprite.SetSprite(spriteIdByName);
        _tk2dSprite2.SetSprite(spriteIdByName);
        // Loot on offer is the sum of the storage and mine or drill loot that BattleManager holds.
        GameObject.Find("lootGold").GetComponent<tk2dTextMesh>().text = string.Empty + (BattleManager.Instance.goldStorageLootAvailable + BattleManager.Instance.goldMineLootAvailable);
        GameObject.Find("lootOil").GetComponent<tk2dTextMesh>().text = string.Empty + (BattleManager.Instance.oilStorageLootAvailable + BattleManager.Instance.oilDrillLootAvailable);
        StartCoroutine(CountTextTo(goldText, currentGold));
        StartCoroutine(CountTextTo(oilText, currentOil));
        // Gems shown are purchased minus used. No separate balance field is kept.
        StartCoroutine(CountTextTo(gemText, gemsPurchased - gemsUsed));
        StartCoroutine(CountTextTo(levelText, currentLevel));
        StartCoroutine(CountTextTo(ratingText, totalRating));
        nameText.text = PersianParser.FixedPersian(nickName + string.Empty);
        // The matchmaking cost is looked up by town hall level, so sd.goldsForMatch needs an entry
        // for every reachable level.
        goldForMatchMakingText.text = sd.goldsForMatch[townHallLevel] + string.Empty;
        goldForMatchMakingText2.text = sd.goldsForMatch[townHallLevel] + string.Empty;
        setGoldBar();
        // XP needed for the next level. It is 50 per level up to 200, for example level 10 needs
        // 500 and level 200 needs 10000. Above that it is (level - 199) * 500 + 9950, so level 201
        // needs 10950.
        int x = currentLevel <= 200 ? currentLevel * 50 : ((currentLevel - 199) * 500 + 9950);
        GameObject.Find("xp_bar_fill_parent").GetComponent<xpBarFillHandler>().updateBar(x, xp);
        UpdateCastleWeightText();
        // The league icon is found by the sprite name for leagueLevel in sd.leagueSpriteNames,
        // then set by the resulting id.
        int spriteId = GameObject.Find("leagueTotalIcon").GetComponent<tk2dSprite>().GetSpriteIdByName(sd.leagueSpriteNames[leagueLevel]);
        GameObject.Find("leagueTotalIcon").GetComponent<tk2dSprite>().SetSprite(spriteId);
    }

    public void UpdateCastleWeightText()
    {
        tk2dTextMesh _tk2dTextMesh = GameObject.Find("weightText").GetComponent<tk2dTextMesh>();
        // Shows current tower weight, then a literal separator string, then the castle weight
        // limit for the current town hall level from PatchManager.
        _tk2dTextMesh.text = towerWeight + string.Empty + "/ ^cfa1f" + PatchManager.Instance.townHallSDs[townHallLevel].castleWeight;
    }

    /// <summary>
    /// An upgrade needs at least one idle worker. If none is idle, a red "workers busy" toast is
    /// shown and no request is sent. Otherwise the id, slot index and gem flag go to
    /// WebServiceUtil.
    /// </summary>
    public void sendUpdateGoldMineRequest(int id, int index, bool gem)
    {
        if (WorkerManager.Instance.howManyIdleWorker() < 1)
        {
            showToast(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.workers_busy, true), true);
            return;
        }
        WebServiceUtil.sendUpdateGoldMineRequest(this, id, index, gem);
    }

    public void sendGemForVip(int gip, System.Action success)
    {
        WebServiceUtil.sendPayForVIPRequest(gip, success);
    }

    public void getDailyReward()
    {
        // The daily reward request is itself a coroutine, so it is started on this MonoBehaviour
        // and does not finish within this call.
        StartCoroutine(WebServiceUtil.sendGetDailyReward(this));
    }

    public bool shopIsGem, vasSubscribed, vasRewardAvailable;
    public int vipLevel;
    public int vipGemUsed;
    public int vasCounter;
    public string gpidToken;
    public bool maintenace;

    /// <summary>
    /// The type selects the request kind: Start and the OneSignal observer use "notif" to send the
    /// notification id. A "name" change is refused with a fixed toast once PlayerPrefs "nameSet"
    /// equals 2. Other types are always sent.
    /// </summary>
    public void sendSetNickNameRequest(string type)
    {
        if (type.Equals("name") && PlayerPrefs.GetInt("nameSet") == 2)
        {
            showToast("شما مجاز به تغییر نام نیستید");
            return;
        }
        WebServiceUtil.sendNickNameRequest(this, type);
    }
}
