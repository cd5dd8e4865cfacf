/*
 * Builds the client's requests to the game server and sends them over one of two channels. The
 * coroutines (login, register, Google Play id check, daily reward) post a JSON body over HTTP with
 * UnityEngine's WWW, wait for the reply and hand it to a ResultHandler method. Every other method
 * fills a typed request object, stamps it with a WebSocketCommand byte and passes it to
 * WebSocketManager.Instance.ConvertToMsgPckAndSend, together with an optional args array and up to
 * two callbacks. Most fields come from GameManager (townId and the per-slot id and object arrays),
 * so those arrays must already be filled before these methods run. The HTTP calls share baseUrl,
 * which sendLoginRequest may replace from PlayerPrefs, and the headers from getHeaders, which read
 * the saved token.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using LitJson;
using System.Text;
using System.IO;
using GameDevWare.Serialization;
/// <summary>
/// Declared static, which C# requires for a class that holds the minimizeLongString extension
/// method; every field here is therefore one copy shared by the whole app.
/// </summary>
public static class WebServiceUtil
{
    private static System.Action pendingAction;
    /// <summary>
    /// Prefix that the HTTP coroutines join to a relative path below to form an endpoint. It is
    /// writable: sendLoginRequest overwrites it with the saved URL_MASTER value, and every HTTP
    /// call after that uses the new value.
    /// </summary>
    public static string baseUrl = "https://gameserver.example/castlesbattle/";
    /// <summary>
    /// The relative paths have no leading slash, so joining them only gives a valid address while
    /// baseUrl ends in one.
    /// </summary>
    public static string revangeScoutUrl = "api/v1/battle/revenge_scout/";
    public static string oilSlotBuyUrl = "api/v1/building/town/oil_barrack/buy_slot";
    public static string rewardUrl = "api/v1/reward/collect_daily_reward";
    public static string getMissionsUrl = "api/v1/daily_mission/";
    public static string loginUrl = "api/v1/player/login";
    public static string registerUrl = "api/v1/player/register";
    public static string gpTokenCheckUrl = "api/v1/player/check_gp_uid";
    public static string setNickNameUrl = "api/v1/player/";
    public static string useTicketUrl = "api/v1/ticket/use";
    public static string finishinLabWeaponUrl = "api/v1/weapon/finish_improve";
    public static string finishinLabMaterialUrl = "api/v1/material/finish";
    /// <summary>
    /// Builds a new header set on every call, so a token saved between two requests is used from
    /// the next request onward.
    /// </summary>
    public static Dictionary<string, string> getHeaders()
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        headers.Add("Accept", "application/json");
        // "-1" is the sentinel for "no token saved", so a stored value that is literally "-1" also
        // counts as missing. Example: straight after sendRegisterRequest clears PlayerPrefs, this
        // read returns the default and the register call goes out without Authorization.
        string savedToken = PlayerPrefs.GetString("token", "-1");
        if (!savedToken.Equals("-1"))
        {
            // The saved string becomes the whole Authorization value, with no scheme word put in
            // front of it.
            headers.Add("Authorization", savedToken);
            
        }
        else
        {
            // Only logs. The request is still sent, with the two JSON headers and no
            // Authorization.
            Debug.Log("unauthorized");
        }
        return headers;
    }

    /// <summary>
    /// Sends FIND_MATCH over the socket, asking the server to pay with gems when gem is true. The
    /// first callback is an empty lambda. The second puts the client back in town with no battle
    /// pending.
    /// </summary>
    public static void sendMatchMakingRequest(GameManager gameManager,string matchMakingToken,bool gem) {
        FindMatchRequest request = new FindMatchRequest();
        request.command = (byte)WebSocketCommand.Command.FIND_MATCH;
        request.matchMakingToken = matchMakingToken;
        request.payWithGem = gem;
		// The args array holds a single false and is passed alongside the request.
		object[] f = new object[]{false};
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, () => { }, () => {
            // The battle token is cleared and the matchmaking token is set to "n" before the city
            // is rebuilt, so the state is reset before towers are placed and city mode is entered.
            gameManager.battleToken = string.Empty;
            gameManager.matchMakingToken = "n";
            gameManager.makeCityTowersAfterThereIsNoDeffender();
            gameManager.goToCityMode(false);gameManager.cloudOff();});
    }

    /// <summary>
    /// A coroutine, so callers must run it with StartCoroutine. The yield on the WWW suspends it
    /// until the HTTP reply or an error arrives, and only then does ResultHandler see the result.
    /// </summary>
    public static IEnumerator checkGooglePlayToken()
    {
        JSONObject j = new JSONObject(JSONObject.Type.OBJECT);
        j.AddField("gpUserId", GameManager.Instance.gpidToken);
        Debug.Log(j.ToString());
        // Encoding.ASCII turns any non-ASCII character into '?', so only the ASCII content of the
        // JSON reaches the server intact.
        byte[] pData = Encoding.ASCII.GetBytes(j.ToString().ToCharArray());
        // Because post data is supplied, WWW sends this as a POST with the given headers.
        WWW www = new WWW(baseUrl + gpTokenCheckUrl, pData, getHeaders());
        yield return www;
        ResultHandler.handleGoogleTokenCheckResult(www, GameManager.Instance);

    }
    /// <summary>
    /// Coroutine that registers this device. It posts device id, app version, device name and
    /// model, locale and Android API level to the register endpoint, then passes the reply to
    /// ResultHandler.handleRegisterResult.
    /// </summary>
    public static IEnumerator sendRegisterRequest(GameManager gameManager)
    {
        // DeleteAll erases every PlayerPrefs key before the body is built: the saved token, the
        // URL_MASTER override, the saved language and any other stored state. getHeaders below
        // therefore finds no token and leaves out Authorization.
        PlayerPrefs.DeleteAll();
        JSONObject j = new JSONObject(JSONObject.Type.OBJECT);
        j.AddField("deviceId", getAndroidDeviceId());
        j.AddField("appVersion", getAppversion());
        j.AddField("deviceName", getDeviceName());
        j.AddField("deviceModel", getDeviceModel());
        // The locale follows the store flavour, not the saved language: "EN" when isGooglePlay()
        // is true and "FA" otherwise.
        j.AddField("locale", LanguageManager.Instance.isGooglePlay() ? "EN" : "FA");
        j.AddField("androidApiVersion", getApiVersion());
        // gpLoginToken is always sent empty from this path.
        j.AddField("gpLoginToken", string.Empty);
        Debug.Log(j.ToString());
        byte[] pData = Encoding.ASCII.GetBytes(j.ToString().ToCharArray());
        WWW www = new WWW(baseUrl + registerUrl, pData, getHeaders());
        yield return www;
        ResultHandler.handleRegisterResult(www, gameManager);
    }
    
    /// <summary>
    /// Turns (weapon type, count) pairs into WeaponBuildItems carrying server-side type codes, then
    /// queues all of them on one barrack in a single PROCESS_WEAPON_QUEUE message.
    /// </summary>
    public static void sendMakeWeaponsRequest(List<Tuple<WeaponManager.WeaponType, int>> wepList,bool gem, int barracksIndex)
    {
        WeaponBuildRequest request = new WeaponBuildRequest();
        request.command = (byte)WebSocketCommand.Command.PROCESS_WEAPON_QUEUE;
        // barracksIndex picks the target barrack. 0 or 1 index barracksId directly, and any value
        // above 1 selects the first oil barrack. Example: 2 gives oilBarracksId[0], and 1 gives
        // barracksId[1]. A negative value throws on the array before anything is sent.
        request.barrackId = barracksIndex > 1 ? GameManager.Instance.oilBarracksId[0] : GameManager.Instance.barracksId[barracksIndex];
        request.townId = GameManager.Instance.townId;
        request.weaponBuildItems = new List<WeaponBuildItem>();
        request.payWithGem = gem;
        // An empty wepList still sends a request, with an empty item list.
        for (int i = 0; i < wepList.Count; i++)
        {
            WeaponBuildItem item = new WeaponBuildItem();
            item.type = WeaponManager.getWeaponTypeForServer(wepList[i].Item1);
            item.count = wepList[i].Item2;
			request.weaponBuildItems.Add(item);
        }
        // The caller's barracksIndex is the only args entry and travels with the request.
        object[] f = new object[] {barracksIndex};
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
    }
    
    /// <summary>
    /// Creation requests carry only the slot location and the gem flag. They send no town id, no
    /// args and no callbacks.
    /// </summary>
    public static void sendMakeGoldMineRequest(GameManager gameManager,int location,bool gem)
    {
        CreateBuildingWithLocationRequest request = new CreateBuildingWithLocationRequest();
        request.command = (byte)WebSocketCommand.Command.CREATE_GOLD_MINE;
        request.location = location;
        request.payWithGem = gem;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    public static void sendMakeOilDrillRequest(GameManager gameManager,int location,bool gem) {
        CreateBuildingWithLocationRequest request = new CreateBuildingWithLocationRequest();
        request.command = (byte)WebSocketCommand.Command.CREATE_OIL_DRILL;
        request.location = location;
        request.payWithGem = gem;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    /// <summary>
    /// gip is sent as gemForVIP. success goes in the first callback slot and no args are passed.
    /// </summary>
    public static void sendPayForVIPRequest(int gip,Action success)
    {
        UseGemForVIPRequest request = new UseGemForVIPRequest();
        request.command = (byte)WebSocketCommand.Command.USE_GEM_FOR_VIP;
        request.gemForVIP = gip;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, success, null);
    }

    public static void sendGetShardsRequest() {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        request.command = (byte)WebSocketCommand.Command.GET_SHARDS;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    public static void sendGetQuestsRequest() {
        GeneralWebSocketMessage request=new GeneralWebSocketMessage ();
		request.command=(byte)WebSocketCommand.Command.GET_QUESETS;
     WebSocketManager.Instance.ConvertToMsgPckAndSend(request,null,null,null);   
	}

    /// <summary>
    /// Compares type against four exact, case-sensitive strings, and each one maps to a single
    /// leaderboard command. Any other string sends nothing. A string can match at most one branch,
    /// so the mix of else-if and separate if never sends twice.
    /// </summary>
    public static void sendGetTopsRequest(GameManager gameManager,string type)
    {
        if (type == "attack")
        {
            GeneralWebSocketMessage request = new GeneralWebSocketMessage();
            request.command = (byte)WebSocketCommand.Command.TOP_ATTACKERS;
            WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
        }
        else if (type == "defence") {
            GeneralWebSocketMessage request = new GeneralWebSocketMessage();
            request.command = (byte)WebSocketCommand.Command.TOP_DEFENDERS;
            WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);

        }
        if (type == "rob")
        {
            GeneralWebSocketMessage request = new GeneralWebSocketMessage();
            request.command = (byte)WebSocketCommand.Command.TOP_ROBBERS;
            WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
        }
        if (type=="rank")
        {
            GeneralWebSocketMessage request = new GeneralWebSocketMessage();
            request.command = (byte)WebSocketCommand.Command.TOP_RATING_PLAYERS;
            WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
        }
    }

    /// <summary>
    /// The server id comes straight from the caller, while index is only passed along as the single
    /// args entry.
    /// </summary>
    public static void sendUpdateGoldMineRequest(GameManager gameManager,int id, int index,bool gem){
        UpgradeGoldMineRequest request = new UpgradeGoldMineRequest();
        request.command = (byte)WebSocketCommand.Command.UPGRADE_GOLD_MINE;
        request.payWithGem = gem;
        request.goldMineId = id;
        request.townId = gameManager.townId;
        object[] f  = new object[]{index};
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
    }

    /// <summary>
    /// Sends the same FINISH_BARRACK_UPGRADE message as the barracks case of
    /// sendGemToFinishUpdateBuildingRequest, but with no args array.
    /// </summary>
    public static void sendFinishUpdateBarracksRequest(GameManager gameManager, int id, int index) {
        FinishBarrackUpgradeRequest request = new FinishBarrackUpgradeRequest();
        request.command = (byte)WebSocketCommand.Command.FINISH_BARRACK_UPGRADE;
        request.barrackId = id;
        request.townId = gameManager.townId;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null); 
    }

    /// <summary>
    /// Chooses the finish-upgrade message class, command and id field by building type, and always
    /// fills townId from GameManager.Instance. Each case passes args as {index, type}. A type with
    /// no case here, such as none or tower types, sends nothing at all.
    /// </summary>
    public static void sendGemToFinishUpdateBuildingRequest(BuildingHandler.BuildingTypes type,int id,int index){
        switch (type)
        {
            case BuildingHandler.BuildingTypes.goldStorage:
                FinishGoldStorageUpgradeRequest request_1 = new FinishGoldStorageUpgradeRequest();
                request_1.command = (byte)WebSocketCommand.Command.FINISH_GOLD_STORAGE_UPGRADE;
                request_1.goldStorageId = id;
                request_1.townId = GameManager.Instance.townId;
				object[] f = new object[]{index ,type};
				WebSocketManager.Instance.ConvertToMsgPckAndSend( request_1,f, null, null);  
                break;
            case BuildingHandler.BuildingTypes.oilStorage:
                FinishOilStorageUpgradeRequest request_7 = new FinishOilStorageUpgradeRequest();
                request_7.command = (byte)WebSocketCommand.Command.FINISH_OIL_STORAGE_UPGRADE;
                request_7.oilStorageId = id;
                request_7.townId = GameManager.Instance.townId;
                object[] z = new object[]{index ,type};
                WebSocketManager.Instance.ConvertToMsgPckAndSend( request_7,z, null, null);  
                break;
            case BuildingHandler.BuildingTypes.inventory:
                FinishInventoryUpgradeRequest request_2 = new FinishInventoryUpgradeRequest();
                request_2.command = (byte)WebSocketCommand.Command.FINISH_INVENTORY_UPGRADE;
                request_2.inventoryId = id;
                request_2.townId = GameManager.Instance.townId;
				object[] f2 = new object[]{index ,type};
				WebSocketManager.Instance.ConvertToMsgPckAndSend( request_2,f2, null, null);   
                break;
            case BuildingHandler.BuildingTypes.townHall:
                FinishTownHallUpgradeRequest request_3 = new FinishTownHallUpgradeRequest();
                request_3.command = (byte)WebSocketCommand.Command.FINISH_TOWN_HALL_UPGRADE;
                request_3.townHallId = id;
                request_3.townId = GameManager.Instance.townId;
				object[] f3 = new object[]{index ,type};
				WebSocketManager.Instance.ConvertToMsgPckAndSend( request_3,f3, null, null);   
                break;
            case BuildingHandler.BuildingTypes.barracks:
                FinishBarrackUpgradeRequest request_4 = new FinishBarrackUpgradeRequest();
                request_4.command = (byte)WebSocketCommand.Command.FINISH_BARRACK_UPGRADE;
                request_4.barrackId = id;
                request_4.townId = GameManager.Instance.townId;
				object[] f4 = new object[]{index ,type};
				WebSocketManager.Instance.ConvertToMsgPckAndSend( request_4,f4, null, null);   
                break;
            case BuildingHandler.BuildingTypes.oilBarracks:
                FinishOilBarrackUpgradeRequest request_17 = new FinishOilBarrackUpgradeRequest();
                request_17.command = (byte)WebSocketCommand.Command.FINISH_OIL_BARRACK_UPGRADE;
                request_17.oilBarrackId = id;
                request_17.townId = GameManager.Instance.townId;
                object[] f14 = new object[]{index ,type};
                WebSocketManager.Instance.ConvertToMsgPckAndSend( request_17,f14, null, null);   
                break;
            case BuildingHandler.BuildingTypes.lab:
                FinishLabUpgradeRequest request_5 = new FinishLabUpgradeRequest();
                request_5.command = (byte)WebSocketCommand.Command.FINISH_LAB_UPGRADE;
                request_5.labId = id;
                request_5.townId = GameManager.Instance.townId;
                object[] f5 = new object[]{index ,type};
                WebSocketManager.Instance.ConvertToMsgPckAndSend( request_5,f5, null, null);   
                break;
            case BuildingHandler.BuildingTypes.goldMine:
                FinishGoldMineUpgradeRequest request_6 = new FinishGoldMineUpgradeRequest();
                request_6.command = (byte)WebSocketCommand.Command.FINISH_GOLD_MINE_UPGRADE;
                request_6.goldMineId = id;
                request_6.townId = GameManager.Instance.townId;
                object[] f6 = new object[]{index ,type};
                WebSocketManager.Instance.ConvertToMsgPckAndSend( request_6,f6, null, null);   
                break;
            case BuildingHandler.BuildingTypes.oilDrill:
                FinishOilDrillUpgradeRequest request_15 = new FinishOilDrillUpgradeRequest();
                request_15.command = (byte)WebSocketCommand.Command.FINISH_OIL_DRILL_UPGRADE;
                request_15.oilDrillId = id;
                request_15.townId = GameManager.Instance.townId;
                object[] f12 = new object[]{index ,type};
                WebSocketManager.Instance.ConvertToMsgPckAndSend( request_15,f12, null, null);   
                break;
            // Armory ids go out under this command. sendUseTicketRequest, by contrast, gives
            // armory its own targetType number.
            case BuildingHandler.BuildingTypes.armory:
                FinishArmoryUpgradeRequest request_16 = new FinishArmoryUpgradeRequest();
                request_16.command = (byte)WebSocketCommand.Command.FINISH_ARMORY_UPGRADE;
                request_16.armoryId = id;
                request_16.townId = GameManager.Instance.townId;
                object[] f13 = new object[]{index ,type};
                WebSocketManager.Instance.ConvertToMsgPckAndSend( request_16,f13, null, null);   
                break;
        }
    }
    
    /// <summary>
    /// Captures where each placed building and tower in the town currently stands and sends it all
    /// in one UPDATE_CASTLE_INFORMATION message. Single-instance buildings (town hall, lab, armory,
    /// inventory) use one-pass loops. Multi-slot kinds walk their id array and read the object
    /// array at the same index, so each object array must be at least as long as its id array.
    /// </summary>
    public static void sendSaveCastleRequest(GameManager gameManager)
    {
        UpdateCastleInfoRequest request = new UpdateCastleInfoRequest();
        request.command = (byte)WebSocketCommand.Command.UPDATE_CASTLE_INFORMATION;
        request.townId = gameManager.townId;
        request.townHalls = new List<TownHallUpdateInfo>();
        request.barracks = new List<BarrackUpdateInfo>();
        request.labs = new List<LabUpdateInfo>();
        request.oilBarracks = new List<OilBarrackUpdateInfo>();
        request.oilDrills = new List<OilDrillUpdateInfo>();
        request.goldStorages = new List<GoldStorageUpdateInfo>();
        request.oilStorages = new List<OilStorageUpdateInfo>();
        request.goldMines = new List<GoldMineUpdateInfo>();
        request.armories = new List<ArmoryUpdateInfo>();
        request.inventories = new List<InventoryUpdateInfo>();
        request.towers = new List<TowerUpdateInfo>();
        // The town hall has no null check, unlike the other kinds, so townHallObj must exist or
        // this call throws.
        for (int i1 = 0; i1 < 1; i1++)
        {
            TownHallUpdateInfo info = new TownHallUpdateInfo();
            info.id = gameManager.townHallId;
            // The town hall and barracks report transform.localPosition. The lab, oil barracks,
            // drills, storages, mines, armory and inventory report transform.position. The two
            // agree only while the parent transform sits at the origin with no rotation or scale.
            info.location = gameManager.townHallObj.transform.localPosition;
            request.townHalls.Add(info);
        }
        // Slots with no building hold no object and are left out.
        for (int i2 = 0; i2 < gameManager.barracksId.Length; i2++)
        {
            if (gameManager.barracksObj[i2] == null) continue;
            BarrackUpdateInfo info = new BarrackUpdateInfo();
            info.id = gameManager.barracksId[i2];
            info.location = gameManager.barracksObj[i2].transform.localPosition;
            request.barracks.Add(info);
        }
        for (int i3 = 0; i3 < 1; i3++)
        {
            if (gameManager.labObj == null) continue;
            LabUpdateInfo info = new LabUpdateInfo();
            info.id = gameManager.labId;
            info.location = gameManager.labObj.transform.position;
            request.labs.Add(info);
            
        }
        for (int i9 = 0; i9 < gameManager.oilBarracksId.Length; i9++)
        {
            if (gameManager.oilBarracksObj[i9] == null) continue;
            OilBarrackUpdateInfo info = new OilBarrackUpdateInfo();
            info.id = gameManager.oilBarracksId[i9];
            info.location = gameManager.oilBarracksObj[i9].transform.position;
            request.oilBarracks.Add(info);
            
        }
        for (int i10 = 0; i10 < gameManager.OilDrillId.Length; i10++)
        {
            if (gameManager.drillObj[i10] == null) continue;
            OilDrillUpdateInfo info = new OilDrillUpdateInfo();
            info.id = gameManager.OilDrillId[i10];
            info.location = gameManager.drillObj[i10].transform.position;
            request.oilDrills.Add(info);
        }
        for (int i5 = 0; i5 < gameManager.GoldStorageId.Length; i5++)
        {
            if (gameManager.storageObj[i5] == null) continue;
            GoldStorageUpdateInfo info = new GoldStorageUpdateInfo();
            info.id = gameManager.GoldStorageId[i5];
            info.location = gameManager.storageObj[i5].transform.position;
            Debug.Log("GS_SAVE>> "+info.id + info.location.ToString());
            request.goldStorages.Add(info);
        }
        for (int i15 = 0; i15 < gameManager.OilStorageId.Length; i15++)
        {
            if (gameManager.oilStorageObj[i15] == null) continue;
            OilStorageUpdateInfo info = new OilStorageUpdateInfo();
            info.id = gameManager.OilStorageId[i15];
            info.location = gameManager.oilStorageObj[i15].transform.position;
            request.oilStorages.Add(info);
        }
        for (int i6 = 0; i6 < gameManager.GoldMineId.Length; i6++)
        {
            if (gameManager.mineObj[i6] == null) continue;
            GoldMineUpdateInfo info = new GoldMineUpdateInfo();
            info.id = gameManager.GoldMineId[i6];
            info.location = gameManager.mineObj[i6].transform.position;
            request.goldMines.Add(info);
        }
        for (int i7 = 0; i7 < 1; i7++)
        {
            if (gameManager.armoryObj == null) continue;
            ArmoryUpdateInfo info = new ArmoryUpdateInfo();
            info.id = gameManager.ArmoryId;
            info.location = gameManager.armoryObj.transform.position;
            request.armories.Add(info);
        }
        for (int i8 = 0; i8 < 1; i8++)
        {
            if (gameManager.inventoryObj == null) continue;
            InventoryUpdateInfo info = new InventoryUpdateInfo();
            info.id = gameManager.inventoryId;
            info.location = gameManager.inventoryObj.transform.position;
            request.inventories.Add(info);
        }
        // Each tower goes out with id -1 and a ground-plane position: x from world x and y from
        // world z, with the height dropped. The tower type is the integer cast of the tuple's
        // first item.
        for (int i4 = 0; i4 < TowerManagement.Instance.alireadyPutDefensiveTowers.Count; i4++)
        {
            TowerUpdateInfo info = new TowerUpdateInfo();
            info.id =-1;
            info.x = TowerManagement.Instance.alireadyPutDefensiveTowers[i4].Item2.transform.position.x;
            info.y = TowerManagement.Instance.alireadyPutDefensiveTowers[i4].Item2.transform.position.z;
            info.type = (int)TowerManagement.Instance.alireadyPutDefensiveTowers[i4].Item1;
            request.towers.Add(info);
        }
        MemoryStream stream = new MemoryStream();
        GameDevWare.Serialization.MsgPack.Serialize(request, stream);
        stream.Position = 0;
        Debug.Log("Town Halls in request>>>" + request.townHalls.ToString());
        // The first callback is an empty lambda and no args are passed.
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, () => { }, null);
    }
    
    /// <summary>
    /// The town hall id and town id come from gameManager, so only the gem choice is up to the
    /// caller.
    /// </summary>
    public static void sendUpdateTownHallRequest(GameManager gameManager,bool gem)
    {
        UpgradeTownHallRequest request = new UpgradeTownHallRequest();
        request.command = (byte)WebSocketCommand.Command.UPGRADE_TOWN_HALL;
        request.townId = gameManager.townId;
        request.townHallId = gameManager.townHallId;
        request.payWithGem = gem;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }
    public static void sendGetCastleRequest(GameManager gameManager)
    {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        request.command = (byte)WebSocketCommand.Command.GET_CASTLE_DATA;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }
    
    public static void sendUpdateLabRequest(GameManager gameManager,bool gem)
    {
        UpgradeLabRequest request = new UpgradeLabRequest();
        request.command = (byte)WebSocketCommand.Command.UPGRADE_LAB;
        request.labId = gameManager.labId;
        request.townId = gameManager.townId;
        request.payWithGem = gem;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    public static void sendUpdateInventoryRequest(GameManager gameManager, bool gem) {
        UpgradeInventoryRequest request = new UpgradeInventoryRequest();
        request.command = (byte)WebSocketCommand.Command.UPGRADE_INVENTORY;
        request.payWithGem = gem;
        request.inventoryId = gameManager.inventoryId;
        request.townId = gameManager.townId;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    /// <summary>
    /// index selects both the server id from OilStorageId and the single args entry. An
    /// out-of-range index throws before anything is sent.
    /// </summary>
    public static void sendUpdateOilStorageRequest(GameManager gameManager,bool gem,int index) {
        UpgradeOilStorageRequest request = new UpgradeOilStorageRequest();
        request.command = (byte)WebSocketCommand.Command.UPGRADE_OIL_STORAGE;
        request.payWithGem = gem;
        request.townId = gameManager.townId;
        request.oilStorageId = gameManager.OilStorageId[index];
		object[] f = new object[]{index};
		WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
    }

    /// <summary>
    /// The block type is sent as its enum's integer value, and success is the only callback.
    /// </summary>
    public static void SendForgeBlockRequest(bool gem, BlockHandler.BlockType type, Action success)
    {
        CreateBlockRequest request=new CreateBlockRequest();
        request.command = (byte)WebSocketCommand.Command.CREATE_NEW_BLOCK;
        request.payWithGem = gem;
        request.type = (int)type;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request,null, success, null);
    }

    /// <summary>
    /// Only the block id goes into the request, while the whole BlockStaticData object travels in
    /// args.
    /// </summary>
    public static void SendUpdateBlockRequest(bool gem, BlockStaticData thisBlock, Action success)
    {
        UpgradeBlockRequest request = new UpgradeBlockRequest();
        request.command = (byte)WebSocketCommand.Command.UPGRADE_BLOCK;
        request.payWithGem = gem;
        request.id = thisBlock.id;
        object[] f = new object[] { thisBlock };
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, success, null);
    }

    /// <summary>
    /// Same pattern as the oil storage upgrade: index picks GoldStorageId[index] and is also the
    /// single args entry.
    /// </summary>
    public static void sendUpdateGoldStorageRequest(GameManager gameManager,bool gem,int index) {
        UpgradeGoldStorageRequest request = new UpgradeGoldStorageRequest();
        request.command = (byte)WebSocketCommand.Command.UPGRADE_GOLD_STORAGE;
        request.payWithGem = gem;
        request.townId = gameManager.townId;
		request.goldStorageId = gameManager.GoldStorageId [index];
		object[] f = new object[]{index};
		WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
    }

    public static void sendUpdateArmoryRequest(GameManager gameManager, bool gem) {
        UpgradeArmoryRequest request = new UpgradeArmoryRequest();
        request.command = (byte)WebSocketCommand.Command.UPGRADE_ARMORY;
        request.townId = gameManager.townId;
        request.armoryId = gameManager.ArmoryId;
        request.payWithGem = gem;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    public static void sendGetBlocksRequest() {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        request.command = (byte)WebSocketCommand.Command.GET_BLOCKS;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    /// <summary>
    /// index picks OilDrillId[index] and is also the only args entry.
    /// </summary>
    public static void sendUpdateOilDrillRequest(GameManager gameManager,bool gem,int index) {
        UpgradeOilDrillRequest request = new UpgradeOilDrillRequest();
        request.command = (byte)WebSocketCommand.Command.UPGRADE_OIL_DRILL;
        request.townId = gameManager.townId;
        request.oilDrillId = gameManager.OilDrillId[index];
        request.payWithGem = gem;
		object[] f = new object[]{index};
		WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
    }

    /// <summary>
    /// The oil flag picks the barrack kind. false sends UPGRADE_BARRACK with barracksId[index], and
    /// true sends UPGRADE_OIL_BARRACK with oilBarracksId[index]. Both branches pass {index, oil} as
    /// args.
    /// </summary>
    public static void sendUpdateBarracksRequest(GameManager gameManager,bool gem,int index,bool oil){
        JSONObject j = new JSONObject (JSONObject.Type.OBJECT);
        if (!oil)
        {
            UpgradeBarrackRequest request = new UpgradeBarrackRequest();
            request.command = (byte)WebSocketCommand.Command.UPGRADE_BARRACK;
            request.barrackId = gameManager.barracksId[index];
            request.payWithGem = gem;
            request.townId = gameManager.townId;
			object[] f = new object[]{index,oil};
			WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
        }else
        {
            UpgradeOilBarrackRequest request = new UpgradeOilBarrackRequest();
            request.command = (byte)WebSocketCommand.Command.UPGRADE_OIL_BARRACK;
            request.oilBarrackId = gameManager.oilBarracksId[index];
            request.payWithGem = gem;
            request.townId = gameManager.townId;
			object[] f = new object[]{index,oil};
			WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
        }
    }

    public static void sendMakeBarracksRequest(GameManager gameManager,int location,bool gem){
        CreateBuildingWithLocationRequest request = new CreateBuildingWithLocationRequest();
        request.location = location;
        request.payWithGem = gem;
        request.command = (byte)WebSocketCommand.Command.CREATE_BARRACK;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    public static void sendMakeOilBarracksRequest(GameManager gameManager,int location,bool gem){
        CreateBuildingWithLocationRequest request = new CreateBuildingWithLocationRequest();
        request.command = (byte)WebSocketCommand.Command.CREATE_OIL_BARRACK;
        request.location = location;
        request.payWithGem = gem;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    /// <summary>
    /// The oil flag picks the storage kind: true sends CREATE_OIL_STORAGE and false sends
    /// CREATE_GOLD_STORAGE. The flag itself is the single args entry.
    /// </summary>
    public static void sendMakeOilStorageRequest(GameManager gameManager,int location,bool gem,bool oil){
        JSONObject j = new JSONObject (JSONObject.Type.OBJECT);
        j.AddField ("location",location);
        Debug.Log(j.ToString());
        byte[] pData = Encoding.ASCII.GetBytes(j.ToString().ToCharArray());
        if (oil)
        {
            CreateBuildingWithLocationRequest request = new CreateBuildingWithLocationRequest();
            request.command = (byte)WebSocketCommand.Command.CREATE_OIL_STORAGE;
            request.location = location;
            request.payWithGem = gem;
			object[] f = new object[]{true};
			WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
        }else
        {
            CreateBuildingWithLocationRequest request = new CreateBuildingWithLocationRequest();
            request.command = (byte)WebSocketCommand.Command.CREATE_GOLD_STORAGE;
            request.location = location;
            request.payWithGem = gem;
			object[] f = new object[]{false};
			WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
        }        
    }

    public static void sendMakeLabRequest(GameManager gameManager,int location,bool gem){
        CreateBuildingWithLocationRequest request = new CreateBuildingWithLocationRequest();
        request.command = (byte)WebSocketCommand.Command.CREATE_LAB;
        request.location = location;
        request.payWithGem = gem;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    public static void sendMakeArmoryRequest(GameManager gameManager,int location,bool gem){
        CreateBuildingWithLocationRequest request = new CreateBuildingWithLocationRequest();
        request.command = (byte)WebSocketCommand.Command.CREATE_ARMORY;
        request.location = location;
        request.payWithGem = gem;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }
    
    
    /// <summary>
    /// missionId is the only field, and successAction goes in the first callback slot.
    /// </summary>
    public static void sendRenewMissionRequest(int missionId, Action successAction) {
        RenewMissionRequest request = new RenewMissionRequest();
        request.command = (byte)WebSocketCommand.Command.RENEW_MISSION;
        request.missionId = missionId;
		WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, successAction, null);
    }

    /// <summary>
    /// Coroutine that posts device id, app version, a Google Play user id and a new-account
    /// preference to the login endpoint. Unless forTokenSet is true, it then hands the reply to
    /// ResultHandler.handleLoginResult.
    /// </summary>
    public static IEnumerator sendLoginRequest(GameManager gameManager, bool preferNew,bool forTokenSet){
        // The address a player typed into urlSetter, when there is one.
        baseUrl = PlayerPrefs.GetString("URL_MASTER", baseUrl);
        // A one-shot id stored under gpTokenScenario is read and emptied at once, so it affects
        // only this login and none after it.
        string gptok = PlayerPrefs.GetString("gpTokenScenario", string.Empty);
        PlayerPrefs.SetString("gpTokenScenario", string.Empty);
        JSONObject j = new JSONObject(JSONObject.Type.OBJECT);
        j.AddField("deviceId", getAndroidDeviceId());
        j.AddField("appVersion", getAppversion());
        // A non-empty stored id replaces gpidToken and forces newAccountPreferred to false.
        // Otherwise preferNew is sent unchanged. Example: with an empty stored id and preferNew
        // true, gpidToken is sent with newAccountPreferred true.
        j.AddField("gpUserId", gptok.Length > 0 ? gptok : GameManager.Instance.gpidToken);
        j.AddField("newAccountPreferred", gptok.Length > 0 ? false : preferNew);
        byte[] pData = Encoding.ASCII.GetBytes(j.ToString().ToCharArray());
        
        WWW www = new WWW(baseUrl + loginUrl, pData, getHeaders());
        
        // This is logged before the yield, so it marks that the request has started, not that a
        // reply has arrived.
        Debug.Log("login response recived1");
        yield return www;
        Debug.Log("login response recived");

        try
        {
            Debug.Log(www.text);
            

        }catch(Exception)
        {
            Debug.Log("Exception in login response");
        }
        // With forTokenSet true, the reply is only logged. baseUrl and the emptied gpTokenScenario
        // key have still changed.
        if (!forTokenSet)
        {
            
            ResultHandler.handleLoginResult(www, gameManager);
        }        
    }
    /// <summary>
    /// index 2 selects the first oil barrack with barrackType 2. Any other index reads
    /// barracksId[index] with barrackType 1. Example: index 0 gives barracksId[0] and type 1. index
    /// is also the single args entry.
    /// </summary>
    public static void sendFinishWeaponsRequest(GameManager gameManager,bool tapsell,string purchaseId,int index) {
        FinishWeaponBuildRequest request = new FinishWeaponBuildRequest();
        request.command = (byte)WebSocketCommand.Command.FINISH_ALL_WEAPON_BUILD;
        request.barrackId = index==2 ? gameManager.oilBarracksId[0] : gameManager.barracksId[index];
        request.barrackType = index == 2 ? 2 : 1;
		object[] f = new object[]{index};
		WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
    }

    /// <summary>
    /// Exactly "material" switches the command to FINISH_MATERIAL_UPGRADE. Any other string keeps
    /// FINISH_WEAPON_IMPROVE. The message carries no other fields.
    /// </summary>
    public static void sendFinishInLabRequest(GameManager gameManager, string type, bool tapsell, string purchaseId)
    {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        request.command = (byte)WebSocketCommand.Command.FINISH_WEAPON_IMPROVE;
        if (type.Equals("material"))
        {
            request.command = (byte)WebSocketCommand.Command.FINISH_MATERIAL_UPGRADE;
        }
		WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }
    /// <summary>
    /// Sends whatever battleToken gameManager holds at this moment. That is the empty string after
    /// the reset callback in sendMatchMakingRequest has run.
    /// </summary>
    public static void sendAttackRequest(GameManager gameManager)
    {
        StartBattleRequest wsm = new StartBattleRequest();
        wsm.command = (byte)WebSocketCommand.Command.START_BATTLE;
        wsm.battleToken = gameManager.battleToken;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(wsm, null, null, null);
    }

    /// <summary>
    /// Turns shootingData into a JSON array with one object per shot, in list order. The short keys
    /// are i (weaponIndex), x, y, l (level) and t (time). Example: a single shot with weaponIndex 2
    /// at (1.5, 3) gives an array holding one object whose i is 2, x is 1.5 and y is 3.
    /// </summary>
    static string makeBattleData(GameManager gm)
    {
        JSONObject j2 = new JSONObject(JSONObject.Type.ARRAY);
        for (int i = 0; i < gm.shootingData.Count; i++)
        {
            JSONObject jj = new JSONObject(JSONObject.Type.OBJECT);
            j2.Add(jj);
            ShootinDataObject sho = gm.shootingData[i];
            jj.AddField("i",sho.weaponIndex);
            jj.AddField("x",sho.xShoot);
            jj.AddField("y", sho.yShoot);
            jj.AddField("l", sho.level);
            jj.AddField("t", sho.time);
        }
        return j2.ToString();
    }

    /// <summary>
    /// shieldIndex is sent unchanged as shieldType.
    /// </summary>
    public static void sendBuyShieldRequest(GameManager gameManager,int shieldIndex){
        PurchaseShieldRequest request = new PurchaseShieldRequest();
        request.command = (byte)WebSocketCommand.Command.PURCHASE_SHIELD;
        request.shieldType = shieldIndex;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    public static void sendGetChestsRequest() {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        request.command = (byte)WebSocketCommand.Command.GET_CHESTS;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }


    /// <summary>
    /// Builds the battle result from BattleManager and WeaponManager state. With inbattle true, the
    /// same payload goes out under IN_BATTLE_REQUEST instead of END_BATTLE.
    /// </summary>
    public static void sendEndBattleRequest(GameManager gameManager,bool inbattle=false)
    {
        FinishBattleRequest wsm = new FinishBattleRequest();
        wsm.command = (byte)WebSocketCommand.Command.END_BATTLE;
        if (inbattle)
        {
            wsm.command = (byte)WebSocketCommand.Command.IN_BATTLE_REQUEST;
        }
        wsm.battleToken = GameManager.Instance.battleToken;
        // destructionPercent is a string, not a number: "t" if the town hall is destroyed and "n"
        // if not, followed by getTotalDamage(true). Example: town hall down and total damage 73
        // gives "t73".
        wsm.destructionPercent = (BattleManager.Instance.isTownHallDestroyed() ? "t" : "n") + BattleManager.Instance.getTotalDamage(true);

        wsm.townId = GameManager.Instance.townId;
        // The refresh runs before the per-building damage lists are read, so the ids and percents
        // below reflect the latest state.
        BattleManager.Instance.refreshBuildingsDamage();
        List<FinishBattleDestructionItem> oilStorageDestruction=new List<FinishBattleDestructionItem>();
        List<FinishBattleDestructionItem> oilDrillDestruction=new List<FinishBattleDestructionItem>();
        // Oil drills and gold mines each report their own id and damagePercent. Gold and oil
        // storages are reported below as one total each.
        for (int i6 = 0; i6 < BattleManager.Instance.oilDrillsDamages.Count; i6++)
        {
            BattleManager.BuildingHealthManager bhm = BattleManager.Instance.oilDrillsDamages[i6];
            FinishBattleDestructionItem fbdi = new FinishBattleDestructionItem();
            fbdi.id = bhm.buildingId;
            fbdi.percent = bhm.damagePercent();
            oilDrillDestruction.Add(fbdi);
        }
        List<FinishBattleDestructionItem> goldMineDestruction=new List<FinishBattleDestructionItem>();
        for (int i5 = 0; i5 < BattleManager.Instance.goldMineDamages.Count; i5++)
        {
            BattleManager.BuildingHealthManager bhm = BattleManager.Instance.goldMineDamages[i5];
            FinishBattleDestructionItem fbdi = new FinishBattleDestructionItem();
            fbdi.id = bhm.buildingId;
            fbdi.percent = bhm.damagePercent();
            goldMineDestruction.Add(fbdi);
        }
        wsm.goldStoragePercent = BattleManager.Instance.getTotalGoldStorageDamage(false);
        wsm.oilStoragePercent = BattleManager.Instance.getTotalOilStorageDamage(false);
        wsm.goldMinesPercent = goldMineDestruction;
        wsm.oilDrillsPercent = oilDrillDestruction;
        wsm.usedWeapons =new List<WeaponBuildItem>();
        // Each used weapon sends its server type code, the count used and its current level from
        // getWeaponLevel.
        for (int i = 0; i < WeaponManager.Instance.getUsedWeaponsInBattle().Count; i++)
        {
            WeaponBuildItem jj = new WeaponBuildItem();
            jj.type = WeaponManager.getWeaponTypeForServer(WeaponManager.Instance.getUsedWeaponsInBattle()[i].Item1);
            jj.count = WeaponManager.Instance.getUsedWeaponsInBattle()[i].Item2;
            jj.level = WeaponManager.Instance.getWeaponLevel(WeaponManager.Instance.getUsedWeaponsInBattle()[i].Item1);
            wsm.usedWeapons.Add(jj);
        }
        MemoryStream stream2 = new MemoryStream();
        // The used-weapon list is also serialized to MsgPack bytes and attached as battleData. The
        // message therefore carries this list twice, once as a list field and once as bytes.
        // ToArray copies the whole buffer whatever Position is set to.
        GameDevWare.Serialization.MsgPack.Serialize(wsm.usedWeapons, stream2);
        stream2.Position = 0;
        wsm.battleData = stream2.ToArray();
        WebSocketManager.Instance.ConvertToMsgPckAndSend(wsm, null, null, null);
    }
    /// <summary>
    /// lite chooses LITE_PLAYER_PROFILE over PLAYER_PROFILE. No other fields are set.
    /// </summary>
    public static void sendGetProfileRequest(GameManager gameManager,bool lite)
    {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        if (lite)
        {
            request.command = (byte)WebSocketCommand.Command.LITE_PLAYER_PROFILE;
        }else
        {
            request.command = (byte)WebSocketCommand.Command.PLAYER_PROFILE;
        }
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }
    public static void sendGetWeaponsRequest(GameManager gameManager)
    {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        request.command = (byte)WebSocketCommand.Command.GET_WEAPON_LIST;
        
		WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    /// <summary>
    /// Coroutine that sends the new locale, then waits a fixed 3 seconds whether or not the server
    /// has answered. It then saves the language locally and resets the game, so the saved choice
    /// does not depend on the server reply. args holds the string "locale".
    /// </summary>
    public static IEnumerator sendChangeLocaleRequest(string locale) {
        PlayerPatchRequest gwsm=new PlayerPatchRequest();
		gwsm.command=(byte)WebSocketCommand.Command.UPDATE_PROFILE_INFORMATION;
		gwsm.locale=locale;
        object[] args = new object[] { "locale" };
        WebSocketManager.Instance.ConvertToMsgPckAndSend(gwsm, args,null, null);
        yield return new WaitForSeconds (3f);
        PlayerPrefs.SetString ("language", locale);
        GameManager.Instance.ResetGame();
    }

    /// <summary>
    /// type selects which single profile field is filled. An unrecognised type still sends
    /// UPDATE_PROFILE_INFORMATION with no field set. The type string is the only args entry.
    /// </summary>
    public static void sendNickNameRequest(GameManager gameManager,string type)
    {
        PlayerPatchRequest request = new PlayerPatchRequest();
        request.command = (byte)WebSocketCommand.Command.UPDATE_PROFILE_INFORMATION;
        if (type.Equals("notif"))
        {
            request.notificationToken = gameManager.notificationToken;
        }else if (type.Equals("email"))
        {
            request.email = gameManager.email;
        }
        else if (type.Equals("phoneNumber"))
        {
            request.mobileNumber = "989000000000";
        }
        else if (type.Equals("name"))
        {
            request.nickName=gameManager.nickName;
            request.mobileNumber="989000000000";
        }else if(type.Equals("adv"))
        {
            request.referrerAdvisingCode = gameManager.adviserCode;
        }else if (type.Equals("tutorial")) {
            // Every '#' is stripped and exactly one is put back at the front, so repeated saves
            // never stack markers. Example: "ab#c" becomes "#abc". The same string is stored under
            // newTutorialState, and PlayerPrefs.Save writes it to disk immediately.
            request.singlePlayerData = "#" + GameManager.Instance.singlePlayerData.Replace("#", string.Empty);
            PlayerPrefs.SetString("newTutorialState", request.singlePlayerData);
            PlayerPrefs.Save();
        }else if (type.Equals("gpLoginToken")) {
            // Builds the same marked string as the tutorial branch but does not store it locally.
            request.singlePlayerData = "#" + GameManager.Instance.singlePlayerData.Replace("#", string.Empty);
        }
		object[] f = new object[]{type};
		WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
    }
    public static void sendGetShopItemsRequest(GameManager gameManager)
    {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        // The store flavour picks the command: the Google Play product list when isGooglePlay() is
        // true, the other store's purchase list otherwise.
        request.command = (byte)(LanguageManager.Instance.isGooglePlay()?WebSocketCommand.Command.GET_GOOGLE_PLAY_PRODUCTS: WebSocketCommand.Command.CAFE_BAZAR_PURCHASE_LIST );
        
		WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    public static void sendGetAvatarsRequest(GameManager gameManager) {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        request.command = (byte)WebSocketCommand.Command.GET_SALABLE_AVATARS;
        
		WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    /// <summary>
    /// Buying and selecting an avatar share PurchaseAvatarRequest and differ only in the command.
    /// The avatar id is the single args entry.
    /// </summary>
    public static void sendBuyAvatarRequest(int id) {
        PurchaseAvatarRequest request = new PurchaseAvatarRequest();
        request.command = (byte)WebSocketCommand.Command.PURCHASE_AVATAR;
        request.avatarId = id;
		object[] f = new  object[]{id};
		WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
    }

    public static void sendSelectAvatarRequest(int id) {
        PurchaseAvatarRequest request = new PurchaseAvatarRequest();
        request.command = (byte)WebSocketCommand.Command.SET_PLAYER_ACTIVE_AVATAR;
        request.avatarId = id;
		object[] f = new object[]{id};
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
    }

    public static void sendBuyChestRequest(int id) {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        request.command = (byte)WebSocketCommand.Command.PURCHASE_CHEST;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }
    /// <summary>
    /// Outside the editor, this calls through JNI to Android's Settings.Secure "android_id", using
    /// the current activity's content resolver, and puts "s" in front. In the editor it returns the
    /// fixed "testuser2", so every editor session registers and logs in with the same device id.
    /// </summary>
    public static string getAndroidDeviceId()
    {
        if (!Application.isEditor)
        {
            AndroidJavaClass clsUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject objActivity = clsUnity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject objResolver = objActivity.Call<AndroidJavaObject>("getContentResolver");
            AndroidJavaClass clsDeviceIdSetting = new AndroidJavaClass("android.provider.Settings$Secure");
            string android_id = clsDeviceIdSetting.CallStatic<string>("getString", objResolver, "android_id");

            return "s"+android_id;
        }
        else
        {
            return "testuser2";
        }

    }
    /// <summary>
    /// The goldMineId parameter carries the oil drill id when oil is true. args is {index, oil}.
    /// The collect request is sent first, and then the handler on the building's "bulb" child is
    /// called straight away, without waiting for any reply.
    /// </summary>
    public static void sendCollectRequest(int goldMineId,int index,bool oil){
        if (oil)
        {
            CollectOilDrillRequest request = new CollectOilDrillRequest();
            request.command = (byte)WebSocketCommand.Command.COLLECT_OIL_DRILL;
            request.oilDrillId = goldMineId;
            request.townId = GameManager.Instance.townId;
			object[] f = new object[]{index,true};
			WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
        }else{
            CollectGoldMineRequest request = new CollectGoldMineRequest();
            request.command = (byte)WebSocketCommand.Command.COLLECT_GOLD_MINE;
            request.goldMineId = goldMineId;
            request.townId = GameManager.Instance.townId;
            object[] f = new object[]{index,false};
            WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
        }
        if (oil)
        {
            // drillObj[index] or mineObj[index] must exist and have a child named "bulb" with a
            // collect_handler. Otherwise Find or GetComponent yields null and this line throws.
            GameManager.Instance.drillObj[index].transform.Find("bulb").GetComponent<collect_handler>().Pach();
        }else{
            GameManager.Instance.mineObj[index].transform.Find("bulb").GetComponent<collect_handler>().Pach();
        }
    }


    /// <summary>
    /// A fixed version number that register and login send as appVersion.
    /// </summary>
    public static int getAppversion()
    {
        return 18;
    }

    public static string getDeviceName()
    {
        return SystemInfo.deviceName;
    }
    public static string getDeviceModel()
    {
        // The model string is cut to at most 30 characters before it is sent.
        return SystemInfo.deviceModel.minimizeLongString(30);
    }
    /// <summary>
    /// Reads Android's SDK_INT outside the editor and returns 0 in the editor. The using block
    /// disposes the Java class handle once the value is read.
    /// </summary>
    public static int getApiVersion()
    {
        if (!Application.isEditor)
        {
            using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
            {
                return version.GetStatic<int>("SDK_INT");
            }
        }
        return 0;
    }

    /// <summary>
    /// Extension method that keeps the first maxLength characters. Example: "ABCDEFG" with 3 gives
    /// "ABC", and strings no longer than the limit come back whole. A negative maxLength makes
    /// Substring throw ArgumentOutOfRangeException.
    /// </summary>
    public static string minimizeLongString(this string str,int maxLength)
    {
        return str.Substring(0, Math.Min(str.Length, maxLength));
    }

    /// <summary>
    /// The store purchase is sent as product id plus purchase token, and the same pair travels in
    /// args.
    /// </summary>
    public static void sendAddGemByCafeRequest(GameManager gameManager, string sku, string token) {
        BazaarPurchaseRequest request = new BazaarPurchaseRequest();
        request.command = (byte)WebSocketCommand.Command.CAFE_BAZAR_PURCHASE;
        request.productId = sku;
        request.purchaseToken = token;
		object[] f = new object[]{sku,token};
		WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
    }
    /// <summary>
    /// Uses the same BazaarPurchaseRequest class as the other store. Only the command differs.
    /// </summary>
    public static void sendAddGemByGoogleRequest(GameManager gameManager, string sku, string token)
    {
        Debug.Log("send add gem by cafe : sku:" + sku);
        BazaarPurchaseRequest request = new BazaarPurchaseRequest();
        request.command = (byte)WebSocketCommand.Command.PURCHASE_GOOGLE_PLAY_PRODUCT;
        request.productId = sku;
        request.purchaseToken = token;
        object[] f = new object[] { sku, token };
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
    }

    /// <summary>
    /// Applies a ticket, or an ad when ticketId is -1, to shorten a timer. A boost on anything
    /// other than an oil drill or gold mine is treated as a weapon target. Example: boost true with
    /// type barracks sets forWeapon to true, so targetType becomes 9.
    /// </summary>
    public static void sendUseTicketRequest(int ticketId, bool update = false, BuildingHandler.BuildingTypes type = BuildingHandler.BuildingTypes.none, bool boost = false, int id = 0, int index = 0, bool forWeapon = false) {
        if (boost && type != BuildingHandler.BuildingTypes.oilDrill && type != BuildingHandler.BuildingTypes.goldMine)
        {
            forWeapon = boost;
        }
        UseTicketRequest request = new UseTicketRequest();

        if (ticketId == -1)
        {
            request.command = (byte)WebSocketCommand.Command.DECREASE_TIME_WITH_ADS;
        }else {
            request.command = (byte)WebSocketCommand.Command.USE_TICKET;
        }
        request.townId = GameManager.Instance.townId;
        request.ticketId = ticketId;
        // targetType is chosen in order: 9 for weapons, 13 for armory, and otherwise the building
        // type's enum value.
        request.targetType = forWeapon ? 9 : (type == BuildingHandler.BuildingTypes.armory ? 13: (int)type);
        request.targetId = id;
        // args always has seven entries in this order: type, id, index, boost, forWeapon, update,
        // then false. The lab variant below sets the last one to true.
        object[] f = new object[]{type, id, index, boost,forWeapon,update,false};
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request,f , null, null);
    }

    /// <summary>
    /// Same ticket or ad request, aimed at the lab. targetType is 12 for material and 11 otherwise,
    /// and targetId is always GameManager.Instance.labId.
    /// </summary>
    public static void sendUseTicketInLabRequest(int ticketId,bool material=false) {

        UseTicketRequest request = new UseTicketRequest();
        
        if (ticketId == -1)
        {
            request.command = (byte)WebSocketCommand.Command.DECREASE_TIME_WITH_ADS;
        }else {
            request.command = (byte)WebSocketCommand.Command.USE_TICKET;
        }
        request.townId = GameManager.Instance.townId;
        request.ticketId = ticketId;
        request.targetType = material ? 12 : 11;
        request.targetId = GameManager.Instance.labId;
        // Seven entries as in sendUseTicketRequest, all false except the last, which is true here.
        object[] f = new object[]{ false,false,false,false,false,false,true};
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request,f , null, null);
    }

    public static void sendGetTicketsRequest() {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        request.command = (byte)WebSocketCommand.Command.GET_TICKETS;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    /// <summary>
    /// Exactly "material" starts a material research. Any other type string starts a weapon
    /// research. In both cases name is sent as the request type, and {type, name} travel as args.
    /// </summary>
    public static void sendInLabUpdateRequest(GameManager gameManager, string name, string type, bool gem) {
        if (type.Equals("material"))
        {
            MaterialUpgradeRequest request = new MaterialUpgradeRequest();
            request.command = (byte)WebSocketCommand.Command.RESEARCH_MATERIAL;
            request.type = name;
            request.payWithGem = gem;
            object[] f = new object[] { type, name };
            WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
        }else
        {
            WeaponUpgradeRequest request = new WeaponUpgradeRequest();
            request.command = (byte)WebSocketCommand.Command.RESEARCH_WEAPON;
            request.type = name;
            request.payWithGem = gem;
            object[] f = new object[] { type,name };
            WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
        }
    }

    public static void SendgetLeaderBoardRequest(GameManager gameManager)
    {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        request.command = (byte)WebSocketCommand.Command.LEAGUE_LEADER_BOARD_LIST;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    /// <summary>
    /// "attack" and "defence" pick the attack and defence lists. Any other value, including an
    /// empty string, asks for the player's messages. Each branch sends a CheckVersionRequest that
    /// carries only the command.
    /// </summary>
    public static void sendGetMessagesRequest(GameManager gameManager, string messageType) {
        if (messageType.Equals("attack"))
        {
            GeneralWebSocketMessage request = new CheckVersionRequest();
            request.command = (byte)WebSocketCommand.Command.ATTACKS_LIST;
            WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
        }else if(messageType.Equals("defence"))
        {
            GeneralWebSocketMessage request = new CheckVersionRequest();
            request.command = (byte)WebSocketCommand.Command.DEFENCES_LIST;
            WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
        }else
        {
            GeneralWebSocketMessage request = new CheckVersionRequest();
            request.command = (byte)WebSocketCommand.Command.GET_PLAYER_MESSAGE;
            WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
        }
    }

    public static void sendGetNewsRequest(GameManager gameManager)
    {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        request.command = (byte)WebSocketCommand.Command.GET_NEWS;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    /// <summary>
    /// playerId is sent as requestedPlayerId under LEADER_BOARD_ITEM.
    /// </summary>
    public static void sendGetVisitRequest(GameManager gameManager, int playerId) {
        VisitRequest request = new VisitRequest();
        request.command = (byte)WebSocketCommand.Command.LEADER_BOARD_ITEM;
        request.requestedPlayerId = playerId;
        
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    /// <summary>
    /// battleId is the only field, and args holds a single true.
    /// </summary>
    public static void sendGetRevangeRequest(GameManager gameManager,int battleId) {
        RevengeScoutRequest request = new RevengeScoutRequest();
        request.command = (byte)WebSocketCommand.Command.SCOUT_FOR_REVENGE;
        request.battleId = battleId;
		object[] f = new object[]{true};
		WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
    }

    /// <summary>
    /// Claims one message by id. args passes {messageId, type, messageObj, rew}, and the last two
    /// may be null when the optional arguments are left out.
    /// </summary>
    public static void sendClaimMessageRequest(GameManager gameManager, int messageId, RewardManager.messageType type,message messageObj=null,RewardManager.Reward rew =null, int missionSize = 0)
    {
        JSONObject j = new JSONObject(JSONObject.Type.OBJECT);
        j.AddField("messageId", messageId);
        ClaimMessageRequest request = new ClaimMessageRequest();
        request.messageId = messageId;
        request.command = (byte)WebSocketCommand.Command.CLAIM_MESSAGE;
		object[] f = new object[]{messageId,type,messageObj,rew};
		WebSocketManager.Instance.ConvertToMsgPckAndSend(request,f, null, null);
    }
    

    /// <summary>
    /// Reuses UpgradeBarrackRequest only to carry the barrack and town ids for BARRACK_BUY_SLOT.
    /// index is the single args entry.
    /// </summary>
    public static void sendBuySlotRequest(GameManager gameManager,int index)
    {
        UpgradeBarrackRequest request = new UpgradeBarrackRequest();
        request.command = (byte)WebSocketCommand.Command.BARRACK_BUY_SLOT;
        request.barrackId = gameManager.barracksId[index];
        request.townId = gameManager.townId;

		object[] f = new object[]{index};
		WebSocketManager.Instance.ConvertToMsgPckAndSend (request,f, null, null);
    }
    
    /// <summary>
    /// args holds the constant 2 instead of index. That is the same value that
    /// sendFinishWeaponsRequest and sendMakeWeaponsRequest treat as the oil barrack.
    /// </summary>
    public static void sendBuyOilSlotRequest(GameManager gameManager, int index) {
        UpgradeBarrackRequest request = new UpgradeBarrackRequest();
        request.command = (byte)WebSocketCommand.Command.OIL_BARRACK_BUY_SLOT;
        request.barrackId = gameManager.oilBarracksId[index];
        request.townId = gameManager.townId;
        object[] f = new object[] { 2 };
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, f, null, null);
    }

    public static void sendBuyWorker(GameManager gameManager)
    {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        request.command = (byte)WebSocketCommand.Command.PURCHASE_WORKER;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    /// <summary>
    /// newerTime is multiplied by 1000 before the subtraction, so callers pass newerTime in seconds
    /// and olderTime in milliseconds. Each unit is derived from the one below it: a month is 30
    /// days and a year is 12 months, which makes 360 days.
    /// </summary>
    public static string getTimeDiffrenceString(long olderTime,long newerTime)
    {

        newerTime = newerTime * 1000;
        long timeDiff = newerTime - olderTime;
        long seconds = timeDiff / 1000;
        long minute = timeDiff / (60 * 1000);
        long hour = timeDiff / (60 * 60 * 1000);
        long days = hour / 24;
        long month = days / 30;
        long year = month / 12;
        // The largest non-zero unit wins. Example: olderTime 1,000,000 ms and newerTime 4,600 s
        // give newerTime 4,600,000 ms and a gap of 3,600,000 ms. That is 60 minutes and 1 hour,
        // with 0 days, so the result is "1" plus the hour phrase. A gap under one minute, or a
        // negative gap, falls through to the "moments ago" text.
        if (year>0)
        {
            // IsRTL picks between the right-to-left phrase and the English one for each unit.
            return year + (LanguageManager.Instance.IsRTL()?" سال پيش":" year(s) ago");
        }else if(month>0)
        {
            return month + (LanguageManager.Instance.IsRTL()?" ماه پيش":" month(s) ago");
        }else if(days>0)
        {
            return days + (LanguageManager.Instance.IsRTL()?" روز پيش":" day(s) ago");
        }else if(hour>0)
        {
            return hour + (LanguageManager.Instance.IsRTL()?" ساعت پيش":" hour(s) ago");
        }else if(minute>0)
        {
            return minute + (LanguageManager.Instance.IsRTL()?" دقيقه پيش":" min(s) ago");
        }else
        {
            return LanguageManager.Instance.IsRTL()?"چند لحظه پيش":"moments ago";
        }
    }
	    
    /// <summary>
    /// Coroutine that posts a placeholder JSON body so that WWW sends a POST with the auth headers.
    /// The reply is passed to ResultHandler.handleGetAward.
    /// </summary>
    public static IEnumerator sendGetDailyReward(GameManager gameManager) {
        JSONObject j=new JSONObject (JSONObject.Type.OBJECT);
        j.AddField ("nothing","nothing");
        byte[] pData = Encoding.ASCII.GetBytes(j.ToString().ToCharArray());
        WWW www = new WWW(baseUrl + rewardUrl, pData, getHeaders());
        yield return www;
        ResultHandler.handleGetAward(www,gameManager);
    }

    /// <summary>
    /// index below 2 means a regular barrack with barrackType 1, but its id comes from
    /// gameManager.activeBarracksDialog, not from index. Any other index cancels on the first oil
    /// barrack with barrackType 2. Example: index 1 with activeBarracksDialog 0 cancels on
    /// barracksId[0].
    /// </summary>
    public static void sendCancellWeapon(GameManager gameManager, int index) {
        CancelWeaponBuildRequest request = new CancelWeaponBuildRequest();
        request.command = (byte)WebSocketCommand.Command.CANCEL_WEAPON_BUILD;
        request.barrackType = index < 2 ? 1 : 2;
        request.barrackId = index < 2 ? gameManager.barracksId[gameManager.activeBarracksDialog] : gameManager.oilBarracksId[0];
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }
    
    /// <summary>
    /// Carries only the command, with no args or callbacks.
    /// </summary>
    public static void sendGetDailyMissionsRequest()
    {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        request.command = (byte)WebSocketCommand.Command.GET_DAILY_MISSIONS;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }

    /// <summary>
    /// Asks for the avatars the player can select, as opposed to sendGetAvatarsRequest, which asks
    /// for those on sale.
    /// </summary>
    public static void sendGetSelectableAvatars(GameManager gameManager) {
        GeneralWebSocketMessage request = new GeneralWebSocketMessage();
        request.command = (byte)WebSocketCommand.Command.GET_PLAYER_AVATARS;
        
		WebSocketManager.Instance.ConvertToMsgPckAndSend(request, null, null, null);
    }
   
}
