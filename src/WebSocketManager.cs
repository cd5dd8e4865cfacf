/*
 * Keeps one WebSocket link to the game server. It sends MessagePack requests and sends each reply
 * to a handler that updates GameManager, RewardManager, WeaponManager, LabManager and other
 * singletons. Socket events can fire outside Unity's main thread, so OnMessage only queues the raw
 * bytes in logMessage under a lock. Logger runs every 0.1 s on the main thread through
 * InvokeRepeating, takes at most one message per tick and passes it to wsResponseDispatcher.
 * ConvertToMsgPckAndSend records each request in requestsList under its wsMessageId token; the
 * dispatcher matches a reply's token to pick callbacks and args, then switches on the command to
 * read the typed reply. Start must run before InitiateConnection, because the message handler
 * locks logMessage, which Start creates.
 */
using UnityEngine;
using System.Collections;
using WebSocketSharp;
using GameDevWare.Serialization;
using LitJson;
using System.IO;
using System.Collections.Generic;
using System;
using System.Linq;

public class WebSocketManager : MonoBehaviour
{
    /// <summary>
    /// Record of one pending request. It holds the command and token it was sent with, the success
    /// and failure callbacks the dispatcher runs when the reply comes, and the args the caller
    /// passed. Reply handlers read those args by position, and the meaning of each position differs
    /// from one command to the next.
    /// </summary>
    class wsRequestPairObject
    {
        public WebSocketCommand.Command command;
        /// <summary>
        /// Equals the wsMessageId stamped on the outgoing message. The dispatcher finds this record
        /// by comparing it with the wsMessageId of each incoming reply, so two pending entries with
        /// the same token would make only the first one match.
        /// </summary>
        public int token;
        /// <summary>
        /// Runs before the typed reply handler when the status is okay, collected or created.
        /// ConvertToMsgPckAndSend puts an empty action here when the caller gives none, so the
        /// dispatcher can call it without a null check.
        /// </summary>
        public Action onSuccessAction;
        /// <summary>
        /// Runs for castle_invalid, error, and any other non-success status that carries a message.
        /// Like the success action, it is never null once ConvertToMsgPckAndSend has set it.
        /// </summary>
        public Action onUnSuccessAction;
        /// <summary>
        /// Caller-supplied values handed back to the reply handler by position. For example,
        /// finish-upgrade requests pass the building index at 0 and its type at 1, and ticket
        /// requests pass seven values whose bools at 3 to 6 choose the handler.
        /// </summary>
        public object[] args;
		/// <summary>
		/// Time.timeSinceLevelLoad at the moment of sending, in seconds.
		/// </summary>
		public float SentTime;

        /// <summary>
        /// Sets only the command and token. ConvertToMsgPckAndSend fills in args, both callbacks
        /// and SentTime straight after construction.
        /// </summary>
        public wsRequestPairObject(WebSocketCommand.Command command, int token)
        {
            this.token = token;
            this.command = command;
        }
    }

    /// <summary>
    /// Cached singleton, filled lazily by Instance and cleared by removeInstance. GetTimeStamp is
    /// static but reads timeDif through this field, so it needs the field to have been set by an
    /// Instance access first.
    /// </summary>
    private static WebSocketManager instance;

    /// <summary>
    /// The current socket. InitiateConnection replaces it each time, ConvertToMsgPckAndSend checks
    /// IsAlive before sending, and OnApplicationQuit closes it.
    /// </summary>
    public WebSocket ws;
    /// <summary>
    /// Raw reply bytes queued by the socket handler and drained by Logger, at most one per tick.
    /// Both sides lock the queue object itself, so every access has to take that lock.
    /// </summary>
    public Queue<byte[]> logMessage;
    /// <summary>
    /// Next wsMessageId to send. InitiateConnection resets it to 1 and ConvertToMsgPckAndSend adds
    /// 2 after recording each request, so tokens go 1, 3, 5 and on. sendCheckVersionWSReq uses the
    /// current value without advancing it.
    /// </summary>
    public int messageToken;
    /// <summary>
    /// Set false by an error or by a close with any code other than 1001 or 1008. While it is false
    /// and retrying is false, each Logger tick raises disconnect_time and starts another internet
    /// toast coroutine.
    /// </summary>
    public bool connected;
    /// <summary>
    /// When true, Logger skips its disconnect handling even while connected is false. Start sets it
    /// to false.
    /// </summary>
    public bool retrying;
    /// <summary>
    /// Set to 1 on an error or a plain close, then raised by one each Logger tick while
    /// disconnected. At the 0.1 s tick it grows by about 10 per second, so a value of 31 means
    /// about three seconds offline.
    /// </summary>
    public int disconnect_time;
    /// <summary>
    /// Requests still waiting for a reply. ConvertToMsgPckAndSend adds entries and the dispatcher
    /// removes the matched one in every branch. An entry whose reply never arrives stays here, and
    /// while it does, ConvertToMsgPckAndSend refuses new requests with the same command, except
    /// PROCESS_WEAPON_QUEUE.
    /// </summary>
    private List<wsRequestPairObject> requestsList = new List<wsRequestPairObject>();
    /// <summary>
    /// Set by a close with code 1001. While true, Logger asks for the online dialog on every tick.
    /// </summary>
    public bool inactivity;
    /// <summary>
    /// Set by a close with code 1008. While true, Logger sets maintenance and shows the
    /// another-device dialog on every tick.
    /// </summary>
    public bool anotherSessionOpened;
    /// <summary>
    /// Seconds added to the local Unix clock so that GetTimeStamp matches the server.
    /// handleGetServerTime recomputes it from each GET_SERVER_TIME reply.
    /// </summary>
    public long timeDif;

    /// <summary>
    /// Clears the cached singleton so the next Instance access looks up the GameManager object
    /// again. This matters when that object has been replaced and the old reference would point at
    /// a destroyed component.
    /// </summary>
    public static void removeInstance()
    {
        instance = null;
    }

    /// <summary>
    /// The first access finds the scene object named GameManager and takes its WebSocketManager
    /// component; later accesses return the cached value. If no such object exists, Find returns
    /// null and the GetComponent call throws, so the scene must contain that object.
    /// </summary>
    public static WebSocketManager Instance
    {
        get
        {
            return instance ?? (instance = GameObject.Find("GameManager").GetComponent<WebSocketManager>());
        }
    }

    /// <summary>
    /// Sets up the shared state before any connection exists. It creates the queue that the socket
    /// handler will lock, resets the request list and the connection flags, and starts the Logger
    /// pump.
    /// </summary>
    void Start()
    {
        Debug.Log("start of web socket manager !!!");
        logMessage = new Queue<byte[]>();
        // Replaces the list made by the field initializer, so any request recorded before Start
        // runs is dropped.
        requestsList = new List<wsRequestPairObject>();
        // Logger first runs at time 0 and then every 0.1 s. This tick is the only place replies
        // are handled, which caps dispatching at about ten replies per second.
        InvokeRepeating("Logger", 0.0f, .1f);
        // Starts as connected so Logger does not show the internet toast before any connection
        // attempt has failed.
        connected = true;
        retrying = false;
        inactivity = false;
        anotherSessionOpened = false;
    }

    private void OnApplicationQuit()
    {
        // Closes the socket when the app quits, if one was ever created.
        if (ws != null) ws.Close();
    }

    /// <summary>
    /// Builds the socket URL from WebServiceUtil.baseUrl, endpoint/ and the token, attaches all
    /// four event handlers, then calls Connect. messageToken is reset to 1 only after Connect
    /// returns.
    /// </summary>
    public void InitiateConnection(string token)
    {
        // Adding string.Empty turns a null baseUrl into an empty string, so the Replace calls
        // below work on a real string instead of throwing.
        var tem = WebServiceUtil.baseUrl + string.Empty;

        // An https: base URL is turned into wss:, a plain http: one into ws:.
        string wsUrl = tem.Replace("https:", "wss:").Replace("http:", "ws:");

        // The token is added as the last path segment after endpoint/, right after the converted
        // base URL.
        ws = new WebSocketSharp.WebSocket(wsUrl + "endpoint/" + token);
        // Can run on the socket's own thread. It only queues the bytes, so all parsing, Unity
        // object lookups and game state changes happen later in Logger on the main thread.
        ws.OnMessage += (sender, e) =>
        {
            Debug.Log("message recevied from " + sender.ToString());
            // Locked because Logger dequeues from the same queue on another thread.
            lock (logMessage) logMessage.Enqueue(e.RawData);
        };

        // On open, marks the link as connected and sends the version and server time requests. It
        // also hides the temporary no-internet toast, which Logger may have kept showing while
        // connected was false.
        ws.OnOpen += (sender, e) =>
        {
            Debug.Log("vasl shodim !");
            connected = true;
            // Starts the login chain. The version reply reaches hanldeCheckVersionWSReq, which
            // saves any new static data and then requests the profile; the profile handler in turn
            // requests weapons, messages, chests, quests and the castle.
            sendCheckVersionWSReq();
            GameManager.Instance.hideTempToastInternet();
        };
        // Set the WebSocket event handlers.
        ws.OnClose += (sender, e) =>
        {
            Debug.Log("ghat shodim ke:" + e.Code + e.Reason);
            // Close code 1001 sets inactivity and returns without touching connected. Logger then
            // shows the online dialog instead of the internet toast.
            if (e.Code == 1001)
            {
                inactivity = true;
                return;
            }
            // Close code 1008 sets anotherSessionOpened and also returns early. Logger reacts by
            // setting maintenance and showing the dialog telling the player another device is
            // logged in.
            if (e.Code == 1008)
            {
                anotherSessionOpened = true;
                return;
            }
            // Any other close code counts as a lost connection. The counter restarts at 1 and
            // connected goes false, which Logger picks up on its next tick.
            disconnect_time = 1;
            connected = false;
        };
        ws.OnError += (sender, e) =>
        {
            // Errors are handled like an ordinary close: the counter restarts at 1 and connected
            // goes false.
            Debug.Log("error e ki budi?:" + e.Message);
            disconnect_time = 1;
            connected = false;
        };

        ws.Connect();
        messageToken = 1;
    }

    /// <summary>
    /// Reads one reply in two passes over the same stream. The first pass gets the common envelope:
    /// command, token, status and message. If the token matches a pending request, the status picks
    /// the outcome: okay, collected or created run the success callback and keep the args; most
    /// other statuses show UI, remove the request and return. A request with an unknown status and
    /// no message is just removed. The switch then reads the typed reply, with args null whenever
    /// no matching request succeeded.
    /// </summary>
    public void wsResponseDispatcher(byte[] rawData)
    {
        // The bytes are copied into a stream and rewound, so that MsgPack reads from the first
        // byte.
        MemoryStream ms = new MemoryStream();
        ms.Write(rawData, 0, rawData.Length);
        ms.Position = 0;
        ms.Position = 0;
        // First pass. Only the envelope fields are used here, for token matching and the status
        // checks.
        DefaultResponse wsResponse = MsgPack.Deserialize<DefaultResponse>(ms);
        // Rewound again so each case below reads its full reply type from the first byte.
        ms.Position = 0;
        int command = wsResponse.command;

        // Stays null unless a matching request came back with a success status. Handlers below
        // that index args depend on that success path having supplied them.
        object[] args = null;
        // Linear search by token. At most one entry is handled, because every branch that matches
        // removes it and then either returns or breaks out of the loop.
        for (int i = 0; i < requestsList.Count; i++)
        {
            if (requestsList[i].token == wsResponse.wsMessageId)
            {
                Debug.Log(wsResponse.message + ":" + wsResponse.status + ":" +  wsResponse.command);
                // These three statuses count as success. The success callback runs before the
                // typed handler in the switch, and args are kept so that handler can read them.
                if (wsResponse.status == "okay" || wsResponse.status == "collected" || wsResponse.status == "created")
                {
                    requestsList[i].onSuccessAction();
                    args = requestsList[i].args;
                }
                else if(wsResponse.status=="already_consumed" || wsResponse.status =="invalid_parameter")
                {
                    // This branch reads args as purchase data: args[0] and args[1] are strings,
                    // and the entry "args[1] args[0]" is removed from both the purchase and
                    // gp_tokens arrays in PlayerPrefs. handleAddGemByCafeWSReq does the same
                    // removal on success.
                    args = requestsList[i].args;
                    string purchaseInfo = (string)args[0];
                    string pr= (string)args[1];
                    GameManager.Instance.hideToastLoading();
                    // Each list is read with default -1 and size 1, turned into a List, and
                    // written back after one Remove call. List.Remove deletes only the first equal
                    // entry and does nothing if there is none.
                    var purchases = PlayerPrefsX.GetStringArray("purchase", "-1", 1);
                    var purchase = purchases.ToList();
                    purchase.Remove(pr +" "+ purchaseInfo);
                    PlayerPrefsX.SetStringArray("purchase", purchase.ToArray());
                    purchases = PlayerPrefsX.GetStringArray("gp_tokens", "-1", 1);
                    purchase = purchases.ToList();
                    purchase.Remove(pr + " " + purchaseInfo);
                    PlayerPrefsX.SetStringArray("gp_tokens", purchase.ToArray());
                    // Removed before returning, so the typed handler for this command never runs
                    // for this reply.
                    requestsList.RemoveAt(i);
                    return;
                }
                else if(wsResponse.status == "forbidden")
                {
                    // IsRTL picks the right-to-left text, otherwise the English one. After the
                    // toast, the nickname dialog opens again so the player can choose another
                    // name.
                    GameManager.Instance.showToast(LanguageManager.Instance.IsRTL()?"نام قابل انتخاب نیست":"Forbiden Name", true);
                    GameManager.Instance.ShowNickNameDialog();
                    requestsList.RemoveAt(i);
                    return;
                }
                else if(wsResponse.status == "defender_is_online"| wsResponse.status == "is_online" | wsResponse.status == "in_shield")
                {
                    // The condition uses the non-short-circuit | on bools, which gives the same
                    // result as || but always evaluates all three comparisons. Any of these
                    // statuses shows the server's message and ends matchmaking through the cancel
                    // button's handler.
                    GameManager.Instance.showToast(wsResponse.message,true);
                    // The button is looked up by scene path on each call; if
                    // AttackPanel/cancelButton is missing, Find returns null and GetComponent
                    // throws.
                    GameObject.Find("AttackPanel/cancelButton").GetComponent<matchMakingButtonHandler>().endMatchMaking();
                    requestsList.RemoveAt(i);
                    return;
                }
                else if (wsResponse.status == "castle_invalid")
                {
                    // Only the REACHED_MAX_WEIGHT message gets the localized weight toast. Every
                    // castle_invalid reply then runs the failure callback and returns before the
                    // typed handler.
                    if(wsResponse.message == "REACHED_MAX_WEIGHT")
                    {
                        GameManager.Instance.showToast(LanguageManager.Instance.IsRTL() ? "وزن قلعه بیش از حد مجاز است" : "Max Castle Weight Reached!", true);
                    }
                    requestsList[i].onUnSuccessAction();
                    args = requestsList[i].args;
                    requestsList.RemoveAt(i);
                    return;
                }
                else if(wsResponse.status == "error")
                {
                    // Generic server error. The failure callback runs first, then a localized
                    // server-error toast is shown.
                    requestsList[i].onUnSuccessAction();
                    GameManager.Instance.showToast(LanguageManager.Instance.IsRTL() ? "خطا در سرور" : "Server Error",true);
                    requestsList.RemoveAt(i);
                    return;
                }
                else if (wsResponse.status == "gp_error")
                {
                    // Only hides the loading toast. No callback runs, and the saved purchase
                    // entries in PlayerPrefs stay in place, unlike the already_consumed branch
                    // above.
                    GameManager.Instance.hideToastLoading();
                    requestsList.RemoveAt(i);
                    return;
                }
                else if(wsResponse.message != null)
                {
                    // Catch-all for other statuses that carry a message. It runs the failure
                    // callback and shows the message as it is. For a status with a null message,
                    // the code falls through to the removal below and still runs the typed
                    // handler.
                    requestsList[i].onUnSuccessAction();
                    GameManager.Instance.showToast(wsResponse.message, true);
                    requestsList.RemoveAt(i);
                    return;
                }
                // Reached by success statuses and by unknown statuses with no message. The entry
                // is removed and the switch below still runs.
                requestsList.RemoveAt(i);
                break;
            }
        }
        // Picks the reply class and handler by command. Several commands share a class or handler,
        // and commands not listed here are consumed silently once the request bookkeeping above is
        // done.
        switch (wsResponse.command)
        {
            // All building finish-upgrade commands share one reply type and handler. The handler
            // takes the building index and type from args to zero the right timer.
            case (int)WebSocketCommand.Command.FINISH_OIL_BARRACK_UPGRADE:
            case (int)WebSocketCommand.Command.FINISH_BARRACK_UPGRADE:
            case (int)WebSocketCommand.Command.FINISH_GOLD_MINE_UPGRADE:
            case (int)WebSocketCommand.Command.FINISH_OIL_DRILL_UPGRADE:
            case (int)WebSocketCommand.Command.FINISH_INVENTORY_UPGRADE:
            case (int)WebSocketCommand.Command.FINISH_ARMORY_UPGRADE:
            case (int)WebSocketCommand.Command.FINISH_LAB_UPGRADE:
            case (int)WebSocketCommand.Command.FINISH_GOLD_STORAGE_UPGRADE:
            case (int)WebSocketCommand.Command.FINISH_OIL_STORAGE_UPGRADE:
            case (int)WebSocketCommand.Command.FINISH_TOWN_HALL_UPGRADE:
                {
                DefaultPlayerGemUsedResponse defaultPlayerGemUsedResponse = MsgPack.Deserialize<DefaultPlayerGemUsedResponse>(ms);
                handleFinishBuildingUpgradeWSReq(defaultPlayerGemUsedResponse, args);
                }
                break;
            // The lite flag tells the shared profile handler which class to cast obj to, and lets
            // it stop after the basic numbers.
            case (int)WebSocketCommand.Command.LITE_PLAYER_PROFILE:
                {
                    LitePlayerProfileResponse litePlayerProfileResponse = MsgPack.Deserialize<LitePlayerProfileResponse>(ms);
                    handleGetProfileWSReq<LitePlayerProfileResponse>(litePlayerProfileResponse, true);
                }
                break;
            // Full profiles set every building, timer and reward, and start the follow-up
            // requests.
            case (int)WebSocketCommand.Command.PLAYER_PROFILE:
                {
                    PlayerProfileResponse playerProfileResponse = MsgPack.Deserialize<PlayerProfileResponse>(ms);
                    handleGetProfileWSReq<PlayerProfileResponse>(playerProfileResponse, false);
                }
                break;
            case (int)WebSocketCommand.Command.GET_CASTLE_DATA:
                {
                    NewTowerDataResponse newTowerDataResponse = MsgPack.Deserialize<NewTowerDataResponse>(ms);
                    handleGetCastleWSReq(newTowerDataResponse);
                }
                break;
            // Adding, changing and removing a plank all return the same reply, of which only the
            // new castle weight is used.
            case (int)WebSocketCommand.Command.ADD_PLUNK:
            case (int)WebSocketCommand.Command.CHANGE_PLUNK:
            case (int)WebSocketCommand.Command.REMOVE_PLUNK:
                {
                    AddChangeMoveRemovePlunkResponse addChangeMoveRemovePlunkResponse = MsgPack.Deserialize<AddChangeMoveRemovePlunkResponse>(ms);
                    handleMakeWoodWSReq(addChangeMoveRemovePlunkResponse);
                }
                break;
            // Gold and oil collection share handleCollectWSReq, which casts obj back to a mine or
            // drill reply depending on args[1], so that flag has to match the command.
            case (int)WebSocketCommand.Command.COLLECT_GOLD_MINE:
                {
                    CollectGoldMineResponse collectGoldMineResponse = MsgPack.Deserialize<CollectGoldMineResponse>(ms);
                    handleCollectWSReq(collectGoldMineResponse, args);
                }
                break;
            case (int)WebSocketCommand.Command.COLLECT_OIL_DRILL:
                {
                    CollectOilDrillResponse collectOilDrillResponse = MsgPack.Deserialize<CollectOilDrillResponse>(ms);
                    handleCollectWSReq(collectOilDrillResponse, args);
                }
                break;
            case (int)WebSocketCommand.Command.GET_QUESETS:
                {
                    QuestsListResponse questsListResponse = MsgPack.Deserialize<QuestsListResponse>(ms);
                    handleGetQuestWSReq(questsListResponse);
                }
                break;
            // Both position queries pass an Action in args[0]. The handler runs it after storing
            // the position on GameManager.
            case (int)WebSocketCommand.Command.FIRST_VALID_POS:
            case (int)WebSocketCommand.Command.FIRST_VALID_POS_BLOCK:
                {
                    FindAvailablePositionResponse findAvailablePositionResponse = MsgPack.Deserialize<FindAvailablePositionResponse>(ms);
                    handleFindAvailabelBuildPos(findAvailablePositionResponse, args);
                }
                break;
            case (int)WebSocketCommand.Command.USE_GEM_FOR_VIP:
                {
                    UseGemForVipResponse useGemForVipResponse = MsgPack.Deserialize<UseGemForVipResponse>(ms);
                    handleVipPayWSReq(useGemForVipResponse);
                }
                break;
            case (int)WebSocketCommand.Command.RENEW_MISSION:
                {
                    DefaultPlayerGemUsedResponse defaultPlayerGemUsedResponse = MsgPack.Deserialize<DefaultPlayerGemUsedResponse>(ms);
                    handleRenewMissionWSReq(defaultPlayerGemUsedResponse);
                    
                }
                break;
            // Both store purchase commands use the same reply class and handler. The handler reads
            // the two purchase strings from args to remove the saved entry.
            case (int)WebSocketCommand.Command.CAFE_BAZAR_PURCHASE:
                {
                    BazaarPurchaseResponse bazaarPurchaseResponse = MsgPack.Deserialize<BazaarPurchaseResponse>(ms);
                    handleAddGemByCafeWSReq(bazaarPurchaseResponse, args);
                }
                break;
            case (int)WebSocketCommand.Command.PURCHASE_GOOGLE_PLAY_PRODUCT:
                {
                    BazaarPurchaseResponse bazaarPurchaseResponse = MsgPack.Deserialize<BazaarPurchaseResponse>(ms);
                    handleAddGemByCafeWSReq(bazaarPurchaseResponse, args);
                }
                break;
            case (int)WebSocketCommand.Command.GET_PLAYER_MESSAGE:
                {
                    MessagesListResponse messagesListResponse = MsgPack.Deserialize<MessagesListResponse>(ms);
                    handleGetMessagesWSReq(messagesListResponse);
                }
                break;
            case (int)WebSocketCommand.Command.UPDATE_PROFILE_INFORMATION:
                {
                    UpdatePlayerInfoResponse updatePlayerInfoResponse = MsgPack.Deserialize<UpdatePlayerInfoResponse>(ms);
                    handleUpdatePlayerProfileInfoWSReq(updatePlayerInfoResponse, args);
                }
                break;
            case (int)WebSocketCommand.Command.PURCHASE_AVATAR:
                {
                    DefaultPlayerGemUsedResponse defaultPlayerGemUsedResponse = MsgPack.Deserialize<DefaultPlayerGemUsedResponse>(ms);
                    handleBuyAvatarWSReq(defaultPlayerGemUsedResponse);
                }
                break;
            case (int)WebSocketCommand.Command.FINISH_MATERIAL_UPGRADE:
            case (int)WebSocketCommand.Command.FINISH_WEAPON_IMPROVE:
                {
                    DefaultPlayerGemUsedResponse defaultPlayerGemUsedResponse = MsgPack.Deserialize<DefaultPlayerGemUsedResponse>(ms);
                    handleFinishInLabWSReq(defaultPlayerGemUsedResponse);
                }
                break;
            case (int)WebSocketCommand.Command.GET_SALABLE_AVATARS:
                {
                    SalableAvatarsResponse salableAvatarsResponse = MsgPack.Deserialize<SalableAvatarsResponse>(ms);
                    handleGetAvatarsWSReq(salableAvatarsResponse);
                }
                break;
            // The reply is only a DefaultResponse; the chosen avatar id is read from args[0] as it
            // was sent.
            case (int)WebSocketCommand.Command.SET_PLAYER_ACTIVE_AVATAR:
                {
                    DefaultResponse defaultResponse = MsgPack.Deserialize<DefaultResponse>(ms);
                    handleSelectPlayerAvatarWSReq(defaultResponse,args);
                }
                break;
            // Finishing all weapon builds needs the queue number in args[0].
            case (int)WebSocketCommand.Command.FINISH_ALL_WEAPON_BUILD:
                {
                    FinishAllWeaponsBuildResponse finishAllWeaponsBuildResponse = MsgPack.Deserialize<FinishAllWeaponsBuildResponse>(ms);
                    handleFinishWeaponBuildWSReq(finishAllWeaponsBuildResponse, args);
                }
                break;
            case (int)WebSocketCommand.Command.PURCHASE_CHEST:
                {
                    PurchaseChestResponse purchaseChestResponse = MsgPack.Deserialize<PurchaseChestResponse>(ms);
                    handleBuyChestWSReq(purchaseChestResponse);
                }
                break;
            case (int)WebSocketCommand.Command.GET_PLAYER_AVATARS:
                {
                    SalableAvatarsResponse salableAvatarsResponse = MsgPack.Deserialize<SalableAvatarsResponse>(ms);
                    handleGetPlayerSelectableAvatarsWSReq(salableAvatarsResponse);
                }
                break;
            case (int)WebSocketCommand.Command.CAFE_BAZAR_PURCHASE_LIST:
                {
                    BazaarProductsResponse bazaarProductsResponse = MsgPack.Deserialize<BazaarProductsResponse>(ms);
                    handleShopItemsWSReq(bazaarProductsResponse);
                }
                break;
            case (int)WebSocketCommand.Command.GET_GOOGLE_PLAY_PRODUCTS:
                {
                    GooglePlayProductsResponse googlePlayProductsResponse = MsgPack.Deserialize<GooglePlayProductsResponse>(ms);
                    handleShopItemsWSReq(googlePlayProductsResponse);
                }
                break;
            // The same reply class serves both lists. The type string decides whether each row
            // shows the attacker's or the defender's name and avatar.
            case (int)WebSocketCommand.Command.ATTACKS_LIST:
                {
                    DefencesListResponse defencesListResponse = MsgPack.Deserialize<DefencesListResponse>(ms);
                    handleGetAttackMessagesWSReq("attack", defencesListResponse);
                }
                break;
            case (int)WebSocketCommand.Command.DEFENCES_LIST:
                {
                    DefencesListResponse defencesListResponse = MsgPack.Deserialize<DefencesListResponse>(ms);
                    handleGetAttackMessagesWSReq("defence", defencesListResponse);
                }
                break;
            case (int)WebSocketCommand.Command.CLAIM_MESSAGE:
                {
                    ClaimMessageResponse claimMessageResponse = MsgPack.Deserialize<ClaimMessageResponse>(ms);
                    handleClaimMessageWSReq(claimMessageResponse, args);
                }
                break;
            // Creating and upgrading a block both return new money, oil and used gem totals.
            case (int)WebSocketCommand.Command.CREATE_NEW_BLOCK:
            case (int)WebSocketCommand.Command.UPGRADE_BLOCK:
                {
                    DefaultPlayerMoneyOilGemUsedResponse defaultPlayerMoneyOilGemUsedResponse = MsgPack.Deserialize<DefaultPlayerMoneyOilGemUsedResponse>(ms);
                    handleUpdateBlockWSReq<DefaultPlayerMoneyOilGemUsedResponse>(defaultPlayerMoneyOilGemUsedResponse);
                }
                break;
            case (int)WebSocketCommand.Command.GET_DAILY_MISSIONS:
                {
                    DailyMissionResponse dailyMissionResponse = MsgPack.Deserialize<DailyMissionResponse>(ms);
                    handleGetMissionsWSReq(dailyMissionResponse);
                }
                break;
            case (int)WebSocketCommand.Command.GET_SHARDS:
                {
                    ShardResponse shardResponse = MsgPack.Deserialize<ShardResponse>(ms);
                    handleGetShardsWSReq(shardResponse);
                }
                break;
            case (int)WebSocketCommand.Command.GET_CHESTS:
                {
                    ChestsResponse chestsResponse = MsgPack.Deserialize<ChestsResponse>(ms);
                    handleGetChestsWSReq(chestsResponse);
                }
                break;
            // Both barracks kinds use one handler, which reads the barracks index from args[0].
            case (int)WebSocketCommand.Command.BARRACK_BUY_SLOT:
            case (int)WebSocketCommand.Command.OIL_BARRACK_BUY_SLOT:
                {
                    BuyBarracksSlotResponse buyBarracksSlot = MsgPack.Deserialize<BuyBarracksSlotResponse>(ms);
                    handleBuySlotWSReq(buyBarracksSlot, args);
                }
                break;
            case (int)WebSocketCommand.Command.PURCHASE_WORKER:
                {
                    DefaultPlayerGemUsedResponse defaultPlayerGemUsedResponse = MsgPack.Deserialize<DefaultPlayerGemUsedResponse>(ms);
                    handleBuyWorkerWSReq(defaultPlayerGemUsedResponse);
                }
                break;
            case (int)WebSocketCommand.Command.GET_BLOCKS:
                {
                    BlockListResponse blockListResponse = MsgPack.Deserialize<BlockListResponse>(ms);
                    handleGetBlocksWSReq(blockListResponse);
                }
                break;
            case (int)WebSocketCommand.Command.CANCEL_WEAPON_BUILD:
                {
                    RefundResponse refundResponse = MsgPack.Deserialize<RefundResponse>(ms);
                    handleCancellWeaponsWSReq(refundResponse);
                }
                break;
            case (int)WebSocketCommand.Command.UPGRADE_GOLD_MINE:
                {
                    UpgradeGoldMineResponse upgradeGoldMineResponse = MsgPack.Deserialize<UpgradeGoldMineResponse>(ms);
                    handleUpdateGoldMineWSReq(upgradeGoldMineResponse, args);
                }
                break;
            case (int)WebSocketCommand.Command.UPGRADE_BARRACK:
            case (int)WebSocketCommand.Command.UPGRADE_OIL_BARRACK:
                {
                    UpgradeBarrackResponse upgradeBarrackResponse = MsgPack.Deserialize<UpgradeBarrackResponse>(ms);
                    handleUpdateBarracksWSReq(upgradeBarrackResponse, args);
                }
                break;
            case (int)WebSocketCommand.Command.TOP_ATTACKERS:
                {
                    TopAttackersResponse topAttackersResponse = MsgPack.Deserialize<TopAttackersResponse>(ms);
                    handleGetTopsWSRequest("attack", topAttackersResponse);

                }break;
            case (int)WebSocketCommand.Command.TOP_DEFENDERS:
                {
                    TopDefendersResponse topDefendersResponse = MsgPack.Deserialize<TopDefendersResponse>(ms);
                    handleGetTopsWSRequest("defence", topDefendersResponse);

                }
                break;
            case (int)WebSocketCommand.Command.TOP_ROBBERS:
                {
                    TopRobbersResponse topRobbersResponse = MsgPack.Deserialize<TopRobbersResponse>(ms);
                    handleGetTopsWSRequest("rob", topRobbersResponse);
                }
                break;
            case (int)WebSocketCommand.Command.TOP_RATING_PLAYERS:
                {
                    TopRatingPlayersResponse topRatingPlayersResponse = MsgPack.Deserialize<TopRatingPlayersResponse>(ms);
                    handleGetTopsWSRequest("rank", topRatingPlayersResponse);

                }
                break;
            case (int)WebSocketCommand.Command.CREATE_BARRACK:
                {
                    CreateBarrackResponse createBarrackResponse = MsgPack.Deserialize<CreateBarrackResponse>(ms);
                    handleMakeBarracksWSReq(createBarrackResponse);
                }
                break;
            // Server time comes back as the message string, in milliseconds since 1970.
            case (int)WebSocketCommand.Command.GET_SERVER_TIME:
                {
                    DefaultResponse defaultResponse = MsgPack.Deserialize<DefaultResponse>(ms);
                    handleGetServerTime(defaultResponse);
                }
                break;
            case (int)WebSocketCommand.Command.LEAGUE_LEADER_BOARD_LIST:
                {
                    LeaderBoardListResponse leaderBoardListResponse = MsgPack.Deserialize<LeaderBoardListResponse>(ms);
                    handleGetLeaderBoardWSReq(leaderBoardListResponse);

                }
                break;
            // Answer to the version request sent from OnOpen. Its handler ends by requesting the
            // profile.
            case (int)WebSocketCommand.Command.CHECK_STATIC_DATA_VERSION:
                {
                    StaticDataVersionResponse response = MsgPack.Deserialize<StaticDataVersionResponse>(ms);
                    hanldeCheckVersionWSReq(response);
                }
                break;
            case (int)WebSocketCommand.Command.PURCHASE_SHIELD:
                {
                    PurchaseShieldResponse purchaseShieldResponse = MsgPack.Deserialize<PurchaseShieldResponse>(ms);
                    handleBuyShieldWSReq(purchaseShieldResponse);
                }
                break;
            case (int)WebSocketCommand.Command.GET_NEWS:
                {
                    NewsListResponse newsListResponse = MsgPack.Deserialize<NewsListResponse>(ms);
                    handleGetNewsWSReq(newsListResponse);
                }
                break;
            case (int)WebSocketCommand.Command.CREATE_GOLD_MINE:
                {
                    CreateGoldMineResponse createGoldMineResponse = MsgPack.Deserialize<CreateGoldMineResponse>(ms);
                    handleMakeGoldMineWSReq(createGoldMineResponse);
                }
                break;
            // CREATE_OIL_STORAGE is read as the oil-storage reply type and CREATE_GOLD_STORAGE as the
            // gold-storage type. Both go to the same generic handler, where args[0] chooses oil or
            // gold.
            case (int)WebSocketCommand.Command.CREATE_OIL_STORAGE:
                {
                    CreateOilStorageResponse createGoldStorageResponse = MsgPack.Deserialize<CreateOilStorageResponse>(ms);
                    handleMakeOilStorageWSReq(createGoldStorageResponse,args);
                }
                break;
            case (int)WebSocketCommand.Command.CREATE_OIL_BARRACK:
                {
                    CreateOilBarrackResponse createOilBarrackResponse = MsgPack.Deserialize<CreateOilBarrackResponse>(ms);
                    handleMakeOilBarracksWSReq(createOilBarrackResponse);
                }
                break;
            case (int)WebSocketCommand.Command.CREATE_ARMORY:
                {
                    CreateArmoryResponse createArmoryResponse = MsgPack.Deserialize<CreateArmoryResponse>(ms);
                    handleMakeArmoryWSReq(createArmoryResponse);
                }
                break;
            case (int)WebSocketCommand.Command.CREATE_LAB:
                {
                    CreateLabResponse createLabResponse = MsgPack.Deserialize<CreateLabResponse>(ms);
                    handleMakeLabWSReq(createLabResponse);
                }
                break;
            case (int)WebSocketCommand.Command.UPGRADE_ARMORY:
                {
                    UpgradeArmoryResponse upgradeArmoryResponse = MsgPack.Deserialize<UpgradeArmoryResponse>(ms);
                    handleUpdateArmoryWSReq(upgradeArmoryResponse);
                }
                break;
            case (int)WebSocketCommand.Command.UPGRADE_TOWN_HALL:
                {
                    UpgradeTownHallResponse upgradeTownHallResponse = MsgPack.Deserialize<UpgradeTownHallResponse>(ms);
                    handleUpdateTownHallWSReq(upgradeTownHallResponse);
                }
                break;
            case (int)WebSocketCommand.Command.UPGRADE_INVENTORY:
                {
                    UpgradeInventoryResponse upgradeInventoryResponse = MsgPack.Deserialize<UpgradeInventoryResponse>(ms);
                    handleUpdateInventoryWSReq(upgradeInventoryResponse);
                }
                break;
            case (int)WebSocketCommand.Command.CREATE_GOLD_STORAGE:
                {
                   CreateGoldStorageResponse createGoldStorageResponse = MsgPack.Deserialize<CreateGoldStorageResponse>(ms);
                   handleMakeOilStorageWSReq(createGoldStorageResponse,args);
                }
                break;
            case (int)WebSocketCommand.Command.CREATE_OIL_DRILL:
                {
                    CreateOilDrillResponse createOilDrillResponse = MsgPack.Deserialize<CreateOilDrillResponse>(ms);
                    handleMakeOilDrillWSReq(createOilDrillResponse);
                }
                break;
            case (int)WebSocketCommand.Command.UPGRADE_OIL_DRILL:
                {
                    UpgradeOilDrillResponse upgradeOilDrillResponse = MsgPack.Deserialize<UpgradeOilDrillResponse>(ms);
                    handleUpdateOilDrillWSReq(upgradeOilDrillResponse, args);
                }
                break;
            case (int)WebSocketCommand.Command.UPGRADE_OIL_STORAGE:
                {
                    UpgradeOilStorageResponse upgradeOilStorageResponse = MsgPack.Deserialize<UpgradeOilStorageResponse>(ms);
                    handleUpdateOilStorageWSReq(upgradeOilStorageResponse, args);
                }
                break;
            case (int)WebSocketCommand.Command.UPGRADE_LAB:
                {
                    UpgradeLabResponse upgradeLabResponse = MsgPack.Deserialize<UpgradeLabResponse>(ms);
                    handleUpdateLabWSReq(upgradeLabResponse);

                }
                break;
            case (int)WebSocketCommand.Command.UPGRADE_GOLD_STORAGE:
                {
                    UpgradeGoldStorageResponse upgradeGoldStorageResponse = MsgPack.Deserialize<UpgradeGoldStorageResponse>(ms);
                    handleUpdateGoldStorageWSReq(upgradeGoldStorageResponse, args);
                }
                break;
            case (int)WebSocketCommand.Command.GET_TICKETS:
                {
                    TicketsListResponse getInventoryTicketsResponse = MsgPack.Deserialize<TicketsListResponse>(ms);
                    handleGetTicketsWSReq(getInventoryTicketsResponse);
                }
                break;
            // Ticket use and ad time reduction share one reply. The bools at args[3] to args[6]
            // are checked in order, so the first true one picks the handler; if all four are
            // false, the plain resource ticket handler runs. Requests for these commands must send
            // at least seven args.
            case (int)WebSocketCommand.Command.USE_TICKET:
            case (int)WebSocketCommand.Command.DECREASE_TIME_WITH_ADS:
                {
                    UseTicketResponse useTicketResponse = MsgPack.Deserialize<UseTicketResponse>(ms);
                    bool useTicketForBooster = (bool)args[3];
                    bool useTicketForWeaponss = (bool)args[4];
                    bool useTicketForUpdate = (bool)args[5];
                    bool useTicketForLab = (bool)args[6];
                    if(useTicketForBooster)
                        handleUseBoostTicketWSReq(useTicketResponse, args);
                    else if (useTicketForWeaponss)
                        handleUseTicketForBuildWeaponWSReq(useTicketResponse);
                    else if (useTicketForUpdate)
                        handleUseTicketForUpdateWSReq(useTicketResponse, args);
                    else if (useTicketForLab)
                        handleUseTicketInLabWSReq(useTicketResponse, args);
                    else
                        handleUseTicketWSReq(useTicketResponse);
                }
                break;
            // Revenge scouting and normal matchmaking share one handler, which is always told a
            // match was found; args[0] says whether it is a revenge.
            case (int)WebSocketCommand.Command.FIND_MATCH:
            case (int)WebSocketCommand.Command.SCOUT_FOR_REVENGE:
                {
                    FindMatchResponse matchResponse = MsgPack.Deserialize<FindMatchResponse>(ms);
                    handleMatchMakingWSReq(matchResponse, true, args);
                }
                break;
            // A single leaderboard entry reply opens a visit to that player's castle.
            case (int)WebSocketCommand.Command.LEADER_BOARD_ITEM:
                {
                    LeaderBoardItemResponse onlineVisitResponse = MsgPack.Deserialize<LeaderBoardItemResponse>(ms);
                    handleGetVisitWSReq(onlineVisitResponse);
                }
                break;
            case (int)WebSocketCommand.Command.START_BATTLE:
                {
                    StartBattleResponse startBattleResponse = MsgPack.Deserialize<StartBattleResponse>(ms);
                    handleStartBatleWSReq(startBattleResponse);
                }
                break;
            case (int)WebSocketCommand.Command.END_BATTLE:
                {
                    FinishBattleResponse finishBattleResponse = MsgPack.Deserialize<FinishBattleResponse>(ms);
                    handleEndBattleWSReq(finishBattleResponse);
                }break;
            // Material research and weapon research share one reply and handler. args[0] and
            // args[1] tell the handler which kind it is and which item.
            case (int)WebSocketCommand.Command.RESEARCH_MATERIAL:
                {
                    MaterialUpgradeResponse l_materialUpgradeResponse = MsgPack.Deserialize<MaterialUpgradeResponse>(ms);
                    handleInLabUpdateWSReq(l_materialUpgradeResponse, args);
                }
                break;

            case (int)WebSocketCommand.Command.RESEARCH_WEAPON:
                {
                    MaterialUpgradeResponse l_materialUpgradeResponse = MsgPack.Deserialize<MaterialUpgradeResponse>(ms);
                    handleInLabUpdateWSReq(l_materialUpgradeResponse, args);
                }
                break;
            // A weapon queue reply rebuilds build queue 0 from the JSON queue string inside it.
            case (int)WebSocketCommand.Command.PROCESS_WEAPON_QUEUE:
                {
                    WeaponQueueProcessResponse wProcessResponse = MsgPack.Deserialize<WeaponQueueProcessResponse>(ms);
                    handleMakeWeaponsRequest(wProcessResponse,args);
                }break;
            case (int)WebSocketCommand.Command.GET_WEAPON_LIST:
                {
                    WeaponsListResponse weaponsListResponse = MsgPack.Deserialize<WeaponsListResponse>(ms);
                    handleGetWeaponWSReq(weaponsListResponse);
                }break;
            // Castle save replies carry nothing this class reads, so no typed deserialization is
            // done.
            case (int)WebSocketCommand.Command.UPDATE_CASTLE_INFORMATION:
                {
                    handleSaveCastleWSReq();
                } break;
        }
    }
	
    /// <summary>
    /// Ignores the reply body. The avatar id comes from args[0], the selection panel closes, and
    /// GameManager records the new avatar before the UI refreshes.
    /// </summary>
    void handleSelectPlayerAvatarWSReq(DefaultResponse defaultResponse, object[] args)
    {
        int avatarId = (int)args[0];
        GameObject.Find("InterfaceManager").GetComponent<displayMenu>().hideAvatarsForSelect();
        GameManager.Instance.avatarId = avatarId;
        GameManager.Instance.updateUiNumbers();
    }
    /// <summary>
    /// Finishes an upgrade paid with gems. usedGem from the reply is added to gemsUsed, and
    /// ResultHandler sets the timer of the building at index args[0] and type args[1] to 0.
    /// </summary>
    public void handleFinishBuildingUpgradeWSReq(DefaultPlayerGemUsedResponse obj, object[] args)
    {
        int index = (int)args[0];
        BuildingHandler.BuildingTypes type = (BuildingHandler.BuildingTypes)args[1];
        GameManager gameManager = GameManager.Instance;
        // The typed reply is turned into JSON with LitJson and decoded back into a Hashtable, so
        // fields can be read by name. Many handlers below do the same, and their unboxing casts
        // throw if a field is missing or holds a different boxed type.
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        // Added rather than assigned, unlike the playerUsedGem totals that other handlers copy
        // straight onto gemsUsed.
        GameManager.Instance.gemsUsed += (int)objData["usedGem"];
        ResultHandler.SetBuildingTimerByTypeAndIndex(type, index, 0);
        GameManager.Instance.updateUiNumbers();
    }
    /// <summary>
    /// Starts a lab upgrade locally. It gives one worker the job, sets labTimer to the static build
    /// time of nextLevel, copies money and used gems, marks the lab as updating and refreshes the
    /// building states and UI.
    /// </summary>
    void handleUpdateLabWSReq(UpgradeLabResponse obj)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        WorkerManager.Instance.setWorkForWorker();
        // The timer comes from the static table row for nextLevel, not from a server end time, so
        // it counts the full build time from the moment the reply is handled.
        gameManager.labTimer = PatchManager.Instance.labSDs[(int)objData["nextLevel"]].buildTime;
        gameManager.currentGold = (int)objData["playerNewMoney"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.lab][0] = true;
        gameManager.UpdateBuildingStates();
        gameManager.updateUiNumbers();
    }

	/// <summary>
	/// Applies a cancelled weapon queue. Money and oil are copied from the refund reply, a fixed
	/// toast is shown without the IsRTL choice used elsewhere, and the weapon list is fetched
	/// again.
	/// </summary>
	void handleCancellWeaponsWSReq(RefundResponse obj)
	{
		GameManager gameManager = GameManager.Instance;
		Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
		gameManager.currentGold = (int)objData["playerMoney"];
		gameManager.currentOil = (int)objData["playerOil"];
		gameManager.showToast("صف ساخت اسلحه لغو شد", false);
		gameManager.updateUiNumbers();
		// Started on GameManager rather than on this component, so the coroutine is tied to
		// GameManager's lifetime.
		GameManager.Instance.StartCoroutine(GameManager.Instance.sendGetWeaponsRequest());
	}
   
    /// <summary>
    /// Completes queue args[0] at once. It copies used gems, raises XP, moves every queued weapon
    /// into the inventory, empties the queue, rebuilds the build list and queue UI, and asks for
    /// daily missions again.
    /// </summary>
    void handleFinishWeaponBuildWSReq(FinishAllWeaponsBuildResponse obj, object[] args)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        int queueNumber = (int)args[0];
          gameManager.gemsUsed = (int)objData["playerUsedGem"];
        // Raises XP by the server's new XP minus the local XP, never by less than 0. For example,
        // local 120 and server 150 adds 30; a server value of 100 adds 0.
        gameManager.increaseXP(Mathf.Max(0,-GameManager.Instance.xp + obj.playerNewXp), true);
        WeaponManager.Instance.buildTimers[queueNumber] = -1;
        // Each queue entry is a pair of weapon type and count. Every pair goes into the inventory
        // before Clear empties the queue.
        for (int i = 0; i < WeaponManager.Instance.buildQueue[queueNumber].Count; i++)
        {
            WeaponManager.Instance.addWeaponToInventory(WeaponManager.Instance.buildQueue[queueNumber][i].Item1, WeaponManager.Instance.buildQueue[queueNumber][i].Item2);
        }
        WeaponManager.Instance.buildQueue[queueNumber].Clear();
        WeaponManager.Instance.makeWeaponListForBuild(queueNumber);
        WeaponManager.Instance.makeWeaponQueueUi(queueNumber);
        gameManager.updateUiNumbers();
        gameManager.sendGetDailyMissionsRequest();
    }

    void handleGetBlocksWSReq(BlockListResponse blockListResponse)
    {
        // The whole block list goes to the BlockForgeHandler singleton.
        BlockForgeHandler.Instance.insertBlocks(blockListResponse);
    }

    void handleGetShardsWSReq(ShardResponse shardResponse)
    {
        // Finds the Forgery object by name on each call, unlike handleGetBlocksWSReq, which uses
        // BlockForgeHandler.Instance. The object must be in the scene.
        BlockForgeHandler blockForgeHandler = GameObject.Find("Forgery").GetComponent<BlockForgeHandler>();
        blockForgeHandler.importShardsInForgery(shardResponse.shard);
    }

    void RequestQueueHandler()
    {
        if(requestsList.Count > 0)
        {
               
        }
    }
    /// <summary>
    /// Main-thread pump called every 0.1 s. It reacts to the three connection flags, then takes at
    /// most one queued reply and dispatches it. Handling one reply per tick means a burst of ten
    /// replies takes about a second to work through.
    /// </summary>
    void Logger()
    {
        // Repeats on every tick while the flag stays set, so maintenance is set and the close
        // dialog is shown again each time.
        if (anotherSessionOpened)
        {
            GameManager.Instance.maintenace = true;
            GameManager.Instance.showCloseDialogWithText(LanguageManager.Instance.IsRTL()?PersianParser.FixedPersian("دستگاه دیگری با حساب شما وارد بازی شده است"):"Another device is logged in with your account!");
        }
        // Also repeats every tick: the online dialog object is found by name and asked to show
        // itself while inactivity stays true.
        if (inactivity)
        {
            GameObject.Find("onlineDialog").GetComponent<yesNoHandler>().ShowOnlineDialog();
        }
        // While disconnected and not retrying, each tick adds one to disconnect_time and starts
        // another internet toast coroutine on this component.
        if (!connected && !retrying)
        {
            disconnect_time++;
            StartCoroutine(GameManager.Instance.showToastInternet());
        }
        byte[] message = null;
        // The lock is held only for the dequeue, so the parsing below does not stop the socket
        // handler from queueing new bytes.
        lock (logMessage)
        {
            if (logMessage.Count > 0)
                message = logMessage.Dequeue();
        }
        if (message != null)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(message, 0, message.Length);
            ms.Position = 0;
            // The dispatcher builds its own stream from the byte array, so it is given the bytes
            // directly.
            wsResponseDispatcher(message);

        }
    }

    /// <summary>
    /// Sends PatchManager's local static-data versions, then a server time request. Both go
    /// straight to ws.Send without an entry in requestsList, so their replies reach the switch with
    /// args null. hanldeCheckVersionWSReq saves only the sections that come back non-null.
    /// </summary>
    void sendCheckVersionWSReq()
    {
        CheckVersionRequest checkVersionRequest = new CheckVersionRequest();
        checkVersionRequest.command = (int)WebSocketCommand.Command.CHECK_STATIC_DATA_VERSION;
        // Uses the current messageToken without adding 2, unlike ConvertToMsgPckAndSend.
        checkVersionRequest.wsMessageId = messageToken;
        checkVersionRequest.blockVersion = PatchManager.getBlockVer();
        checkVersionRequest.buildingVersion = PatchManager.getBuildingVer();
        checkVersionRequest.leagueVersion = PatchManager.getLeagueVer();
        checkVersionRequest.materialVersion = PatchManager.getMaterialVer();
        checkVersionRequest.vipVersion = PatchManager.getVIPVer();
        checkVersionRequest.weaponVersion = PatchManager.getWeaponVer();
        // The reward version is sent as 0 while every other version comes from PatchManager.
        checkVersionRequest.rewardVersion = 0;
        checkVersionRequest.sendTime = GetTimeStampInMillis();
        checkVersionRequest.avatarVersion = PatchManager.getAvatarVer();
        checkVersionRequest.questVersion = PatchManager.getQuestVer();

        System.IO.MemoryStream ms = new System.IO.MemoryStream();


        // Packed with SuppressTypeInformation, unlike the false option ConvertToMsgPckAndSend
        // passes.
        MsgPack.Serialize(checkVersionRequest, ms, SerializationOptions.SuppressTypeInformation);
        ws.Send(ms.GetBuffer());

        // The time request sets only its command; no token or send time is stamped on it.
        GeneralWebSocketMessage getTimeReq = new GeneralWebSocketMessage();
        getTimeReq.command = (int)WebSocketCommand.Command.GET_SERVER_TIME;
        System.IO.MemoryStream ms2 = new System.IO.MemoryStream();
        MsgPack.Serialize(getTimeReq, ms2, SerializationOptions.SuppressTypeInformation);
        ws.Send(ms2.GetBuffer());
    }

    /// <summary>
    /// For each static-data section in the reply, saves it as JSON in its own patch file and stores
    /// the new version number. A null section means the local data is already current and stays as
    /// it is. After the nine checks, PatchManager initializes and the profile request continues the
    /// login chain.
    /// </summary>
    void hanldeCheckVersionWSReq(StaticDataVersionResponse obj)
    {
        StaticDataBuildingResponse buildingR = obj.staticDataBuildingResponse;
        if (buildingR != null)
        {
            // The version is stored after the file is saved, so if savePatchFile throws, the old
            // version stays recorded. The same order is kept for every section below.
            PatchManager.savePatchFile(obj.buildingVer, JsonMapper.ToJson(buildingR), "buildingPatch");
            PatchManager.setBuildingVer(obj.buildingVer);
        }
        StaticDataWeaponResponse weaponR = obj.staticDataWeaponResponse;
        if (weaponR != null)
        {
            PatchManager.savePatchFile(obj.weaponVersion, JsonMapper.ToJson(weaponR), "weaponPatch");
            PatchManager.setWeaponVer(obj.weaponVersion);
        }
        StaticDataLeagueResponse leagueR = obj.staticDataLeagueResponse;
        if (leagueR != null)
        {
            PatchManager.savePatchFile(obj.leagueVersion, JsonMapper.ToJson(leagueR), "leaguePatch");
            PatchManager.setLeagueVer(obj.leagueVersion);
        }
        StaticDataMaterialResponse materialR = obj.staticDataMaterialResponse;
        if (materialR != null)
        {
            PatchManager.savePatchFile(obj.materialVersion, JsonMapper.ToJson(materialR), "materialPatch");
            PatchManager.setMaterialVer(obj.materialVersion);
        }
        StaticDataQuestResponse questR = obj.staticDataQuestResponse;
        if (questR != null)
        {
            PatchManager.savePatchFile(obj.questVersion, JsonMapper.ToJson(questR), "questPatch");
            PatchManager.setQuestVer(obj.questVersion);
        }
        StaticDataVIPResponse vipR = obj.staticDataVIPResponse;
        if (vipR != null)
        {
            PatchManager.savePatchFile(obj.vipVersion, JsonMapper.ToJson(vipR), "vipPatch");
            PatchManager.setVIPVer(obj.vipVersion);
        }
       StaticDataAvatarResponse avatarR = obj.staticDataAvatarResponse;
        if(avatarR!=null)
        {
            PatchManager.savePatchFile(obj.avatarVersion, JsonMapper.ToJson(avatarR), "avatarPatch");
            PatchManager.setAvatarVer(obj.avatarVersion);
        } 
        StaticDataRewardResponse rewardR = obj.staticDataRewardResponse;
        if (rewardR != null)
        {
            PatchManager.savePatchFile(obj.rewardVersion, JsonMapper.ToJson(rewardR), "rewardPatch");
            PatchManager.setRewardVer(obj.rewardVersion);
        }
        StaticDataBlockResponse blockR = obj.staticDataBlockResponse;
        if (blockR != null)
        {
            PatchManager.savePatchFile(obj.blockVersion, JsonMapper.ToJson(blockR), "blockPatch");
            PatchManager.setBlockVer(obj.blockVersion);
        }

        // Called only after every section has been handled, so it runs with whatever patch files
        // are now on disk.
        PatchManager.Instance.InitiationTime();
        Debug.Log("finish updateChecking and get profile");
        GameManager.Instance.sendGetProfileRequest();
    }
	/// <summary>
	/// Rebuilds the daily mission list from the reply and clears MissionsHandler's reset flag. It
	/// then requests messages, so mission reward messages can be attached to the new missions.
	/// </summary>
	public void handleGetMissionsWSReq(DailyMissionResponse obj)
    {
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        MissionsHandler.Instance.reseting = false;
        ArrayList missions = objData["dailyMissions"] as ArrayList;
        int DailyMissionCount = (int)objData["dailyMissionCount"];
        // The timer is passed as -1. Only the full profile handler works out a real next-mission
        // time.
        int DailyMissionTimer = -1;
        GameManager.Instance.initiateMissions(missions, DailyMissionCount, DailyMissionTimer, obj.missionsRenewCost);
        GameManager.Instance.sendGetMessagesRequest("messages");
    }

    /// <summary>
    /// Copies money, used gems and oil from the reply and refreshes the UI.
    /// </summary>
    public void handleUpdateBlockWSReq <T>(DefaultPlayerMoneyOilGemUsedResponse obj)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        gameManager.currentGold = (int)objData["playerNewMoney"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.currentOil = (int)objData["playerNewOil"];
        GameManager.Instance.updateUiNumbers();
    }
    /// <summary>
    /// Loads the player's state from a profile reply. With lite, only basic numbers, workers and XP
    /// are set before it returns. A full profile also sets timers, rewards, missions, the shield,
    /// every building in town, blocks, achievements, single-player data and tickets, then starts
    /// the follow-up requests. T is the reply class used to serialize obj for the Hashtable.
    /// </summary>
    public void handleGetProfileWSReq<T>(object obj, bool lite)
    {
        GameManager gameManager = GameManager.Instance;
        // totalLoot is read from the typed object and overwritten with 9 before the JSON round
        // trip. gameManager.totalLoot later gets the saved value, not the one in objData.
        long tmpL = 0;
        if (!lite)
        {
            tmpL = ((PlayerProfileResponse)obj).totalLoot;
            ((PlayerProfileResponse)obj).totalLoot = 9;
        }
        else
        {
            tmpL = ((LitePlayerProfileResponse)obj).totalLoot;
            ((LitePlayerProfileResponse)obj).totalLoot = 9;
        }
        // The cast to T decides which class JsonMapper serializes, so T must match the lite flag.
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson((T)obj)) as Hashtable;
        string toPrint = JsonMapper.ToJson((T)obj);
        // objData must contain status; the profile is applied only when it equals okay, and any
        // other status leaves the local state untouched.
        if (objData != null && objData["status"].Equals("okay"))
        {
            gameManager.avatarId = (int)objData["avatarId"];
            gameManager.playerId = (int)objData["id"];
            gameManager.currentGold = (int)objData["money"];
            gameManager.currentOil = (int)objData["oil"];
            RewardManager.Instance.leagueLevel = (int)objData["leagueLevel"];
            gameManager.currentLevel = (int)objData["level"];
            // A full profile assigns xp directly. A lite profile passes the difference to
            // increaseXP instead of assigning it.
            if (!lite)
                gameManager.xp = (int)objData["xp"];
            else
            {
                int workerCount = (int)objData["maxWorkerCount"];
                WorkerManager.Instance.setWorkers(workerCount);
                int busy = (int)objData["busyWorkerCount"];
                // Free workers are the maximum minus the busy ones; for example 3 maximum and 1
                // busy leaves 2 free.
                WorkerManager.Instance.setWorkersCondition(workerCount - busy);
                gameManager.increaseXP((int)objData["xp"] - gameManager.xp, true);
            }
            gameManager.totalRating = (int)objData["rating"];
            gameManager.totalGamePlayed = (int)objData["totalGamesPlayed"];
            gameManager.gemsPurchased = (int)objData["gemsPurchased"];
            gameManager.gemsUsed = (int)objData["gemsUsed"];
            gameManager.advisingCode = (string)objData["advisingCode"];
            gameManager.winDefences = (int)objData["winDefences"];
            gameManager.nickName = (string)objData["nickName"];
            gameManager.email = (string)objData["email"];
            gameManager.totalLoot = tmpL;
            gameManager.winAttacks = (int)objData["totalWins"];
            gameManager.leagueLevel = (int)objData["leagueLevel"];
            gameManager.vipLevel = (int)objData["vipLevel"];
            gameManager.vipGemUsed = (int)objData["vipGemUsed"];
            // The server's locale becomes the language preference and is saved at once.
            PlayerPrefs.SetString("language", (string)objData["locale"]);
            PlayerPrefs.Save();
            // Lite profiles stop here after refreshing the UI, so nothing below runs for them.
            if (lite)
            {
                gameManager.updateUiNumbers();
                return;
            }
            gameManager.vasCounter = (int)objData["vasCounter"];
            gameManager.vasRewardAvailable = (bool)objData["vasRewardAvailable"];
            gameManager.vasSubscribed = (bool)objData["vasSubscribed"];
            ResultHandler.checkPurchases(gameManager);

            bool questEnable = (bool)objData["questsEnabled"];
            if(!questEnable)
            {
                // The quest button is hidden by scaling it to zero, not by deactivating it.
                GameManager.Instance.questButton.transform.localScale = Vector3.zero;
            }

            // Server times are in milliseconds. Dividing by 1000 and subtracting the
            // server-aligned clock gives seconds left: an end time of 1,000,060,000 ms against
            // GetTimeStamp 1,000,000 gives 60.
            gameManager.dailyMissionsTimer = (int)((long)objData["dailyLoginRewardsResetTime"] / 1000 - GetTimeStamp());
            // The league countdown gets 60 extra seconds on top of the remaining time.
            RewardManager.Instance.leagueTimer = 60 + (int)((long)objData["weekLeagueEndTime"] / 1000 - GetTimeStamp());
            RewardManager.Instance.loginAvailabe = (bool)objData["starterDailyLoginAwardAvailable"];
            RewardManager.Instance.loginAvailableInt = (int)objData["starterDailyLoginCounter"];

            // The unboxing cast throws if the field is missing or is not a long; the catch then
            // sets the reward timer to 0.
            try
            {
                long tem = (long)objData["starterDailyLoginNextAwardTime"];
                tem /= 1000;
                tem -= GetTimeStamp();
                RewardManager.Instance.nextLoginAvailabletime = (int)tem;
                RewardManager.Instance.timer = Time.time;
            }
            catch (Exception)
            {
                RewardManager.Instance.timer = 0;
            }
            // When the starter reward is not available and its counter has reached 8, the
            // seven-day login button object is destroyed.
            if (!RewardManager.Instance.loginAvailabe && RewardManager.Instance.loginAvailableInt == 8)
            {
                Destroy(GameObject.Find("sevenDayLoginRewardUiButton"));
            }
            // This class only ever clears offerAvailable, here and after the matching purchase; it
            // never sets it true.
            if (!(bool)objData["specialPurchaseAvailable"])
            {
                gameManager.offerAvailable = false;
            }
            List<RewardManager.Reward> rewardList = RewardManager.Instance.fillRewardListFromPatchManager();

            int dailyLoginCounter = (int)objData["dailyLoginCounter"];
            bool dailyLoginAvailable = (bool)objData["dailyLoginAwardAvailable"];
            // Rewards from index dailyLoginCounter onward are marked future. With a counter of 3
            // and 30 rewards, items 3 to 29 become future and items 0 to 2 keep the state
            // fillRewardListFromPatchManager gave them.
            for (int i = dailyLoginCounter; i < rewardList.Count; i++)
                rewardList[i].available = RewardManager.RewardIndex.future;
            if (dailyLoginAvailable)
            {
                // The available reward is counter minus 1, clamped at 0. A counter of 3 makes item
                // 2 available and a counter of 0 makes item 0 available.
                rewardList[Mathf.Max(0, dailyLoginCounter - 1)].available = RewardManager.RewardIndex.available;
                RewardManager.Instance.dailyLoginRewardAvailable = true;
            }
            RewardManager.Instance.prepare((int)objData["lastDayOfMonth"]);
            try
            {
                // Same conversion as the other timers; the catch sets the monthly timer to 0 when
                // the field is missing or of another type.
                long timertemp = (long)objData["dailyLoginNextAwardTime"]/1000 - GetTimeStamp();
                RewardManager.Instance.nextMonthlyRewardTimer = (int)timertemp;
            }
            catch (Exception)
            {
                RewardManager.Instance.nextMonthlyRewardTimer = 0;
            }
            // DailyMissionTimer stays -1 when nextMissionAvailableTime is missing or not a long,
            // because the catch below is empty.
            ArrayList missions = objData["dailyMissions"] as ArrayList;
            int DailyMissionCount = (int)objData["dailyMissionCount"];
            int DailyMissionTimer = -1;
            try
            {
                DailyMissionTimer = (int)((long)objData["nextMissionAvailableTime"] / 1000 - GetTimeStamp());
            }catch(Exception)
            {

            }

            // Missions are set up only when the count is positive, and this path passes 100 as the
            // renew cost.
            if(DailyMissionCount > 0)
            {
                gameManager.initiateMissions(missions, DailyMissionCount, DailyMissionTimer, 100);
            }
            // shield must be present. Its inShield and inCoolDown flags each choose between the
            // seconds left to the matching end time and 0.
            Hashtable shield = (Hashtable)objData["shield"];
            if ((bool)shield["inShield"])
            {
                gameManager.shieldTimer = (int)((long)shield["endTime"] / 1000 - GetTimeStamp());
            }else
            {
                gameManager.shieldTimer = 0;
            }

            if ((bool)shield["inCoolDown"])
            {
                gameManager.coolDownTimer = (int)((long)shield["coolDownEndTime"] / 1000 - GetTimeStamp());
            }else
            {
                gameManager.coolDownTimer = 0;
            }
            //Castle!!
            Hashtable town = (Hashtable)objData["town"];
            // town must be present; its id, workers and building lists are read from it below.
            gameManager.townId = (int)town["id"];

            // A full profile takes worker counts from town, while a lite profile reads them from
            // the top level.
            int workerCount1 = (int)town["maxWorkerCount"];
            WorkerManager.Instance.setWorkers(workerCount1);
            int busy1 = (int)town["busyWorkerCount"];
            WorkerManager.Instance.setWorkersCondition(workerCount1 - busy1);
                
            //Town Halls
            ArrayList townHalls = (ArrayList)town["townHalls"];
            // Only the first town hall is used, and its location is set to 0.
            if (townHalls != null)
            {
                Hashtable item = townHalls[0] as Hashtable;
                Hashtable current = item["current"] as Hashtable;
                Hashtable upgrff = item["upgrade"] as Hashtable;
                gameManager.townHallLevel = (int)current["level"];
                gameManager.townHallLocation = 0;
                gameManager.townHallId = (int)current["id"];
                gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.townHall][0] = (bool)current["updating"];
                if (gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.townHall][0])
                {
                    // Upgrade timers get 2 seconds on top of the remaining time. The same +2
                    // appears for every building type below.
                    gameManager.townHallTimer = (int)((long)upgrff["endTime"] / 1000 - GetTimeStamp()) + 2;
                    Debug.Log(upgrff["endTime"]);
                    Debug.Log(upgrff["endTime"]);
                }
            }
                
            //Barracks
            ArrayList barracks = (ArrayList)town["barracks"];
            // Barracks, gold mines, storages, drills and oil barracks are indexed by list
            // position, so each GameManager array must be at least as long as its list.
            if (barracks != null)
            {
                for (int i = 0; i < barracks.Count; i++)
                {
                    Hashtable item = barracks[i] as Hashtable;
                    Hashtable current = item["current"] as Hashtable;
                    gameManager.BarracksLevel[i] = (int)current["level"];
                    gameManager.barracksId[i] = (int)current["id"];
                    // Each barracks is given 7 slots here, whatever the reply says.
                    gameManager.slotCount[i] = 7;
                    gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.barracks][i] = (bool)current["updating"];

                    if (gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.barracks][i])
                    {
                        Hashtable tempHashTable = item["upgrade"] as Hashtable;
                        // Only read when updating is true, so upgrade may be missing for barracks
                        // that are not updating.
                        gameManager.barracksTimer[i] = (int)((long)tempHashTable["endTime"] / 1000 - GetTimeStamp()) + 2;
                            
                    }
                }
            }

            ArrayList labs = (ArrayList)town["labs"];
            if (labs != null)
            {
                // For labs and armories, the level, id and location are single fields set for each
                // item in turn, so with more than one item the last one wins; the updating flag
                // always goes to slot 0.
                for (int i = 0; i < labs.Count; i++)
                {
                    Hashtable item = labs[i] as Hashtable;
                    Hashtable current = item["current"] as Hashtable;
                    Hashtable upgrff = item["upgrade"] as Hashtable;
                    gameManager.LabLevel = (int)current["level"];
                    gameManager.labLocation = 0;
                    gameManager.labId = (int)current["id"];
                    gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.lab][0] = (bool)current["updating"];
                    if (gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.lab][0])
                    {
                        gameManager.labTimer = (int)((long)upgrff["endTime"] / 1000 - GetTimeStamp()) + 2;
                    }
                }
            }

            ArrayList armories = (ArrayList)town["armories"];
            if (armories != null)
            {
                for (int i = 0; i < armories.Count; i++)
                {
                    Hashtable item = armories[i] as Hashtable;
                    Hashtable current = item["current"] as Hashtable;
                    Hashtable upgrff = item["upgrade"] as Hashtable;
                    gameManager.ArmoryLevel = (int)current["level"];
                    gameManager.armoryLocation = 0;
                    gameManager.ArmoryId = (int)current["id"];
                    gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.armory][0] = (bool)current["updating"];
                    if (gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.armory][0])
                    {
                        gameManager.ArmoryTimer = (int)((long)upgrff["endTime"] / 1000 - GetTimeStamp()) + 2;
                    }
                }
            }

            ArrayList goldMines = (ArrayList)town["goldMines"];
            if (goldMines != null)
            {
                for (int i = 0; i < goldMines.Count; i++)
                {
                    Hashtable item = goldMines[i] as Hashtable;
                    Hashtable current = item["current"] as Hashtable;
                    Hashtable upgrff = item["upgrade"] as Hashtable;
                    gameManager.GoldMineLevels[i] = (int)current["level"];
                    gameManager.GoldMineId[i] = (int)current["id"];
                    gameManager.MineBoosting[i] = (bool)current["boosted"];
                        
                    if (gameManager.MineBoosting[i])
                    {
                        // Boost length in seconds is end minus start divided by 1000; 3,600,000 ms
                        // gives 3600. The remaining time uses the server-aligned clock, like the
                        // upgrade timers.
                        gameManager.goldMineBoostTimerMax[i] = (int)(((long)item["boostEnd"] - (long)item["boostStart"])/ 1000);
                        gameManager.goldMineBoostTimer[i] = (int)((long)item["boostEnd"] / 1000 - GetTimeStamp());
                    }

                    gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.goldMine][i] = (bool)current["updating"];
                    if (gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.goldMine][i])
                    {
                        gameManager.goldMineTimer[i] = (int)((long)upgrff["endTime"] / 1000 - GetTimeStamp()) + 2;
                    }
                }
            }

            ArrayList goldStorages = (ArrayList)town["goldStorage"];
            if (goldStorages != null)
            {
                for (int i = 0; i < goldStorages.Count; i++)
                {
                    Hashtable item = goldStorages[i] as Hashtable;
                    Hashtable current = item["current"] as Hashtable;
                    Hashtable upgrff = item["upgrade"] as Hashtable;
                    gameManager.GoldStorageLevels[i] = (int)current["level"];
                    gameManager.GoldStorageId[i] = (int)current["id"];
                    gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.goldStorage][i] = (bool)current["updating"];

                    if (gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.goldStorage][i])
                    {
                        gameManager.goldStorageTimer[i] = (int)((long)upgrff["endTime"] / 1000 - GetTimeStamp()) + 2;
                    }
                }
            }

            ArrayList oilStorages = (ArrayList)town["oilStorage"];
            if (oilStorages != null)
            {
                for (int i = 0; i < oilStorages.Count; i++)
                {
                    Hashtable item = oilStorages[i] as Hashtable;
                    Hashtable current = item["current"] as Hashtable;
                    Hashtable upgrff = item["upgrade"] as Hashtable;
                    gameManager.OilStorageLevels[i] = (int)current["level"];
                    gameManager.OilStorageId[i] = (int)current["id"];
                    gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.oilStorage][i] = (bool)current["updating"];

                    if (gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.oilStorage][i])
                    {
                        gameManager.oilStorageTimer[i] = (int)((long)upgrff["endTime"] / 1000 - GetTimeStamp()) + 2;
                    }
                }
            }

            ArrayList oilDrills = (ArrayList)town["oilDrills"];
            if (oilDrills != null)
            {
                for (int i = 0; i < oilDrills.Count; i++)
                {
                    Hashtable item = oilDrills[i] as Hashtable;
                    Hashtable current = item["current"] as Hashtable;
                    Hashtable upgrff = item["upgrade"] as Hashtable;
                    gameManager.OilDrillLevels[i] = (int)current["level"];
                    gameManager.OilDrillId[i] = (int)current["id"];
                    gameManager.DrillBossting[i] = (bool)current["boosted"];
                    
                    if (gameManager.DrillBossting[i])
                    {
                        // Same boost arithmetic as for the gold mines, stored in the drill arrays.
                        gameManager.DrillBoostTimerMax[i] = (int)(((long)item["boostEnd"] - (long)item["boostStart"])/ 1000);
                        gameManager.DrillBoostTimer[i] = (int)((long)item["boostEnd"] / 1000 - GetTimeStamp());
                    }
                    gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.oilDrill][i] = (bool)current["updating"];
                    if (gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.oilDrill][i])
                    {
                        gameManager.OilDrillTimer[i] = (int)((long)upgrff["endTime"] / 1000 - GetTimeStamp()) + 2;
                    }
                }
            }

                
            ArrayList oilBarracks = (ArrayList)town["oilBarracks"];
            if (oilBarracks != null)
            {
                for (int i = 0; i < oilBarracks.Count; i++)
                {
                    Hashtable item = oilBarracks[i] as Hashtable;
                    Hashtable current = item["current"] as Hashtable;
                    Hashtable upgrff = item["upgrade"] as Hashtable;
                    gameManager.oilBarracksLevel[i] = (int)current["level"];
                    gameManager.oilBarracksId[i] = (int)current["id"];
                    gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.oilBarracks][i] = (bool)current["updating"];
                    if (gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.oilBarracks][i])
                    {
                        gameManager.oilbarracksTimer[i] = (int)((long)upgrff["endTime"] / 1000 - GetTimeStamp()) + 2;
                    }
                    // slotCount[2] holds the oil barracks slots, while the barracks use indexes 0
                    // and 1. With several oil barracks, the last one's value is kept.
                    gameManager.slotCount[2] = (int)current["weaponSlotCount"];
                }
            }

            ArrayList inventories = (ArrayList)town["inventories"];
            // The reply must contain inventories, since this loop has no null check. The level, id
            // and timer are single fields, so the last item wins, while the updating flag is
            // indexed per item.
            for (int i = 0; i < inventories.Count; i++)
            {
                Hashtable item = inventories[i] as Hashtable;
                Hashtable current = item["current"] as Hashtable;
                Hashtable upgrff = item["upgrade"] as Hashtable;
                gameManager.inventoryLevel = (int)current["level"];
                gameManager.inventoryId = (int)current["id"];
                gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.inventory][i] = (bool)current["updating"];
                if (gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.inventory][i])
                {
                    gameManager.inventoryTimer = (int)((long)upgrff["endTime"] / 1000 - GetTimeStamp()) + 2;
                }
            }
                
            //Blocks
            BlockListResponse blockListResponse = new BlockListResponse();
            // The cast to PlayerProfileResponse is valid here because lite profiles have already
            // returned.
            blockListResponse.blockItems = ((PlayerProfileResponse)obj).blockItems;
         
            BlockForgeHandler.Instance.insertBlocks(blockListResponse);
            // A saved state of 0 with gold mine 0 already built is moved to 15 and saved.
            int state = PlayerPrefs.GetInt("state", 0);
            if (state == 0 && gameManager.GoldMineLevels[0] > 0)
            {
                state = 15;
                PlayerPrefs.SetInt("state", 15);
                PlayerPrefs.Save();
            }
            if (!gameManager.toutorialMode)
            {
                if (state >= 0 && state < 5)
                {
                }
            }
            // achievements must be present. Each one is registered with the achievement handler by
            // name and level.
            ArrayList achievments = objData["achievements"] as ArrayList;
            for (int i = 0; i < achievments.Count; i++)
            {
                Hashtable temp = achievments[i] as Hashtable;
                gameManager.getAchievmentHandler().addhavingAchievment((string)temp["name"], (int)temp["level"]);
            }

            Debug.Log("Inja");
            int tickets = 0;
            // singlePlayerData is normalized. Exactly #0 is kept; anything containing N, or
            // lacking #, becomes #8; anything else containing # is kept as sent. For example 3#5
            // is kept, 12 becomes #8 and N#2 becomes #8.
            if(objData["singlePlayerData"] != null)
            {
                string t = objData["singlePlayerData"].ToString();
                if(t == "#0")
                    gameManager.singlePlayerData = "#0";
                else if(t.Contains("N"))
                    gameManager.singlePlayerData = "#8";
                else if(!t.Contains("#"))
                    gameManager.singlePlayerData = "#8";
                else if(t.Contains("#"))
                    gameManager.singlePlayerData = t;
                else
                    gameManager.singlePlayerData = "#8";
            }

            // A ticket list replaces the whole rewards inventory. Each name must exist in
            // RewardSDs, and the server id is copied onto the converted reward. A null list leaves
            // the inventory as it was.
            ArrayList ticketss = (ArrayList)objData["tickets"];
            if (ticketss != null)
            {
                RewardManager.Instance.rewardsInventoryList.Clear();
                for (int i = 0; i < ticketss.Count; i++)
                {
                    Hashtable item = ticketss[i] as Hashtable;
                    int ticketId = (int)item["id"];
                    string ticketName = item["name"] as string;
                    RewardSD tempSD = GameManager.Instance.patchManager.RewardSDs[ticketName];
                    RewardManager.Reward tempreward = PatchManager.convertRewardFromServerTypeToClient(tempSD);
                    tempreward.ticketID = ticketId;
                    RewardManager.Instance.rewardsInventoryList.Add(tempreward);
                }
            }
            else
            {

            }
            // Final setup: refresh the UI, move the splash bar, start GameManager's schedule and
            // the weapon fetch, then hide the splash. If the player has an id but no nickname, the
            // nickname dialog opens.
            gameManager.updateUiNumbers();
            gameManager.setSplashBar(95);
            gameManager.StartSchedule();
            StartCoroutine(gameManager.sendGetWeaponsRequest());
            gameManager.hideSplash();
            if (string.IsNullOrEmpty(gameManager.nickName) && gameManager.playerId > 0)
            {
                gameManager.ShowNickNameDialog();
            }
            // Messages are requested through a delaying coroutine, and chests, quests and the
            // castle straight away. The castle reply reaches handleGetCastleWSReq.
            gameManager.StartCoroutine(gameManager.sendGetMessagesRequestWithDelay("messages"));
            gameManager.sendGetChestsRequest();
            gameManager.sendGetQuestsRequest();
            gameManager.sendGetCastleRequest();
            
        }
    }

    #region Castle
    /// <summary>
    /// Applies a chest purchase. gemsUsed first gets 1000 added and the UI refreshes, then both gem
    /// totals are replaced with the reply's values. Rewards are built from their strings, and shard
    /// rewards get value -1 while the armory level is below 1.
    /// </summary>
    public void handleBuyChestWSReq(PurchaseChestResponse obj)
    {
        Debug.Log("_:handleBuyChestWSReq:_");
        GameManager.Instance.gemsUsed += 1000;
        GameManager.Instance.updateUiNumbers();
        GameManager.Instance.gemsPurchased = obj.playerPurchasedGem;
        GameManager.Instance.gemsUsed = obj.playerUsedGem;
        List<RewardManager.Reward> list = new List<RewardManager.Reward>();
        for (int i = 0; i < obj.rewards.Count; i++)
            list.Add(PatchManager.convertRewardFromString(obj.rewards[i]));
        if(GameManager.Instance.ArmoryLevel < 1)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].rType == RewardManager.RewardType.rewardShared)
                {
                    list[i].value = -1;
                }
            }
        }
        // Display mode 3 is passed for chests. The callback turns panning off when showRewardInUi
        // runs it.
        RewardManager.Instance.showRewardInUi(list, 3, () => {
            GameManager.Instance.enablePan = false;
        });
    }

    /// <summary>
    /// Empties the selection panel and places one item per owned avatar id, eight to a row.
    /// </summary>
    public void handleGetPlayerSelectableAvatarsWSReq(SalableAvatarsResponse obj)
    {
        GameObject avatarsPosition = GameObject.Find("avatarsSelectionPos");
        foreach (Transform child in avatarsPosition.transform)
        {
            Destroy(child.gameObject);
        }
        int flip = 1;
        Transform curTransform = avatarsPosition.transform;
        for (int i = 0; i < obj.avatarIds.Count; i++)
        {
            // Item i sits at x 9 + (i % 8) * 11.5 and y -12 - (i / 8) * 11.5 from the panel. Item
            // 9 lands at x 20.5, y -23.5, the second slot of the second row.
            Vector3 spaceVector = curTransform.position + new Vector3(9 + (i % 8) * 11.5f, -12 -(i / 8) * 11.5f);
            GameObject it = Instantiate(Resources.Load("avatarSelectItem"), spaceVector, Quaternion.identity) as GameObject;
            tk2dSprite sprite = it.transform.Find("sprite").GetComponent<tk2dSprite>();
            // Static data is found by id; an id missing from avatarSDs leaves the list empty and
            // avatarSD[0] throws.
            List<AvatarStaticData> avatarSD = PatchManager.Instance.avatarSDs.Where(t => t.id == obj.avatarIds[i]).ToList();
            // The sprite is picked by the static avatar name in upper case.
            sprite.spriteId = sprite.GetSpriteIdByName(avatarSD[0].name.ToUpper());
            it.GetComponent<ShopItemHandler>().avatarId = avatarSD[0].id;
            it.transform.SetParent(avatarsPosition.transform);
        }
    }
	
    /// <summary>
    /// Chest types 2 and 3 update the mission chest points. Types 0 and 1 set the attack chest
    /// state: either a cooldown countdown with the count reset to 0, or the current count. Other
    /// types are ignored.
    /// </summary>
    public void handleGetChestsWSReq(ChestsResponse obj)
    {
        Debug.Log("_:handleGetChestsWSReq:_");
        MissionsHandler missionsHandler = GameObject.Find("MissionsDialog").GetComponent<MissionsHandler>();
        for (int i = 0; i < obj.chests.Count; i++)
        {
            ChestItem item = obj.chests[i];
            if(item.type == 2 || item.type == 3)
            {
                missionsHandler.totalPoints = item.maxValue;
                missionsHandler.currentPoint = item.currentValue;
                missionsHandler.checkForPoints();


            }
            if(item.type == 0 || item.type == 1)
            {
                if(item.inCoolDown)
                {
                    RewardManager.Instance.attackChestNumber = 0;
                    RewardManager.Instance.inCoolDown = true;
                    // The cooldown end is in milliseconds and becomes seconds left on the
                    // server-aligned clock.
                    RewardManager.Instance.coolDownTimer = (int)(item.coolDownEndTime/ 1000 - GetTimeStamp());
                }
                else
                {
                    RewardManager.Instance.inCoolDown = false;
                    RewardManager.Instance.attackChestNumber = item.currentValue;
                }
            }
        }
        GameManager.Instance.updateUiNumbers();
    }
    /// <summary>
    /// Applies a claimed message. args hold the message id, its type, the message object and an
    /// optional extra reward, in that order. XP and purchased gems are updated first. Then type 0,
    /// the achievement-like types and the remaining types each build a reward list from different
    /// sources and show it.
    /// </summary>
    public void handleClaimMessageWSReq(ClaimMessageResponse obj, object[] args)
    {
        int messageId = (int)args[0];
        RewardManager.messageType type = (RewardManager.messageType)args[1];
        message claimm = (message)args[2];
        RewardManager.Reward additionalReward = (RewardManager.Reward)args[3];
        Debug.Log("_:handleClaimMessageWSReq:_");
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        int newLevel = (int)objData["playerLevel"];
        int xp = (int)objData["playerXP"] - gameManager.xp;
        int gemPurchased = (int)objData["playerPurchasedGem"] - gameManager.gemsPurchased;
        gameManager.gemsPurchased = (int)objData["playerPurchasedGem"];
        // XP needed for the current level: 50 per level up to 200, then 500 for each level above
        // 199 plus 9950. Level 10 needs 500 and level 201 needs 2 * 500 + 9950 = 10950.
        int xpForLevel = gameManager.currentLevel <= 200 ? gameManager.currentLevel * 50 : (gameManager.currentLevel - 199) * 500 + 9950;
        // On a level-up, increaseXP gets the server XP plus what was still missing from the old
        // level. With xp 400 of 500 needed and server XP 30, it adds 130.
        if (newLevel > GameManager.Instance.currentLevel)
        {
            gameManager.increaseXP((int)objData["playerXP"] + (xpForLevel - gameManager.xp), true);
        }
        else
        {
            gameManager.increaseXP(xp, true);
        }
        if ((int)type == 0)
        {
            // Type 0 rewards come from the message data, a JSON array of reward names. Each name
            // must exist in RewardSDs, and names containing tkt are also added to the ticket
            // inventory. Shard names from the reply follow as instant shard rewards.
            if (claimm.data != null && !claimm.data.Equals(string.Empty))
            {
                string temp = claimm.data;
                temp.Replace("\\", string.Empty);
                ArrayList data = JSON.JsonDecode(temp) as ArrayList;
                List<RewardManager.Reward> list = new List<RewardManager.Reward>();
                for (int i = 0; i < data.Count; i++)
                {
                    string itemData = data[i] as string;
                    RewardManager.Reward ss = PatchManager.convertRewardFromServerTypeToClient(PatchManager.Instance.RewardSDs[itemData]);
                    list.Add(ss);
                    if (itemData.Contains("tkt"))
                { 
                    RewardManager.Instance.rewardsInventoryList.Add(ss);
                }
                }
                ArrayList shards = (ArrayList)objData["shards"];
                for (int i = 0; i < shards.Count; i++)
                {
                    string itemData = shards[i] as string;
                    RewardManager.Reward ss = new RewardManager.Reward();
                    ss.rType = RewardManager.RewardType.rewardShared;
                    ss.tType = RewardManager.Type.instant;
                    ss.shardName = itemData;
                    list.Add(ss);
                }
                RewardManager.Instance.showRewardInUi(list, 0, null);
                GameManager.Instance.sendGetMessagesRequest("message");
            }
        }
        else if (type == RewardManager.messageType.achievement || type == RewardManager.messageType.dailyMissionReward || type == RewardManager.messageType.questChest)
        {
            // Used for achievements, daily mission rewards and quest chests. Data names starting
            // with rwd_shard add nothing to the list, because shards come from the reply's own
            // shards list.
            if (claimm!=null && (claimm.data!=null))
            {
                if (claimm.data != null && !claimm.data.Equals(string.Empty))
                {
                    string temp = claimm.data;
                    temp.Replace("\\", string.Empty);
                    ArrayList data = JSON.JsonDecode(temp) as ArrayList;

                    List<RewardManager.Reward> list = new List<RewardManager.Reward>();
                    for (int i = 0; i < data.Count; i++)
                    {
                        string itemData = data[i] as string;
                        if (itemData.StartsWith("rwd_shard"))
                        {
                            itemData = "rwd_shard";
                        }
                        else
                        {
                            // Other names are converted through RewardSDs. Ticket names, those
                            // containing tkt, also go to the rewards inventory.
                            RewardManager.Reward ss = PatchManager.convertRewardFromServerTypeToClient(PatchManager.Instance.RewardSDs[itemData]);
                            list.Add(ss);
                            if (itemData.Contains("tkt"))
                            {
                                RewardManager.Instance.rewardsInventoryList.Add(ss);
                            }
                        }
                    }
                    ArrayList shards = (ArrayList)objData["shards"];
                    for (int i = 0; i < shards.Count; i++)
                    {
                        string itemData = shards[i] as string;
                        // A shard entry has the form name#count: x#3 gives shard name x and value
                        // 3. With no #, the value keeps the Reward default.
                        string[] splitted = itemData.Split('#');
                        itemData = splitted[0];
                        RewardManager.Reward ss = new RewardManager.Reward();
                        ss.rType = RewardManager.RewardType.rewardShared;
                        ss.tType = RewardManager.Type.instant;
                        ss.shardName = itemData;
                        if(splitted.Length>1)
                        {
                            ss.value = Convert.ToInt32(splitted[1]);
                        }
                        list.Add(ss);
                    }
                    RewardManager.Instance.showRewardInUi(list, 0, ()=> {
                        GameManager.Instance.enablePan = false;
                        // For quest chests, the callback reopens the quest dialog, drops the
                        // claimed message from questChestmsg by comparing its title with the
                        // message id, and asks for quests again.
                        if(type == RewardManager.messageType.questChest)
                        {
                            GameObject.Find("InterfaceManager").GetComponent<displayMenu>().hideQuestDialog();
                            GameObject.Find("InterfaceManager").GetComponent<displayMenu>().showQuestDialog();
                            RewardManager.Instance.questChestmsg = RewardManager.Instance.questChestmsg.Where(t => t.title != messageId + string.Empty).ToList();
                            GameManager.Instance.sendGetQuestsRequest();
                        }
                    });
                    GameManager.Instance.sendGetMessagesRequest("message");
                }
            }
            else
            {
                // With no message data, only a toast shows the XP and purchased gem differences
                // worked out above.
                gameManager.showToastGemAndXp(xp + string.Empty, gemPurchased + string.Empty);



            }

            // Daily mission rewards also refresh the mission list. All three types then tell the
            // achievement handler which message was claimed and reload the messages.
            if (type == RewardManager.messageType.dailyMissionReward)
            {
                gameManager.sendGetDailyMissionsRequest();
            }
			gameManager.getAchievmentHandler().claimMessage(messageId);	
            gameManager.sendGetMessagesRequest("messages");
            
        }
        else
        {
            // The remaining types read tickets and shards from the reply, and both must be
            // present. Tickets go to the inventory and to the shown list, each with its server id.
            ArrayList tickets = (ArrayList)objData["tickets"];
            List<RewardManager.Reward> list = new List<RewardManager.Reward>();
            for (int i = 0; i < tickets.Count; i++)
            {
                Hashtable item = tickets[i] as Hashtable;
                RewardManager.Reward ticketReward = PatchManager.convertRewardFromServerTypeToClient(PatchManager.Instance.RewardSDs[(string)item["name"]]);
                ticketReward.ticketID = (int)item["id"];
                RewardManager.Instance.rewardsInventoryList.Add(ticketReward);
                list.Add(ticketReward);
            }
            ArrayList shards = (ArrayList)objData["shards"];
            for (int i = 0; i < shards.Count; i++)
            {
                string itemData = shards[i] as string;
                RewardManager.Reward ss = new RewardManager.Reward();
                ss.rType = RewardManager.RewardType.rewardShared;
                ss.tType = RewardManager.Type.instant;
                ss.shardName = itemData;
                list.Add(ss);
            }
            // type2 sets the display mode: 2 for mission chests and week league rewards, 1 for
            // attack chests, and 0 for all other types.
            int type2 = -1;
            if(type == RewardManager.messageType.missionChest)
            {
                MissionsHandler.Instance.checkForPoints();
                RewardManager.Instance.missionBigChest = null;
                GameManager.Instance.sendGetChestsRequest();
                type2 = 2;
            }
            if(type == RewardManager.messageType.attackChest)
            {
                RewardManager.Instance.attackChestNumber = 0;
                RewardManager.Instance.attackChestmsg = null;
                GameManager.Instance.sendGetChestsRequest();
                type2 = 1;
            }
            if(type == RewardManager.messageType.weekLeagueReward)
            {
                // Removes the first pending league reward from the list.
                RewardManager.Instance.claimableLeagueRewards.RemoveAt(0);
                type2 = 2;
            }

            if(type == RewardManager.messageType.dailyLoginReward)
            {
                // Hides the calendar entry for this message id; the extra reward is added to the
                // shown list only when it is gems or XP.
                RewardManager.Instance.disableChildWithId(messageId);

                    if (additionalReward != null)
                    {
                        if (additionalReward.rType == RewardManager.RewardType.rewardGem || additionalReward.rType == RewardManager.RewardType.rewardXP)
                        {
                            list.Add(additionalReward);
                            
                        }
                }
                // The next reward time is local midnight minus now, in seconds; at 22:30 that
                // gives 5400.
                DateTime now = DateTime.Now;
                DateTime tommorow = DateTime.Today.AddDays(1);
                TimeSpan diff = tommorow.Subtract(now);
                int timea = (int)diff.TotalSeconds;
                RewardManager.Instance.dailyLoginRewardAvailable = false;
                RewardManager.Instance.nextMonthlyRewardTimer = timea;
            }
            if (type == RewardManager.messageType.starterDailyLoginReward)
            {
                RewardManager.Instance.loginAvailabe = false;
                DateTime now = DateTime.Now;
                DateTime tommorow = DateTime.Today.AddDays(1);
                TimeSpan diff = tommorow.Subtract(now);
                int timea = (int)diff.TotalSeconds;
                RewardManager.Instance.nextLoginAvailabletime = timea;
                // The starter login UI is rebuilt with the current counter. The message body is a
                // JSON array of reward names, and ticket names are left out of the shown list.
                GameObject.Find("WeekDailyLoginGifts").GetComponent<FirstWeekLoginHandler>().initantiation(RewardManager.Instance.loginAvailableInt);
                string bodyy = claimm.body;
                {
                    bodyy.Replace("\\", string.Empty);
                    ArrayList rewardss = JSON.JsonDecode(bodyy) as ArrayList;
                    for (int i = 0; i < rewardss.Count; i++)
                    {
                        string itemData = rewardss[i] as string;
                        if (!itemData.Contains("tkt"))
                        {
                            RewardManager.Reward ss = PatchManager.convertRewardFromServerTypeToClient(PatchManager.Instance.RewardSDs[itemData]);
                            list.Add(ss);
                        }
                    }
                }
            }

            // Panning is turned off afterwards only for daily login and week league rewards.
            RewardManager.Instance.showRewardInUi(list, type2 == -1 ? 0 : type2, () =>
            {
                if (type == RewardManager.messageType.dailyLoginReward || type == RewardManager.messageType.weekLeagueReward)
                {
                    GameManager.Instance.enablePan = false;
                }
            });
        }
    }
    /// <summary>
    /// Replaces build queue 0 from the reply's JSON queue, where each item has t for the server
    /// weapon type and c for its count, and sets that queue's timer from buildingWeaponEnd. Money,
    /// oil and used gems are copied first. All the work is on queue 0.
    /// </summary>
    public void handleMakeWeaponsRequest(WeaponQueueProcessResponse obj, object[] args)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        int queueNumber = 0;
        gameManager.currentGold = (int)objData["playerNewMoney"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.currentOil = (int)objData["playerNewOil"];
        string temp = obj.queue;
        temp.Replace("\\", string.Empty);
        ArrayList queue = JSON.JsonDecode(temp) as ArrayList;
        WeaponManager.Instance.buildQueue[0].Clear();
        for (int i = 0; i < queue.Count; i++)
        {
            Hashtable item = queue[i] as Hashtable;
            WeaponManager.Instance.addWeaponToBuildList(false, WeaponManager.getWeaponTypeByServerType((int)item["t"]), 0, (int)item["c"], false);
        }
        WeaponManager.Instance.makeWeaponQueueUi(0);
        // The timer is set only for a non-empty queue. If the result is negative, meaning the end
        // has already passed on the server-aligned clock, the values are only logged.
        if (queue.Count != 0)
        {
            long endWeapon = obj.buildingWeaponEnd;
            WeaponManager.Instance.buildTimers[0] = (int)(endWeapon / 1000 - GetTimeStamp());
            if (WeaponManager.Instance.buildTimers[0] < 0)
            {
                Debug.Log("WeaponEndTime:" + obj.buildingWeaponEnd);
                Debug.Log("MyTimeStampWithDiffPlusedToIt:" + GetTimeStamp());
                Debug.Log("TimeDiff:" + timeDif);
            }
        }
        gameManager.updateUiNumbers();
        WeaponManager.Instance.corutiner();
    }

    public void handleBuyGemChestWSReq()
    {

    }

    public void handleGetShopItemsWSReq()
    {

    }

    /// <summary>
    /// A not_enough_space status shows a toast and skips the callback. Otherwise the position is
    /// stored on GameManager before args[0] runs, so the callback can read it. That status reaches
    /// this method only when its reply has no message, because the dispatcher returns early for
    /// unknown statuses that carry one.
    /// </summary>
    public void handleFindAvailabelBuildPos(FindAvailablePositionResponse obj,object[] args)
    {
        if(obj.status == "not_enough_space")
        {
            GameManager.Instance.showToast("Not Enough Space for Build",true);
            return;
        }
        Action temp = (Action)args[0];
        GameManager.Instance.availableBuildPos = obj.position;
        temp();

    }
    public void handleGetQuestWSReq(QuestsListResponse obj)
    {
        // Stores the list of finished quests and then asks the Quest Handler object, found by
        // name, to set itself up.
        RewardManager.Instance.doneQuestsList = obj.quests;
        GameObject.Find("Quest Handler").GetComponent<QuestHandler>().Started();

    }
    /// <summary>
    /// Rebuilds the weapon inventory and lab state, prepares the lab menu, then rebuilds build
    /// queue 0 and its timer. If upgradeEnd or upgradeStart is missing, both pass on as 0 through
    /// the empty catch.
    /// </summary>
    public void handleGetWeaponWSReq(WeaponsListResponse obj)
    {
        Debug.Log("_:handleGetWeaponWSReq:_");
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        ArrayList weapons = (ArrayList)objData["weapons"];
        long endTime = 0; long startTime = 0;
        try
        {
            endTime = (long)objData["upgradeEnd"];
            startTime = (long)objData["upgradeStart"];
        }
        catch (Exception)
        {
        }
        HandleWeaponsInInventory(weapons,endTime,startTime);
        LabManager.Instance.labHandler.prepareLabMenu();
        // queue must be present as a JSON array string; each item's t and c are read the same way
        // as in handleMakeWeaponsRequest.
        string queue = (string)objData["queue"];
        queue.Replace("\\", string.Empty);
        ArrayList queues = JSON.JsonDecode(queue) as ArrayList;
        WeaponManager.Instance.buildQueue[0].Clear();
        for (int i = 0; i < queues.Count; i++)
        {
            Hashtable item = queues[i] as Hashtable;
            WeaponManager.Instance.addWeaponToBuildList(false, WeaponManager.getWeaponTypeByServerType((int)item["t"]), 0, (int)item["c"], false);
        }
        WeaponManager.Instance.makeWeaponQueueUi(0);
        if (queues.Count != 0)
        {
            long endWeapon = (long)objData["buildingWeaponEnd"];
            WeaponManager.Instance.buildTimers[0] = (int)(endWeapon / 1000 - GetTimeStamp());
        }
        // A boost covers both barracks and the first oil barracks, with the same length and end
        // time.
        if (obj.boosted)
        {
            GameManager.Instance.BarracksBoosting[0] = true;
            GameManager.Instance.BarracksBoosting[1] = true;
            GameManager.Instance.OilBarracksBoosting[0] = true;
            GameManager.Instance.BarracksBoostingTimerMax[0] = (int)((obj.boostEnd - obj.boostStart)/1000);
            GameManager.Instance.BarracksBoostingTimerMax[1] = (int)((obj.boostEnd - obj.boostStart) / 1000);
            GameManager.Instance.OilBarracksBoostingTimerMax[0] = (int)((obj.boostEnd - obj.boostStart) / 1000);
            GameManager.Instance.BarracksBoostingTimer[0] = (int)((obj.boostEnd / 1000 - GetTimeStamp()));
            GameManager.Instance.BarracksBoostingTimer[1] = (int)((obj.boostEnd / 1000 - GetTimeStamp()));
            GameManager.Instance.OilBarracksBoostingTimer[0] = (int)((obj.boostEnd / 1000 - GetTimeStamp()));
            GameManager.Instance.UpdateBuildingStates();
        }
    }
    /// <summary>
    /// args[0] names what changed. name saves tutorial state 15 and counts how many names have been
    /// set. adv copies purchased gems and shows a 200-gem toast when an adviser code is set. email
    /// shows a success toast.
    /// </summary>
    public void handleUpdatePlayerProfileInfoWSReq(UpdatePlayerInfoResponse obj, object[] args)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        string state = (string)args[0];
        if (state.Equals("name"))
        {
            gameManager.enablePan = true;
            gameManager.dark = false;
            PlayerPrefs.SetInt("state", 15);
            PlayerPrefs.Save();
            PlayerPrefs.SetInt("nameSet", PlayerPrefs.GetInt("nameSet", 0) + 1);
            gameManager.updateUiNumbers();
        }
        else if (state.Equals("adv"))
        {

            if (!string.IsNullOrEmpty(gameManager.adviserCode))
            {
                gameManager.gemsPurchased = (int)objData["gemsPurchased"];
                gameManager.showToastGem(200 + string.Empty);
                gameManager.updateUiNumbers();
            }

        }
        else if (state.Equals("email"))
        {
            gameManager.showToast(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.succesfull), false);
        }
    }
    public void handleMakeWoodWSReq(AddChangeMoveRemovePlunkResponse obj)
    {
        // Every plank change only updates the castle weight and the UI.
        GameManager.Instance.towerWeight = obj.castleWeight;
        GameManager.Instance.updateUiNumbers();
    }
    /// <summary>
    /// Stores the player's castle as a TowerDataObject and updates the weight. It sets lab state
    /// for any material being upgraded, appends each material's level and availability, then places
    /// buildings, fetches weapons and switches to city mode.
    /// </summary>
    public void handleGetCastleWSReq(NewTowerDataResponse obj)
    {
        TowerDataObject l_towerData = ConvertNewerTowerDataToOld(obj, null);
        GameManager.Instance.playerTowerObj = l_towerData;
        
        GameManager l_GameManager = GameManager.Instance;
        GameManager.Instance.towerWeight = obj.weight;
        GameManager.Instance.UpdateCastleWeightText();
        Upgrade l_upgradeData = obj.upgrade;
        
        // If several updating flags are set, the last one checked wins; all of them take their
        // timing from the single upgrade object.
        if (obj.woodUpdating)
        {
            LabManager.Instance.updatingMaterial = MaterialManager.MaterialType.wood;
            LabManager.Instance.upgradeType = LabManager.LabItemType.Material;
            LabManager.Instance.labOnTheGo = true;
            LabManager.Instance.updateDurationInSeconds = l_upgradeData.duration;
            LabManager.Instance.timerTickInSeconds = (int)(l_upgradeData.endTime / 1000 - GetTimeStamp()) + 2;
        }
        if (obj.stoneUpdating)
        {
            LabManager.Instance.updatingMaterial = MaterialManager.MaterialType.stone;
            LabManager.Instance.upgradeType = LabManager.LabItemType.Material;
            LabManager.Instance.labOnTheGo = true;
            LabManager.Instance.updateDurationInSeconds = l_upgradeData.duration;
            LabManager.Instance.timerTickInSeconds = (int)(l_upgradeData.endTime / 1000 - GetTimeStamp()) + 2;
        }
        if (obj.steelUpdating)
        {
            LabManager.Instance.updatingMaterial = MaterialManager.MaterialType.metal;
            LabManager.Instance.upgradeType = LabManager.LabItemType.Material;
            LabManager.Instance.labOnTheGo = true;
            LabManager.Instance.updateDurationInSeconds = l_upgradeData.duration;
            LabManager.Instance.timerTickInSeconds = (int)(l_upgradeData.endTime / 1000 - GetTimeStamp()) + 2;
        }
        if (obj.diamondUpdating)
        {
            LabManager.Instance.updatingMaterial = MaterialManager.MaterialType.blueDiamond;
            LabManager.Instance.upgradeType = LabManager.LabItemType.Material;
            LabManager.Instance.labOnTheGo = true;
            LabManager.Instance.updateDurationInSeconds = l_upgradeData.duration;
            LabManager.Instance.timerTickInSeconds = (int)(l_upgradeData.endTime / 1000 - GetTimeStamp()) + 2;
        }
        if (obj.redDiamondUpdating)
        {
            LabManager.Instance.updatingMaterial = MaterialManager.MaterialType.redDiamond;
            LabManager.Instance.upgradeType = LabManager.LabItemType.Material;
            LabManager.Instance.labOnTheGo = true;
            LabManager.Instance.updateDurationInSeconds = l_upgradeData.duration;
            LabManager.Instance.timerTickInSeconds = (int)(l_upgradeData.endTime / 1000 - GetTimeStamp()) + 2;
        }
        
        int wood = obj.woodLevel;
        // Materials are appended in the order wood, stone, steel, diamond, red diamond, matching
        // materialSDs rows 0 to 4.
        l_GameManager.matLevels.Add(wood);
        // A material is available when the town hall level meets the requirement of its current
        // level, which indexes that material's table; wood level 2 reads materialSDs[0][2].
        l_GameManager.matAvailables.Add(l_GameManager.townHallLevel >= l_GameManager.patchManager.materialSDs[0][wood].townHallLevelRequired);
        int stone = obj.stoneLevel;
        l_GameManager.matLevels.Add(stone);
        l_GameManager.matAvailables.Add(l_GameManager.townHallLevel >= l_GameManager.patchManager.materialSDs[1][stone].townHallLevelRequired);
        int steel = obj.steelLevel;
        l_GameManager.matLevels.Add(steel);
        l_GameManager.matAvailables.Add(l_GameManager.townHallLevel >= l_GameManager.patchManager.materialSDs[2][steel].townHallLevelRequired);
        int diamond = obj.diamondLevel;
        l_GameManager.matLevels.Add(diamond);
        l_GameManager.matAvailables.Add(l_GameManager.townHallLevel >= l_GameManager.patchManager.materialSDs[3][diamond].townHallLevelRequired);
        int redDiamond = obj.redDiamondLevel;
        l_GameManager.matLevels.Add(redDiamond);
        l_GameManager.matAvailables.Add(l_GameManager.townHallLevel >= l_GameManager.patchManager.materialSDs[4][redDiamond].townHallLevelRequired);

        l_GameManager.towerEditingMaterialButtonsUpdate();
        GameManager.Instance.makeBuildingsInPosition(false);
        StartCoroutine(GameManager.Instance.sendGetWeaponsRequest());
        GameManager.Instance.goToCityMode(false);
    }
    /// <summary>
    /// Copies the defender's tower data into a castle reply object so both kinds of input share one
    /// converter.
    /// </summary>
    private static TowerDataObject ConvertNewerTowerDataToOld(DefenderNewTowerData obj, DefenderProfile defender)
    {
        return ConvertNewerTowerDataToOld(new NewTowerDataResponse{blocks = obj.blocks, buildings = obj.buildings, castleId = obj.castleId, plunks = obj.plunks, woodLevel = obj.woodLevel, stoneLevel = obj.stoneLevel, steelLevel = obj.steelLevel, diamondLevel = obj.diamondLevel, redDiamondLevel = obj.redDiamondLevel, playerId = obj.playerId, weight = obj.weight}, defender);
    }
    /// <summary>
    /// Converts server castle data. Buildings keep id, position and type, and their index counts
    /// earlier buildings of the same type. Planks are split into x and y on a 46-wide grid, and
    /// blocks keep their list index. With a profile, building, block and material levels come from
    /// it.
    /// </summary>
    private static TowerDataObject ConvertNewerTowerDataToOld(NewTowerDataResponse obj, DefenderProfile prof)
    {
        TowerDataObject towerData = new TowerDataObject();
        for (int i = 0; i < obj.buildings.Count; i++)
        {
            NewBuildingsData item = obj.buildings[i];
            TowerDataObject.BuildingData temp = new TowerDataObject.BuildingData();
            temp.id = (int)item.id;
            temp.position = item.position;
            temp.buildingType = (BuildingHandler.BuildingTypes)item.buildingType;
            // The index counts earlier buildings of the same type, so the first gold mine gets 0
            // and the second 1.
            temp.index = towerData.Buildings.Count(t => t.buildingType == temp.buildingType);
            if (prof != null)
            {
                // First throws if the profile has no building with this type and id.
                temp.level2 = prof.buildingItems.First(t => t.type == item.buildingType && t.id == item.id).level;
            }
            towerData.Buildings.Add(temp);
        }
        if (prof != null)
        {
            towerData.MaterialLevels = new int[] { prof.towerData.woodLevel, prof.towerData.stoneLevel, prof.towerData.steelLevel, prof.towerData.diamondLevel, prof.towerData.redDiamondLevel };
        }
        for (int i = 0; i < obj.plunks.Count; i++)
        {
            NewPlunksData item = obj.plunks[i];
            TowerDataObject.WoodData temp = new TowerDataObject.WoodData();
            // Position p maps to x = p / 46 and y = p % 46; 100 gives x 2, y 8.
            temp.startX = (int)(item.startPosition / 46);
            temp.startY = (int)(item.startPosition % 46);
            temp.endX = (int)(item.endPosition / 46);
            temp.endY = (int)(item.endPosition % 46);
            temp.material = item.plunkType;
            towerData.woodsPosition.Add(temp);
        }
        for (int i = 0; i < obj.blocks.Count; i++)
        {
            NewBlocksData item = obj.blocks[i];
            TowerDataObject.BlockData temp = new TowerDataObject.BlockData();
            temp.blockType = (BlockHandler.BlockType)item.blockType;
            temp.position = item.position;
            temp.index = i;
            temp.id = (int)item.id;
            if (prof != null)
            {
                // Same lookup rule as for buildings: the profile must hold a block with this type
                // and id.
                temp.level = prof.blockItems.First(t => t.type == item.blockType && t.id == item.id).level ;
            }
            towerData.blocks.Add(temp);
        }
        return towerData;

    }

    /// <summary>
    /// Resets the message flags, pending league rewards and quest chest messages, then sorts each
    /// message by type. Types 1 and 2 go to the message board. 3 is achievements, 4 the daily login
    /// id, 5 matching daily missions, 6 the starter login message, 7 league rewards, 10 and 11 the
    /// mission and attack chests, 12 quest chests. Other types are skipped.
    /// </summary>
    public void handleGetMessagesWSReq(MessagesListResponse obj)
    {
        Debug.Log("_:handleGetMessagesWSReq:_");
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        ArrayList messages = (ArrayList)objData["messages"];
        ArrayList msgs = new ArrayList();
        gameManager.hasAchivment = false;
        gameManager.hasMessages = false;
        RewardManager.Instance.claimableLeagueRewards.Clear();
        RewardManager.Instance.questChestmsg.Clear();
        for (int i = 0; i < messages.Count; ++i)
        {
            Hashtable item = messages[i] as Hashtable;
            message temp = new message();
            if ((int)item["type"] == 1)
            {
                temp.type = (int)item["type"];
                temp.body = (string)item["body"];
                temp.title = (string)item["title"];
                temp.messageId = (int)item["id"];
                temp.gemReward = (int)item["gemReward"];
                temp.xpReward = (int)item["xpReward"];
                temp.url = (string)item["url"];
                temp.data = (string)item["data"];
                gameManager.hasMessages = true;
                msgs.Add(temp);

            }
            else if ((int)item["type"] == 2)
            {
                temp.type = (int)item["type"];
                temp.body = (string)item["body"];
                temp.title = (string)item["title"];
                string body = (string)item["body"];
                // A null battle body becomes an empty object, and slashes are stripped before the
                // body is decoded as battle data.
                if (body == null)
                {
                    body = "{}";
                }
                gameManager.hasMessages = true;

                body = body.Replace("/", string.Empty);
                temp.battleData = JSON.JsonDecode(body) as Hashtable;
                msgs.Add(temp);

            }
            else if ((int)item["type"] == 3)
            {
                if (((string)item["title"]).Equals("achievement"))
                {
                    string name = (string)item["body"];
                    int messageId = (int)item["id"];
                    // An achievement body has the form level_name: 3_some_name gives level 3 and
                    // name some_name. The level part must be numeric.
                    int level = System.Convert.ToInt32(name.Split('_')[0]);
                    name = name.Replace(name.Split('_')[0] + "_", string.Empty);
                    temp.type = (int)item["type"];
                    temp.body = (string)item["body"];
                    temp.title = (string)item["title"];
                    temp.messageId = (int)item["id"];
                    temp.gemReward = (int)item["gemReward"];
                    temp.xpReward = (int)item["xpReward"];
                    temp.url = (string)item["url"];
                    temp.data = (string)item["data"];
                    gameManager.getAchievmentHandler().addUnClaimedAchievment(name, level, messageId, temp);
                    gameManager.hasAchivment = true;
                }

            }
            else if ((int)item["type"] == 4)
            {
                if (((string)item["title"]).Equals("daily_login_reward"))
                {
                    string name = (string)item["body"];
                    int messageId = (int)item["id"];
                    // Only the message id of a daily login reward is kept, for the login reward
                    // UI.
                    RewardManager.Instance.SetAvailableRewardMessageId(messageId);
                }

            }
            else if ((int)item["type"] == 10)
            {
                if (((string)item["title"]).Equals("mission_chest"))
                {
                    temp.type = (int)item["type"];
                    temp.body = (string)item["body"];
                    temp.title = (string)item["title"];
                    temp.messageId = (int)item["id"];
                    temp.gemReward = (int)item["gemReward"];
                    temp.xpReward = (int)item["xpReward"];
                    temp.url = (string)item["url"];
                    temp.data = (string)item["data"];
                    RewardManager.Instance.missionBigChest = temp;
                }
            }
            else if ((int)item["type"] == 11)
            {
                if (((string)item["title"]).Equals("attack_chest"))
                {
                    temp.type = (int)item["type"];
                    temp.body = (string)item["body"];
                    temp.title = (string)item["title"];
                    temp.messageId = (int)item["id"];
                    temp.gemReward = (int)item["gemReward"];
                    temp.xpReward = (int)item["xpReward"];
                    temp.url = (string)item["url"];
                    temp.data = (string)item["data"];
                    RewardManager.Instance.attackChestmsg = temp;
                }
            }
            else if ((int)item["type"] == 12)
            {
                temp.type = (int)item["type"];
                temp.body = (string)item["body"];
                temp.title = (string)item["title"];
                temp.messageId = (int)item["id"];
                temp.gemReward = (int)item["gemReward"];
                temp.xpReward = (int)item["xpReward"];
                temp.url = (string)item["url"];
                temp.data = (string)item["data"];
                RewardManager.Instance.questChestmsg.Add(temp);

            } 
            else if ((int)item["type"] == 5)
            {
                if (((string)item["title"]).Equals("daily_mission"))
                {
                    // The missions are read from the MissionsDialog object. The body is parsed as
                    // a mission id, so it must be numeric, and each match gets the message
                    // attached.
                    List<DailyMissionTemp> missions = GameObject.Find("MissionsDialog").GetComponent<MissionsHandler>().MissionsList;
                    for (int j = 0; j < missions.Count; j++)
                    {
                        if (missions[j].missionID == System.Convert.ToInt32((string)item["body"]))
                        {
                            temp.type = (int)item["type"];
                            temp.body = (string)item["body"];
                            temp.title = (string)item["title"];
                            temp.messageId = (int)item["id"];
                            temp.gemReward = (int)item["gemReward"];
                            temp.xpReward = (int)item["xpReward"];
                            temp.url = (string)item["url"];
                            temp.data = (string)item["data"];
                            missions[j].messageID = (int)item["id"];
                            missions[j].msgObj = temp;
                            gameManager.missionAvailable = true;
                        }
                    }
                }
            }
            else if ((int)item["type"] == 6)
            {
                if (((string)item["title"]).Equals("starter_daily_login_reward"))
                {
                    message temp2 = new message();
                    temp2.messageId = (int)item["id"];
                    temp2.body = (string)item["body"];
                    // A separate message object is used here, holding only the id and body that
                    // the starter reward claim needs.
                    RewardManager.Instance.todayId = temp2;
                }
            }
            else if ((int)item["type"] == 7)
            {
                if (((string)item["title"]).Equals("week_league_reward"))
                {
                    // The body is a JSON array of reward names. Each one is looked up in RewardSDs
                    // and given the type from its static data.
                    JsonData t = JsonMapper.ToObject((string)item["body"]);
                    RewardManager.LeagueReward tempLeagueReward = new RewardManager.LeagueReward();
                    tempLeagueReward.id = (int)item["id"];
                    for (int j = 0; j < t.Count; j++)
                    {
                        RewardSD t2 = PatchManager.Instance.RewardSDs[(string)t[j]];
                        RewardManager.Reward t3 = PatchManager.convertRewardFromServerTypeToClient(t2);
                        t3.tType = (RewardManager.Type)t2.type;
                        tempLeagueReward.ListOfRewards.Add(t3);
                    }
                    RewardManager.Instance.claimableLeagueRewards.Add(tempLeagueReward);
                }
            }

        }
        // The board gets only the type 1 and type 2 messages collected in msgs.
        gameManager.initiateMessageBoard(msgs);
        gameManager.getAchievmentHandler().updateAchievmentUi();
    }

    /// <summary>
    /// Turns battles into battle messages. Defence lists show the attacker and attack lists show
    /// the defender, both written to attackerNickName and avatarId. battleData, when present, is
    /// unpacked with MsgPack as a weapon list; otherwise the list is empty.
    /// </summary>
    public void handleGetAttackMessagesWSReq(string messageType, object obj)
    {
        Debug.Log("_:handleGetAttacksWSReq:_");
        GameManager gameManager = GameManager.Instance;
        DefencesListResponse obj1 = (DefencesListResponse)obj;
        List<Battle> attackList = obj1.battles;
        battleMessage[] listDefence = new battleMessage[attackList.Count];
        for (int i = 0; i < attackList.Count; i++)
        {
            Battle item = attackList[i];
            battleMessage temp = new battleMessage();
            temp.revangeType = item.type;
            temp.loot = item.goldLoot;
            temp.oilLoot = item.oilLoot;
            temp.messageId = (int)item.id;
            temp.percent = item.destructionPercent;
            temp.attackerId = (int)item.attackerId;
            temp.destructionStar = item.destructionStar;
            temp.rating = item.winRating;
            temp.time = item.endTime;
            if (messageType.Equals("defence"))
            {
                // The nickname is left unset when the server sends none.
                if (item.attackerNickName != null)
                {
                    temp.attackerNickName = item.attackerNickName;
                }
                temp.avatarId = item.attackerAvatarId;
            }
            else
            {

                if (item.defenderNickName != null)
                {
                    temp.attackerNickName = item.defenderNickName;

                }
                temp.avatarId = item.defenderAvatarId;
            }
            if (item.battleData == null)
            {
                temp.weaponList = new List<WeaponBuildItem>();
            }
            else
            {
                MemoryStream ms = new MemoryStream(item.battleData);
                ms.Position = 0;
                List<WeaponBuildItem> temp2 = MsgPack.Deserialize<List<WeaponBuildItem>>(ms);
                temp.weaponList = temp2;
            }
            listDefence[i] = temp;
        }
        gameManager.initiateDefenceMessageBoard(listDefence, messageType);
    }
    public void handleGetNewsWSReq(NewsListResponse obj)
    {
        Debug.Log("_:handleGetNewsWSReq:_");
        GameManager gameManager = GameManager.Instance;
        // Copies id, title, body, link and image link of each news item onto the news board.
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        ArrayList messages = (ArrayList)objData["news"];
        ArrayList msgs = new ArrayList();
        for (int i = 0; i < messages.Count; i++)
        {
            Hashtable item = messages[i] as Hashtable;
            message temp = new message();
            temp.body = (string)item["body"];
            temp.title = (string)item["title"];
            temp.messageId = (int)item["id"];
            temp.url = (string)item["url"];
            temp.imgurl = (string)item["imageUrl"];
            msgs.Add(temp);
        }
        gameManager.initiateNewsBoard(msgs);

    }
    /// <summary>
    /// Turns the server time in milliseconds into seconds. timeDif becomes server seconds minus the
    /// raw local clock, with the old timeDif taken out of GetTimeStamp first. With local 1000, old
    /// timeDif 5 and server 1010: 1010 - (1005 - 5) = 10.
    /// </summary>
    public void handleGetServerTime(DefaultResponse obj)
    {
        Debug.Log(Convert.ToInt64(obj.message) + ": ServerStamp");
        long timeServer = Convert.ToInt64(obj.message) / 1000;
        timeDif = timeServer - (GetTimeStamp() - timeDif);
        Debug.Log(timeDif + ": timeDiffrence");
    }
    public void handleGetLeaderBoardWSReq(LeaderBoardListResponse obj)
    {
        Debug.Log("_:handleGetLeaderBoardWSReq:_");
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        ArrayList data = (ArrayList)objData["players"];
        LeaderBoardPlayer[] players = new LeaderBoardPlayer[data.Count];
        for (int i = 0; i < data.Count; i++)
        {
            Hashtable item = data[i] as Hashtable;
            LeaderBoardPlayer temp = new LeaderBoardPlayer();
            // A rank of -1 becomes a placeholder row with id -1 and dashes; other rows show the
            // nickname or a dash, plus level, rating and rank as strings.
            if ((int)item["rank"] == -1)
            {
                temp.name = "------------";
                temp.level = "-1";
                temp.id = -1;
                temp.pos = string.Empty;
                temp.rating = "------------";
            }
            else
            {
                if ((string)item["nickName"] == null)
                {
                    temp.name = "-";
                }
                else
                {
                    temp.name = (string)item["nickName"];
                }
                temp.level = (int)item["level"] + string.Empty;
                temp.rating = (int)item["rating"] + string.Empty;
                temp.pos = (int)item["rank"] + string.Empty;
                temp.id = (int)item["id"];
                temp.avatarId = (int)item["avatarId"];
            }
            players[i] = temp;
        }
        gameManager.showLeaderBoard(players);
    }
    /// <summary>
    /// Copies the shared fields of each entry, plus one stat that depends on the list: wins for
    /// attack, defence wins for defence, gold and oil loot for rob, and rating for rank. Any other
    /// type string gives an empty list.
    /// </summary>
    public void handleGetTopsWSRequest(string type, object obj)
    {
        Debug.Log("_:handleGetTopsWSRequest:_");
        GameManager gameManager = GameManager.Instance;
        ArrayList returnList = new ArrayList();
        if (type == "attack")
        {
            List<TopAttackerItem> data = ((TopAttackersResponse)obj).topAttackers;
            for (int j = 0; j < data.Count; j++)
            {
                TopAttackerItem item = data[j];
                TopsPlayer temp = new TopsPlayer();
                temp.playerId = (int)item.id;
                temp.nickName = item.nickName;
                temp.rating = item.rating;
                temp.level = item.level;
                temp.league = item.leagueLevel;
                temp.avatarId = item.avatarId;
                if (type == "attack")
                {
                    temp.wins = item.totalWins;
                }
                returnList.Add(temp);
            }
        }
        if (type == "defence")
        {
            List<TopDefenderItem> data = ((TopDefendersResponse)obj).topDefenders;
            for (int j = 0; j < data.Count; j++)
            {
                TopDefenderItem item = data[j];
                TopsPlayer temp = new TopsPlayer();
                temp.playerId = (int)item.id;
                temp.nickName = item.nickName;
                temp.rating = item.rating;
                temp.level = item.level;
                temp.league = item.leagueLevel;
                temp.avatarId = item.avatarId;
                if (type == "defence")
                {
                    temp.wins = item.winDefences;
                }
                returnList.Add(temp);
            }
        }

        if (type == "rob")
        {
            List<TopRobberItem> data = ((TopRobbersResponse)obj).topRobbers;
            for (int j = 0; j < data.Count; j++)
            {
                TopRobberItem item = data[j];
                TopsPlayer temp = new TopsPlayer();
                temp.playerId = (int)item.id;
                temp.nickName = item.nickName;
                temp.rating = item.rating;
                temp.level = item.level;
                temp.league = item.leagueLevel;
                temp.avatarId = item.avatarId;
                if (type == "rob")
                {
                    temp.loot = item.totalGoldLoot;
                    temp.oilLoot = item.totalOilLoot;
                }
                returnList.Add(temp);
            }
        }

        if (type == "rank")
        {
            List<TopRatingPlayersItem> data = ((TopRatingPlayersResponse)obj).topRatingPlayers;
            for (int j = 0; j < data.Count; j++)
            {
                TopRatingPlayersItem item = data[j];
                TopsPlayer temp = new TopsPlayer();
                temp.playerId = (int)item.id;
                temp.nickName = item.nickName;
                temp.rating = item.rating;
                temp.level = item.level;
                temp.league = item.leagueLevel;
                temp.avatarId = item.avatarId;
                if (type == "rank")
                {
                    temp.rating = item.rating;
                }
                returnList.Add(temp);
            }
        }
        gameManager.initiateTopsBoard(returnList, type);
    }
    public void handleShopItemsWSReq(BazaarProductsResponse obj)
    {
        Debug.Log("_:handleShopItemsWSReq:_");
        GameManager gameManager = GameManager.Instance;
        List<BazaarProduct> list = obj.products;
        // Empties the shop, then adds each product along with its position in the list.
        GameManager.Instance.removeShopItems();
        for (int i = 0; i < list.Count; i++)
        {
            gameManager.AddThisToShop(list[i], i);
        }

    }

    /// <summary>
    /// Maps each Google Play product onto BazaarProduct, with price 0, unit eu and the product id
    /// as sku, so both stores share AddThisToShop.
    /// </summary>
    public void handleShopItemsWSReq(GooglePlayProductsResponse obj)
    {
        Debug.Log("_:handleShopItemsWSReqGoogle:_");
        GameManager gameManager = GameManager.Instance;
        List<GooglePlayProductStaticData> list = obj.products;
        GameManager.Instance.removeShopItems();
        for (int i = 0; i < list.Count; i++)
        {
            BazaarProduct tt = new BazaarProduct();
            tt.gemCount = list[i].gemCount;
            tt.marketTitle = list[i].marketTitle;
            tt.marketPriceDiscount = list[i].marketPriceDiscount;
            tt.marketDescription = list[i].marketDescription;
            tt.price = 0;
            tt.sku = list[i].productId;
            tt.unit = "eu";
            gameManager.AddThisToShop(tt, i);
        }
    }

    /// <summary>
    /// With no defender, the tokens are set to empty and n and the player returns to their own
    /// city. Otherwise it sets the tokens, costs, enemy tower, loot numbers and opponent panel, and
    /// records half of each type 3 and type 5 building's current value in the goldMines and
    /// oilDrills lists.
    /// </summary>
    public void handleMatchMakingWSReq(FindMatchResponse obj, bool found, object[] args)
    {
        Debug.Log("_:handleMatchMakingWSReq:_");
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        // args[0] must be the revenge flag, so every request for these commands has to pass it.
        bool revenge = (bool)args[0];
        if (found)
        {
            Hashtable defender = objData["defender"] as Hashtable;
            if (defender == null)
            {
                gameManager.battleToken = string.Empty;
                gameManager.matchMakingToken = "n";
                gameManager.makeCityTowersAfterThereIsNoDeffender();
                gameManager.goToCityMode(false);
                gameManager.cloudOff();
                return;
            }
            Debug.Log(obj.defender.profile.id + " : DEFENDER : ");
            Hashtable profile = defender["profile"] as Hashtable;
            gameManager.matchMakingToken = (string)objData["matchMakingToken"];
            gameManager.battleToken = (string)defender["battleToken"];
            // Revenge attacks leave local money and used gems unchanged.
            if (!revenge)
            {
                gameManager.currentGold = (int)objData["playerNewMoney"];
                gameManager.gemsUsed = (int)objData["playerUsedGem"];
            }
            // The defender's tower is converted together with its profile, so building and block
            // levels come from the profile's item lists.
            GameManager.Instance.makeTowerFromObj(ConvertNewerTowerDataToOld(obj.defender.profile.towerData, obj.defender.profile),true,profile);
            BattleManager.Instance.goldStorageLootAvailable = (int)defender["goldStorageLoot"];
            BattleManager.Instance.oilStorageLootAvailable = (int)defender["oilStorageLoot"];

            BattleManager.Instance.goldMineLootAvailable = (int)defender["goldMineLoot"];
            BattleManager.Instance.oilDrillLootAvailable = (int)defender["oilDrillLoot"];

            gameManager.prepareAttack(revenge);
            gameManager.getAttackDataObj().updateOpNumbers((int)profile["level"], (string)profile["nickName"], (int)profile["leagueLevel"],
             (int)defender["goldStorageLoot"],
             (int)defender["goldMineLoot"],
             (int)defender["totalGoldLoot"],
             (int)defender["oilStorageLoot"],
             (int)defender["oilDrillLoot"],
             (int)defender["totalOilLoot"], (int)defender["ratingForWin"], (int)defender["ratingForLose"],
             obj.defender.profile.towerData.woodLevel, obj.defender.profile.towerData.stoneLevel,
             obj.defender.profile.towerData.steelLevel, obj.defender.profile.towerData.diamondLevel,
             obj.defender.profile.towerData.redDiamondLevel, (int)profile["avatarId"]);
            gameManager.battleAvailableGoldLoot = (int)defender["totalGoldLoot"];
            gameManager.battleAvailableOilLoot = (int)defender["totalOilLoot"];
            List<MatchMakingBuildingItem> goldMinesMake = obj.defender.profile.buildingItems.Where(t => t.type == 3).ToList();
            BattleManager.Instance.goldMines.Clear();
            for (int i = 0; i < goldMinesMake.Count; i++)
            {
                MatchMakingBuildingItem t = goldMinesMake[i];
                // Half the current value is kept, with integer division: 801 gives 400.
                BattleManager.Instance.goldMines.Add(new Tuple<int, int>((int)t.id, t.currentValue / 2));
            }
            List<MatchMakingBuildingItem> oilDrillsMake = obj.defender.profile.buildingItems.Where(t => t.type == 5).ToList();
            BattleManager.Instance.oilDrills.Clear();
            for (int i = 0; i < oilDrillsMake.Count; i++)
            {
                MatchMakingBuildingItem t = oilDrillsMake[i];
                BattleManager.Instance.oilDrills.Add(new Tuple<int, int>((int)t.id, t.currentValue / 2));
            }
            gameManager.updateUiNumbers();
        }

    }
    /// <summary>
    /// Stores the battle token, prepares the battle and sets the shield timer to 0.
    /// </summary>
    public void handleStartBatleWSReq(StartBattleResponse obj)
    {
        Debug.Log("_:handleStartBatleWSReq:_");
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        gameManager.battleToken = (string)objData["battleToken"];
        gameManager.prepareBattle();
        gameManager.shieldTimer = 0;
    }

    /// <summary>
    /// Applies a battle result. Shards are stored if there are any, XP is added, and money, oil,
    /// loot, rating and counts are set. A league change sets flags, plus BattleManager's old and
    /// new league when it went up. Missions, messages and weapons are refreshed, then the end
    /// dialog opens.
    /// </summary>
    public void handleEndBattleWSReq(FinishBattleResponse obj)
    {
        Debug.Log("_:handleEndBattleWSReq:_");
        if (obj.shardRewards.Count > 0)
        {
            RewardManager.Instance.ShardsToReward = obj.shardRewards;
        }
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        GameManager.Instance.increaseXP((int)objData["gameXp"], true);
        gameManager.currentGold = (int)objData["playerMoney"];
        gameManager.currentOil = (int)objData["playerOil"];
        // Loot is added to the running total, while the other numbers replace the local values.
        gameManager.totalLoot += (int)objData["goldLoot"];
        gameManager.totalRating = (int)objData["playerRating"];
        gameManager.totalGamePlayed = (int)objData["totalGamesPlayed"];
        gameManager.winAttacks = (int)objData["totalWins"];
        int previousLeague = gameManager.leagueLevel;
        int newLeague = (int)objData["playerLeagueLevel"];
        // leagueUp is set only when the league changed; the level then takes the new value.
        if (newLeague != gameManager.leagueLevel)
        {
            gameManager.leagueShouldChange = true;

            if (newLeague > gameManager.leagueLevel)
            {
                gameManager.leagueUp = true;
                BattleManager.Instance.thisLeague = gameManager.leagueLevel;
                BattleManager.Instance.nextLeague = newLeague;
                BattleManager.Instance.isLeagueUp = true;
            }
            else
                gameManager.leagueUp = false;
            gameManager.leagueLevel = newLeague;
        }
        gameManager.sendGetDailyMissionsRequest();
        gameManager.sendGetMessagesRequest("messages");
        gameManager.updateUiNumbers();
        gameManager.StartCoroutine(gameManager.sendGetWeaponsRequest());
        BattleManager.Instance.callEndBattleDialog(true, (int)objData["goldLoot"], (int)objData["oilLoot"], (int)objData["gameRating"], (int)objData["goldBonus"], (int)objData["oilBonus"], (int)objData["playerLeagueLevel"], BattleManager.Instance.getTotalDamage(true), (obj.shardRewards.Count > 0));
    }
    /// <summary>
    /// Builds the visited player's castle with levels from their profile, then fills the opponent
    /// panel with zero loot and avatar 1.
    /// </summary>
    public void handleGetVisitWSReq(LeaderBoardItemResponse obj)
    {
        Debug.Log("_:handleGetVisitWSReq:_");
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        Hashtable visitProfile = objData["profile"] as Hashtable;
        GameManager.Instance.makeEnemyTowerForVisit(ConvertNewerTowerDataToOld(obj.profile.towerData, obj.profile));
        Debug.Log(obj.profile.towerData.playerId + ": VISITED :");
        gameManager.prepareVisit();
        gameManager.getAttackDataObj().updateOpNumbers((int)visitProfile["level"], (string)visitProfile["nickName"], (int)visitProfile["leagueLevel"],
            0, 0, 0, 0, 0, 0, 0, 0, obj.profile.towerData.woodLevel, obj.profile.towerData.stoneLevel, obj.profile.towerData.steelLevel, obj.profile.towerData.diamondLevel,
            obj.profile.towerData.redDiamondLevel, 1);
    }

    #endregion
    #region Castle edit
    /// <summary>
    /// Confirms the new worker and copies both gem totals.
    /// </summary>
    public void handleBuyWorkerWSReq(DefaultPlayerGemUsedResponse obj)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        WorkerManager.Instance.newWorkerAccepted();
        gameManager.gemsPurchased = (int)objData["playerPurchasedGem"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.updateUiNumbers();
    }
    /// <summary>
    /// Replaces the slot count of barracks args[0] and copies both gem totals.
    /// </summary>
    public void handleBuySlotWSReq(BuyBarracksSlotResponse obj, object[] args)
    {
        Debug.Log("_:handleBuySlotWSReq:_");
        int barrackIndex = (int)args[0];
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        gameManager.slotCount[barrackIndex] = (int)objData["slotCount"];
        gameManager.gemsPurchased = (int)objData["playerPurchasedGem"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.updateUiNumbers();
    }
    /// <summary>
    /// The shield timer is end minus start in seconds, not end minus now; 86,400,000 ms gives
    /// 86400. Any status other than okay is only logged.
    /// </summary>
    public void handleBuyShieldWSReq(PurchaseShieldResponse obj)
    {
        Debug.Log("_:handleBuyShieldWSReq:_");
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        if (objData != null && objData["status"].Equals("okay"))
        {
            gameManager.shieldTimer = (int)((long)objData["shieldEndTime"] - (long)objData["shieldStartTime"]) / 1000;
            gameManager.gemsPurchased = (int)objData["playerPurchasedGem"];
            gameManager.gemsUsed = (int)objData["playerUsedGem"];
            gameManager.showToast(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.shield_activated), false);
            gameManager.updateUiNumbers();
        }
        else
        {
            Debug.Log("unhandled type");
        }
    }

    public void sendBuyChestWSReq()
    {
        Debug.Log("_:sendBuyChestWSReq:_");
    }
    public void sendBuyAvatarWSReq()
    {
        Debug.Log("_:sendBuyAvatarWSReq:_");
    }

    /// <summary>
    /// Copies used gems, asks for the salable avatars again, closes the shop and opens the avatar
    /// selection panel.
    /// </summary>
    public void handleBuyAvatarWSReq(DefaultPlayerGemUsedResponse obj)
    {
        Debug.Log("_:handleBuyAvatarWSReq:_");
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        GameManager gameManager = GameManager.Instance;
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        GameManager.Instance.updateUiNumbers();
        GameManager.Instance.sendGetShopSalableAvatarsRequest();
        displayMenu display = GameObject.Find("InterfaceManager").GetComponent<displayMenu>();
        display.hideShopMenu();
        display.showAvatarsForSelect();
    }

    /// <summary>
    /// Finishes a store purchase. Gem totals come from the reply; the toast shows the absolute
    /// change in purchased gems, so 100 before and 600 after shows 500. The entry "args[1] args[0]"
    /// is removed from both saved lists.
    /// </summary>
    public void handleAddGemByCafeWSReq(BazaarPurchaseResponse obj, object[] args)
    {

        GameManager.Instance.hideToastLoading();
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        string tok = (string)args[0];
        string tok2 = (string)args[1];
        int gemLoot = gameManager.gemsPurchased;
        gameManager.gemsPurchased = (int)objData["gemsPurchased"];
        gameManager.gemsUsed = (int)objData["gemsUsed"];
        gemLoot -= gameManager.gemsPurchased;
        gemLoot = Mathf.Abs(gemLoot);
        var purchases = PlayerPrefsX.GetStringArray("purchase", "-1", 1);
        var purchase = purchases.ToList();
        purchase.Remove(tok2 + " "+ tok);
        PlayerPrefsX.SetStringArray("purchase", purchase.ToArray());
        purchases = PlayerPrefsX.GetStringArray("gp_tokens", "-1", 1);
        purchase = purchases.ToList();
        purchase.Remove(tok2 + " " + tok);
        PlayerPrefsX.SetStringArray("gp_tokens", purchase.ToArray());
        gameManager.updateUiNumbers();
        gameManager.hideShopMenu();
        gameManager.showToastGem(gemLoot + string.Empty);
        // offerAvailable is cleared when args[0] equals this exact product id.
        if(tok.Equals("Diamond_vizhe_v1"))
        {
            gameManager.offerAvailable = false;
        }
    }

    /// <summary>
    /// Marks the castle as saved. In tutorial mode it also moves to tutorial state 6 and city mode.
    /// </summary>
    public void handleSaveCastleWSReq()
    {
        GameManager gameManager = GameManager.Instance;
        gameManager.justSaved = true;
        gameManager.showToast(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.save_castle_data), false);
        if (gameManager.toutorialMode)
        {
            gameManager.toutorialState = 6;
            gameManager.goToCityMode(false);
        }
        gameManager.unsavedCastle = false;
    }
    

    /// <summary>
    /// Copies money and oil, then requests the ticket list again.
    /// </summary>
    public void handleUseTicketWSReq(UseTicketResponse obj)
    {
        Debug.Log("_:handleUseTicketWSReq:_");
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        GameManager.Instance.currentGold = (int)objData["totalMoney"];
        GameManager.Instance.currentOil = (int)objData["totalOil"];
        GameManager.Instance.updateUiNumbers();
        GameManager.Instance.sendGetTicketsRequest();
    }

    /// <summary>
    /// args[0] is the building type and args[2] its index. A mine or drill ticket boosts only that
    /// building; either barracks type boosts both barracks and the first oil barracks. The max and
    /// remaining timers both take the upgrade duration.
    /// </summary>
    public void handleUseBoostTicketWSReq(UseTicketResponse obj, object[] args)
    {
        Debug.Log("_:handleUseTicketWSReq:_");
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        BuildingHandler.BuildingTypes typess = (BuildingHandler.BuildingTypes)args[0];
        int durations = (int)args[1];
        int index = (int)args[2];
        GameManager.Instance.currentGold = (int)objData["totalMoney"];
        GameManager.Instance.currentOil = (int)objData["totalOil"];
        Hashtable upgrade = objData["upgrade"] as Hashtable;

        if (typess == BuildingHandler.BuildingTypes.goldMine)
        {
            GameManager.Instance.MineBoosting[index] = true;
            GameManager.Instance.goldMineBoostTimerMax[index] = (int)upgrade["duration"];
            GameManager.Instance.goldMineBoostTimer[index] = (int)upgrade["duration"];
        }
        else if (typess == BuildingHandler.BuildingTypes.oilDrill)
        {
            GameManager.Instance.DrillBossting[index] = true;
            GameManager.Instance.DrillBoostTimerMax[index] = (int)upgrade["duration"];
            GameManager.Instance.DrillBoostTimer[index] = (int)upgrade["duration"];
        }
        else if (typess == BuildingHandler.BuildingTypes.barracks || typess == BuildingHandler.BuildingTypes.oilBarracks)
        {
            GameManager.Instance.BarracksBoosting[0] = true;
            GameManager.Instance.BarracksBoostingTimerMax[0] = (int)upgrade["duration"];
            GameManager.Instance.BarracksBoostingTimer[0] = (int)upgrade["duration"];
            GameManager.Instance.BarracksBoosting[1] = true;
            GameManager.Instance.BarracksBoostingTimerMax[1] = (int)upgrade["duration"];
            GameManager.Instance.BarracksBoostingTimer[1] = (int)upgrade["duration"];
            GameManager.Instance.OilBarracksBoosting[0] = true;
            GameManager.Instance.OilBarracksBoostingTimerMax[0] = (int)upgrade["duration"];
            GameManager.Instance.OilBarracksBoostingTimer[0] = (int)upgrade["duration"];
            StartCoroutine(GameManager.Instance.sendGetWeaponsRequest());
        }
        // The ticket is dropped from the inventory by the id in the reply, and the boost ticket
        // dialog is rebuilt.
        RewardManager.Instance.removeTicketFromInventory((int)objData["ticketId"]);
        GameManager.Instance.UpdateBuildingStates();
        GameManager.Instance.updateUiNumbers();
        RewardManager.Instance.makeBoostTicketsForUseTicketDialog();
        gameManager.showToast(LanguageManager.Instance.IsRTL() ? "ساختمان شما تقویت شد" : "Building Has been Boosted", false);
    }

    public void handleUseTicketForBuildWeaponWSReq(UseTicketResponse obj)
    {
        Debug.Log("_:handleUseTicketWSReq:_");
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        // Money and oil are copied only when they are not both 0, so a 0 and 0 reply leaves the
        // local totals alone.
        if ((int)objData["totalMoney"] == 0 && (int)objData["totalOil"] == 0)
        {
            
        }
        else
        {
        GameManager.Instance.currentGold = (int)objData["totalMoney"];
        GameManager.Instance.currentOil = (int)objData["totalOil"];
        }
            GameManager.Instance.showToast(LanguageManager.Instance.IsRTL() ? "کوپن شما استفاده شد" : "Ticket Has been Used", false);
        RewardManager.Instance.removeTicketFromInventory((int)objData["ticketId"]);
        RewardManager.Instance.makeTimeTicketsForUseWeaponDialog();
        GameManager.Instance.StartCoroutine(GameManager.Instance.sendGetWeaponsRequest());
        GameManager.Instance.updateUiNumbers();
        GameManager.Instance.sendGetTicketsRequest();
    }

    public void handleUseTicketInLabWSReq(UseTicketResponse obj, object[] args)
    {
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        if ((int)objData["totalMoney"] == 0 && (int)objData["totalOil"] == 0)
        {
            
        }
        else
        {
            GameManager.Instance.currentGold = (int)objData["totalMoney"];
            GameManager.Instance.currentOil = (int)objData["totalOil"];
        }
        GameManager.Instance.updateUiNumbers();
        GameManager.Instance.sendGetTicketsRequest();
        Hashtable upgradeObj = objData["upgrade"] as Hashtable;
        // The lab timer becomes the seconds left to the upgrade end, or 0 when the reply has no
        // upgrade.
        LabManager.Instance.timerTickInSeconds = upgradeObj == null ? 0 : (int)((long)upgradeObj["endTime"] / 1000 - GetTimeStamp());
        RewardManager.Instance.removeTicketFromInventory((int)objData["ticketId"]);
        RewardManager.Instance.makeTimeTicketsForUseLabDialog();
    }

    /// <summary>
    /// Same 0 and 0 rule for resources. The building at args[0] and args[2] gets timer 0 when there
    /// is no upgrade, otherwise the seconds until its end. A server message replaces the success
    /// toast.
    /// </summary>
    public void handleUseTicketForUpdateWSReq(UseTicketResponse obj, object[] args)
    {
        Debug.Log("_:handleUseTicketWSReq:_");
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        BuildingHandler.BuildingTypes typess = (BuildingHandler.BuildingTypes)args[0];
        int durations = (int)args[1];
        int index = (int)args[2];
        GameManager gameManager = GameManager.Instance;
        if ((int)objData["totalMoney"] == 0 && (int)objData["totalOil"] == 0)
        {
            
        }
        else
        {  
            GameManager.Instance.currentGold = (int)objData["totalMoney"];
            GameManager.Instance.currentOil = (int)objData["totalOil"];
        }
        RewardManager.Instance.removeTicketFromInventory((int)objData["ticketId"]);
        GameManager.Instance.updateUiNumbers();
        if (objData["upgrade"] == null)
        {
            ResultHandler.SetBuildingTimerByTypeAndIndex(typess, index, 0);
        }
        else
        {
            Hashtable upgradeObj = objData["upgrade"] as Hashtable;
            int timeLeft = (int)((long)upgradeObj["endTime"] / 1000 - GetTimeStamp());
            ResultHandler.SetBuildingTimerByTypeAndIndex(typess, index, timeLeft);
        }

        RewardManager.Instance.makeTimeTicketsForUseTicketDialog();
        if (objData["message"] != null)
        {
            gameManager.showToast((string)objData["message"], true);
        }
        else
        {
            gameManager.showToast(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.ticket_used), false);
        }
        
    }
    public void handleGetTicketsWSReq(TicketsListResponse obj)
    {
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        ArrayList ticketList = (ArrayList)objData["tickets"];
        // The list replaces the whole rewards inventory, as in the profile handler, and then the
        // inventory is shown. A null list changes nothing.
        if (ticketList != null)
        {
            RewardManager.Instance.rewardsInventoryList.Clear();
            for (int i = 0; i < ticketList.Count; i++)
            {
                Hashtable item = ticketList[i] as Hashtable;
                int ticketId = (int)item["id"];
                string ticketName = item["name"] as string;
                RewardSD tempSD = GameManager.Instance.patchManager.RewardSDs[ticketName];
                RewardManager.Reward tempreward = PatchManager.convertRewardFromServerTypeToClient(tempSD);
                tempreward.ticketID = ticketId;
                RewardManager.Instance.rewardsInventoryList.Add(tempreward);
            }
            RewardManager.Instance.showRewardsInventory();
        }
    }

    /// <summary>
    /// args[0] is material for a material upgrade, and any other value means a weapon; args[1] is
    /// the item name. The timer starts at the full upgradeTime. Oil is copied only for weapons.
    /// </summary>
    public void handleInLabUpdateWSReq(MaterialUpgradeResponse obj, object[] args)
    {
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        GameManager gameManager = GameManager.Instance;
        string materialOrWeapon = (string)args[0];
        string UpdatingObjectName = (string)args[1];
        LabManager.Instance.labOnTheGo = true;
        LabManager.Instance.updateDurationInSeconds = (int)objData["upgradeTime"];
        LabManager.Instance.timerTickInSeconds = LabManager.Instance.updateDurationInSeconds;
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.currentGold = (int)objData["playerNewMoney"];
        if (materialOrWeapon != "material")
        {
            gameManager.currentOil = (int)objData["playerNewOil"];
        }
        gameManager.updateUiNumbers();
        LabManager.Instance.upgradeType = materialOrWeapon == "material" ? LabManager.LabItemType.Material : LabManager.LabItemType.Weapon;
        LabManager.Instance.setUpdatingTypeByName(UpdatingObjectName);
    }



    public void sendFinishWeaponsWSReq()
    {
        Debug.Log("_:sendFinishWeaponsWSReq:_");
    }
    public void handleFinishWeaponsWSReq()
    {
        Debug.Log("_:handleFinishWeaponsWSReq:_");
    }
    public void sendFinishInLabWSReq()
    {
        Debug.Log("_:sendFinishInLabWSReq:_");
    }
    /// <summary>
    /// A gem finish sets the lab timer to 0 and copies used gems.
    /// </summary>
    public void handleFinishInLabWSReq(DefaultPlayerGemUsedResponse obj)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        LabManager.Instance.timerTickInSeconds = 0;
        gameManager.updateUiNumbers();
    }
    /// <summary>
    /// args[0] is the barracks index and args[1] says whether it is an oil barracks. The timer
    /// comes from the next level's static build time, with 10 extra seconds for oil barracks.
    /// </summary>
    public void handleUpdateBarracksWSReq(UpgradeBarrackResponse obj, object[] args)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        int barrackIndex = (int)args[0];
        bool oilBarrack = (bool)args[1];
        WorkerManager.Instance.setWorkForWorker();
        if (oilBarrack)
        {
            gameManager.currentOil = (int)objData["playerNewOil"];
            gameManager.oilbarracksTimer[barrackIndex] = gameManager.patchManager.oilbarracksSDs[gameManager.oilBarracksLevel[barrackIndex] + 1].buildTime + 10;
        }
        else
        {
            gameManager.currentGold = (int)objData["playerNewMoney"];
            gameManager.barracksTimer[barrackIndex] = gameManager.patchManager.barracksSDs[gameManager.BarracksLevel[barrackIndex] + 1].buildTime;
        }
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        if (oilBarrack)
        {
            gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.oilBarracks][barrackIndex] = true;
        }
        else
        {
            gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.barracks][barrackIndex] = true;
        }
        gameManager.UpdateBuildingStates();
        gameManager.updateUiNumbers();

    }
    public void handleUpdateGoldMineWSReq(UpgradeGoldMineResponse obj, object[] args)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        int index = (int)args[0];
        WorkerManager.Instance.setWorkForWorker();
        // The timer comes from the static row for nextLevel. The upgrade also ends any boost on
        // that mine.
        gameManager.goldMineTimer[index] = PatchManager.Instance.goldMineSDs[(int)objData["nextLevel"]].buildTime;
        gameManager.currentGold = (int)objData["playerNewMoney"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.goldMine][index] = true;
        gameManager.MineBoosting[index] = false;
        gameManager.UpdateBuildingStates();
        gameManager.updateUiNumbers();

    }
    public void handleMakeBarracksWSReq(CreateBarrackResponse obj)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        int index = 0;
        // Barracks index 1 is used when barracks 0 already has a level, otherwise 0. The tower
        // must already hold a barracks entry at that index, whose position is set here.
        if (gameManager.BarracksLevel[0] > 0)
        {
            index = 1;
        }
        WorkerManager.Instance.setWorkForWorker();
        gameManager.barracksId[index] = (int)objData["id"];
        gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.barracks][index] = true;
        gameManager.playerTowerObj.findBuildingByType(BuildingHandler.BuildingTypes.barracks, index).position =
                (int)objData["location"];
        gameManager.makeBuildingsInPosition(false);
        gameManager.currentGold = (int)objData["playerNewMoney"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.barracksTimer[index] = GameManager.Instance.patchManager.barracksSDs[1].buildTime;
        // A new barracks starts with 3 slots and the level 1 build time.
        gameManager.slotCount[index] = 3;
        gameManager.updateUiNumbers();

    }
    public void handleMakeGoldMineWSReq(CreateGoldMineResponse obj)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;

        for (int i = 0; i < gameManager.GoldMineLevels.Length; i++)
        {
            // The first slot with level 0 that is not yet marked as started gets the new mine. The
            // flag stops a second create reply from taking the same slot before its level rises.
            // If every slot is taken, nothing is applied.
            if (gameManager.GoldMineLevels[i] == 0 && !gameManager.GoldMineInsiciation[i])
            {
                gameManager.GoldMineInsiciation[i] = true;
                WorkerManager.Instance.setWorkForWorker();
                gameManager.GoldMineId[i] = (int)objData["id"];
                gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.goldMine][i] = true;
                gameManager.playerTowerObj.Buildings.Add(new TowerDataObject.BuildingData(BuildingHandler.BuildingTypes.goldMine,
                (int)objData["location"], i, (int)objData["id"], 1));
                gameManager.makeBuildingsInPosition(false);
                gameManager.currentGold = (int)objData["playerNewMoney"];
                gameManager.gemsUsed = (int)objData["playerUsedGem"];
                gameManager.goldMineTimer[i] = PatchManager.Instance.goldMineSDs[1].buildTime;

                    // In tutorial state 3, the saved state moves to 4.
                    if (gameManager.toutorialMode && gameManager.toutorialState == 3) 
                    {
                        PlayerPrefs.SetInt("state", 4);
                        PlayerPrefs.Save();
                    }

                gameManager.updateUiNumbers();
                break;
            }
        }
    }
    public void handleMakeOilDrillWSReq(CreateOilDrillResponse obj)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;

        for (int i = 0; i < gameManager.OilDrillLevels.Length; i++)
        {
            // Same slot rule as the gold mine; the new drill's timer is the level 1 build time
            // plus 5 seconds.
            if (gameManager.OilDrillLevels[i] == 0 && !gameManager.OilDrillInstanciation[i])
            {
                gameManager.OilDrillInstanciation[i] = true;
                WorkerManager.Instance.setWorkForWorker();
                gameManager.OilDrillId[i] = (int)objData["id"];
                gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.oilDrill][i] = true;
                gameManager.playerTowerObj.Buildings.Add(new TowerDataObject.BuildingData(BuildingHandler.BuildingTypes.oilDrill,
                    (int)objData["location"], i, (int)objData["id"], 1));
                gameManager.makeBuildingsInPosition(false);
                gameManager.currentGold = (int)objData["playerNewMoney"];
                gameManager.gemsUsed = (int)objData["playerUsedGem"];
                gameManager.OilDrillTimer[i] = GameManager.Instance.patchManager.OilDrillSDs[1].buildTime + 5;
                gameManager.updateUiNumbers();
                break;
            }
        }
    }
    public void handleUpdateInventoryWSReq(UpgradeInventoryResponse obj)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;

        WorkerManager.Instance.setWorkForWorker();
        // The timer comes from the static row for the next inventory level.
        gameManager.inventoryTimer = gameManager.patchManager.inventorySDs[GameManager.Instance.inventoryLevel + 1].buildTime;
        gameManager.currentGold = (int)objData["playerNewMoney"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.inventory][0] = true;
        gameManager.UpdateBuildingStates();
        gameManager.updateUiNumbers();

    }
    public void handleUpdateOilDrillWSReq(UpgradeOilDrillResponse obj, object[] args)
    {
        GameManager gameManager = GameManager.Instance;
        int index = (int)args[0];
        WorkerManager.Instance.setWorkForWorker();
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        // Timer from the static row for the drill's next level; money and used gems come from the
        // reply.
        gameManager.OilDrillTimer[index] = GameManager.Instance.patchManager.OilDrillSDs[GameManager.Instance.OilDrillLevels[index] + 1].buildTime;
        gameManager.currentGold = (int)objData["playerNewMoney"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.oilDrill][index] = true;
        gameManager.UpdateBuildingStates();
        gameManager.updateUiNumbers();

    }
    public void handleUpdateArmoryWSReq(UpgradeArmoryResponse obj)
    {
        GameManager gameManager = GameManager.Instance;
        WorkerManager.Instance.setWorkForWorker();
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        // Timer from the next armory level's row; money, oil and used gems come from the reply.
        gameManager.ArmoryTimer = GameManager.Instance.patchManager.armorySDs[GameManager.Instance.ArmoryLevel + 1].buildTime;
        gameManager.currentGold = (int)objData["playerNewMoney"];
        gameManager.currentOil = (int)objData["playerNewOil"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.armory][0] = true;
        gameManager.UpdateBuildingStates();
        gameManager.updateUiNumbers();

    }
    /// <summary>
    /// Handles both storage kinds: args[0] true picks oil and false picks gold. As with mines, the
    /// first slot with level 0 that is not yet started is used, and the tower entry at that index
    /// gets the location.
    /// </summary>
    public void handleMakeOilStorageWSReq<T>(T obj, object[] args)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        bool oilStorage = (bool)args[0];
        if (oilStorage)
        {
            for (int i = 0; i < gameManager.OilStorageLevels.Length; ++i)
            {
                if (gameManager.OilStorageLevels[i] == 0 && !gameManager.oildStorageInsiciation[i])
                {
                    gameManager.OilStorageId[i] = (int)objData["id"];
                    gameManager.oildStorageInsiciation[i] = true;
                    gameManager.playerTowerObj.findBuildingByType(BuildingHandler.BuildingTypes.oilStorage, i).position =
                    (int)objData["location"];
                    WorkerManager.Instance.setWorkForWorker();
                    gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.oilStorage][i] = true;
                    gameManager.makeBuildingsInPosition(false);
                    gameManager.currentGold = (int)objData["playerNewMoney"];
                    gameManager.gemsUsed = (int)objData["playerUsedGem"];
                    gameManager.oilStorageTimer[i] = GameManager.Instance.patchManager.OilStorageSDs[1].buildTime;
                    gameManager.updateUiNumbers();
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < gameManager.GoldStorageLevels.Length; ++i)
            {
                if (gameManager.GoldStorageLevels[i] == 0 && !gameManager.GoldStorageInsiciation[i])
                {
                    gameManager.GoldStorageId[i] = (int)objData["id"];
                    gameManager.GoldStorageInsiciation[i] = true;
                    gameManager.playerTowerObj.findBuildingByType(BuildingHandler.BuildingTypes.goldStorage, i).position =
                    (int)objData["location"];
                    WorkerManager.Instance.setWorkForWorker();
                    gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.goldStorage][i] = true;
                    gameManager.makeBuildingsInPosition(false);
                    gameManager.currentGold = (int)objData["playerNewMoney"];
                    gameManager.gemsUsed = (int)objData["playerUsedGem"];
                    gameManager.goldStorageTimer[i] = GameManager.Instance.patchManager.GoldStorageSDs[1].buildTime;
                    gameManager.updateUiNumbers();
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Handles the reply half a second later through a coroutine on this component.
    /// </summary>
    public void handleRenewMissionWSReq(DefaultPlayerGemUsedResponse obj)
    {
        StartCoroutine(renewMissionsAfterDelay(obj));

    }
    System.Collections.IEnumerator renewMissionsAfterDelay(DefaultPlayerGemUsedResponse obj)
    {
        // After 0.5 s, copies used gems, refreshes the UI and asks for chests and daily missions
        // again.
        yield return new WaitForSeconds(0.5f);
        GameManager.Instance.gemsUsed = obj.playerUsedGem;
        GameManager.Instance.updateUiNumbers();
        GameManager.Instance.sendGetChestsRequest();
        GameManager.Instance.sendGetDailyMissionsRequest();
        
    }

    public void handleVipPayWSReq(UseGemForVipResponse obj)
    {
        // Copies the VIP gem count, VIP level and used gems, then asks for messages again.
        GameManager.Instance.vipGemUsed = obj.vipGemUsed;
        GameManager.Instance.vipLevel = obj.level;
        GameManager.Instance.gemsUsed = obj.playerUsedGem;
        GameManager.Instance.updateUiNumbers();
        GameManager.Instance.sendGetMessagesRequest("message");
    }



    /// <summary>
    /// args[0] is the building index and args[1] is true for oil. obj is cast to the drill or mine
    /// reply by that flag. Shards are shown, with value -1 when there is no armory yet; then the
    /// new total is set and the produced amount is animated.
    /// </summary>
    public void handleCollectWSReq(object obj, object[] args)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = null;
        int index = (int)args[0];
        bool oilOrNot = (bool)args[1];
        List<string> shards = new List<string>();
        if (oilOrNot)
        {
            objData = JSON.JsonDecode(JsonMapper.ToJson((CollectOilDrillResponse)obj)) as Hashtable;
            shards = ((CollectOilDrillResponse)obj).shards;
        }
        else
        {
            objData = JSON.JsonDecode(JsonMapper.ToJson((CollectGoldMineResponse)obj)) as Hashtable;
            shards = ((CollectGoldMineResponse)obj).shards;
        }
        if (shards.Count > 0)
        {
            List<RewardManager.Reward> list = new List<RewardManager.Reward>();
            for (int i = 0; i < shards.Count; i++)
            {
                string itemData = shards[i];
                RewardManager.Reward ss = new RewardManager.Reward();
                ss.rType = RewardManager.RewardType.rewardShared;
                ss.tType = RewardManager.Type.instant;
                ss.shardName = itemData;
                if (GameManager.Instance.ArmoryLevel < 1)
                {
                    ss.value = -1;
                }
                list.Add(ss);
            }
            RewardManager.Instance.showRewardInUi(list, 0, () =>
            {
                GameManager.Instance.enablePan = true;
            });
        }
        if (oilOrNot)
        {
            gameManager.currentOil = (int)objData["playerCurrentOil"];
            int producedOil = (int)objData["producedOil"];
            gameManager.showGoldEffect(producedOil, index, oilOrNot);

        }
        else
        {
            gameManager.currentGold = (int)objData["playerCurrentMoney"];
            int producedMoney = (int)objData["producedMoney"];
            gameManager.showGoldEffect(producedMoney, index, false);
            
        }
        gameManager.updateUiNumbers();

    }
    public void handleMakeOilBarracksWSReq(CreateOilBarrackResponse obj)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        int index = 0;
        // Oil barracks index 1 is used when oil barracks 0 already has a level, otherwise 0; the
        // position goes to the existing tower entry.
        if (gameManager.oilBarracksLevel[0] > 0)
        {
            index = 1;
        }
        WorkerManager.Instance.setWorkForWorker();
        gameManager.oilBarracksId[index] = (int)objData["id"];
        gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.oilBarracks][index] = true;
        gameManager.playerTowerObj.findBuildingByType(BuildingHandler.BuildingTypes.oilBarracks, index).position =
                (int)objData["location"];
        gameManager.makeBuildingsInPosition(false);
        gameManager.currentOil = (int)objData["playerNewOil"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.oilbarracksTimer[index] = GameManager.Instance.patchManager.oilbarracksSDs[1].buildTime;
        gameManager.updateUiNumbers();

    }

    public void handleMakeArmoryWSReq(CreateArmoryResponse obj)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        // The armory is a single building at slot 0; its location and id come from the reply, and
        // its timer is the level 1 build time.
        WorkerManager.Instance.setWorkForWorker();
        gameManager.armoryLocation = (int)objData["location"];
        gameManager.ArmoryId = (int)objData["id"];
        gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.armory][0] = true;
        gameManager.playerTowerObj.findBuildingByType(BuildingHandler.BuildingTypes.armory, 0).position =
                (int)objData["location"];
        gameManager.makeBuildingsInPosition(false);
        gameManager.currentGold = (int)objData["playerNewMoney"];
        gameManager.currentOil = (int)objData["playerNewOil"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.ArmoryTimer = GameManager.Instance.patchManager.armorySDs[1].buildTime;
        gameManager.updateUiNumbers();

    }

    public void handleMakeLabWSReq(CreateLabResponse obj)
    {
        GameManager gameManager = GameManager.Instance;
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        // Same as the armory, for the lab: slot 0, reply location and id, and the level 1 build
        // time.
        WorkerManager.Instance.setWorkForWorker();
        gameManager.labLocation = (int)objData["location"];
        gameManager.labId = (int)objData["id"];
        gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.lab][0] = true;
        gameManager.playerTowerObj.findBuildingByType(BuildingHandler.BuildingTypes.lab, 0).position =
                (int)objData["location"];
        gameManager.makeBuildingsInPosition(false);
        gameManager.currentGold = (int)objData["playerNewMoney"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.labTimer = GameManager.Instance.patchManager.labSDs[1].buildTime;
        gameManager.updateUiNumbers();

    }
    /// <summary>
    /// Rebuilds the avatar shop: a chest item first, then avatar items in pairs, each adding 50 to
    /// the scroll length. The length never ends below its old value. Finally the tab chosen by
    /// shopIsGem is shown.
    /// </summary>
    public void handleGetAvatarsWSReq(SalableAvatarsResponse obj)
    {
        GameObject.Find("shop/tabs/tab2").GetComponent<tabManagerSample>().ShowAvatars();
        GameObject avatarItemsPosition = GameObject.Find("shopPositioner/avatars");
        foreach (Transform child in avatarItemsPosition.transform)
        {
            Destroy(child.gameObject);
        }

        int flip = 1;
        Transform curTransform = avatarItemsPosition.transform;
        
        Transform par = curTransform.parent.parent;
        float oldscroll = par.GetComponent<tk2dUIScrollableArea>().ContentLength;
        // The length is reset to 50 for the chest item before each avatar adds its own 50.
        par.GetComponent<tk2dUIScrollableArea>().ContentLength = 50;
            GameObject it2 = Instantiate(Resources.Load("chestShopItem"), curTransform.position + new Vector3(25, 2, 0), Quaternion.identity) as GameObject;

            it2.transform.SetParent(avatarItemsPosition.transform);
        for (int i = 0; i < obj.avatarIds.Count; i++)
        {
            if (flip == 0)
                flip = 1;
            else
                flip = 0;
            int index = 0;
            if (i % 2 == 0)
                index = i;
            else
                index = i - 1;
            par.GetComponent<tk2dUIScrollableArea>().ContentLength +=50;
            // Even items have flip 0 and sit at y 3.5, and odd items have flip 1 and sit at y -24.
            // Each pair shares x = 78 + index * 15, so items 0 and 1 are at x 78 and items 2 and 3
            // at x 108.
            Vector3 spaceVector = curTransform.position + new Vector3(53 + index* 15 + 25, Mathf.Pow(-1, i) * 24 * flip - 3.5f * (flip - 1), 0);
            GameObject it = Instantiate(Resources.Load("avatarShopItem"), spaceVector, Quaternion.identity) as GameObject;
            tk2dSprite sprite = it.transform.Find("sprite").GetComponent<tk2dSprite>();
            tk2dTextMesh price = it.transform.Find("price").GetComponent<tk2dTextMesh>();
            List<AvatarStaticData> avatarSD = PatchManager.Instance.avatarSDs.Where(t => t.id == obj.avatarIds[i]).ToList();
            sprite.spriteId = sprite.GetSpriteIdByName(avatarSD[0].name.ToUpper());
            price.text = avatarSD[0].gemCost + string.Empty;
            it.GetComponent<ShopItemHandler>().avatarId = avatarSD[0].id;
            it.GetComponent<ShopItemHandler>().price = avatarSD[0].gemCost;
            // A discount label is shown only when the discount is not 0.
            if (avatarSD[0].discountPercent == 0)
                it.transform.Find("discount").gameObject.SetActive(false);
            else
                it.transform.Find("discount").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(" درصد تخفیف " + avatarSD[0].discountPercent);
            
                it.transform.SetParent(avatarItemsPosition.transform);
        }
        
        par.GetComponent<tk2dUIScrollableArea>().ContentLength = Math.Max(par.GetComponent<tk2dUIScrollableArea>().ContentLength, oldscroll);
        if (GameManager.Instance.shopIsGem)
        {
            GameObject.Find("shop/tabs/tab1").GetComponent<tabManagerSample>().ShowGems();
        }
        else
        {
            GameObject.Find("shop/tabs/tab2").GetComponent<tabManagerSample>().ShowAvatars();
        }
    }
    public void handleUpdateTownHallWSReq(UpgradeTownHallResponse obj)
    {
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        GameManager gameManager = GameManager.Instance;
        WorkerManager.Instance.setWorkForWorker();
        // The timer comes from the static row for nextLevel, like the lab upgrade.
        gameManager.townHallTimer = PatchManager.Instance.townHallSDs[(int)objData["nextLevel"]].buildTime;
        gameManager.currentGold = (int)objData["playerNewMoney"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.townHall][0] = true;
        gameManager.UpdateBuildingStates();
        gameManager.updateUiNumbers();
    }
    public void handleUpdateOilStorageWSReq(UpgradeOilStorageResponse obj, object[] args)
    {
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        GameManager gameManager = GameManager.Instance;
        int index = (int)args[0];
        WorkerManager.Instance.setWorkForWorker();
        // Oil storage args[0] gets the next level's build time; money and used gems come from the
        // reply.
        gameManager.oilStorageTimer[index] = GameManager.Instance.patchManager.OilStorageSDs[GameManager.Instance.OilStorageLevels[index] + 1].buildTime;
        gameManager.currentGold = (int)objData["playerNewMoney"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.oilStorage][index] = true;
        gameManager.UpdateBuildingStates();
        gameManager.updateUiNumbers();

    }

    public void handleUpdateGoldStorageWSReq(UpgradeGoldStorageResponse obj, object[] args)
    {
        Hashtable objData = JSON.JsonDecode(JsonMapper.ToJson(obj)) as Hashtable;
        int index = (int)args[0];
        GameManager gameManager = GameManager.Instance;
        WorkerManager.Instance.setWorkForWorker();
        // Gold storage args[0] gets the next level's build time; money and used gems come from the
        // reply.
        gameManager.goldStorageTimer[index] = GameManager.Instance.patchManager.GoldStorageSDs[GameManager.Instance.GoldStorageLevels[index] + 1].buildTime;
        gameManager.currentGold = (int)objData["playerNewMoney"];
        gameManager.gemsUsed = (int)objData["playerUsedGem"];
        gameManager.BuildingUpdate[BuildingHandler.BuildingTypes.goldStorage][index] = true;
        gameManager.UpdateBuildingStates();
        gameManager.updateUiNumbers();

    }
    #endregion
    /// <summary>
    /// Stamps the send time and token, records the request with its args and callbacks, then packs
    /// and sends it. Missing callbacks become empty actions so the dispatcher can call them without
    /// null checks.
    /// </summary>
    public void ConvertToMsgPckAndSend(GeneralWebSocketMessage gwsm, object[] args = null, Action sucessAction = null, Action failAction = null)
    {
        gwsm.sendTime = GetTimeStampInMillis();
        gwsm.wsMessageId = messageToken;
        wsRequestPairObject responseInvoker = new wsRequestPairObject((WebSocketCommand.Command)gwsm.command, messageToken);
        responseInvoker.args = args;
        responseInvoker.onUnSuccessAction = failAction ?? new Action(() => { });
        responseInvoker.onSuccessAction = sucessAction ?? new Action(() => { });
		responseInvoker.SentTime = Time.timeSinceLevelLoad;
        // Only one request per command may be pending at a time. A second one is dropped with a
        // log and its callbacks never run. PROCESS_WEAPON_QUEUE is the one exception and may have
        // several requests in flight.
        if (gwsm.command != (int)WebSocketCommand.Command.PROCESS_WEAPON_QUEUE && requestsList.Any(t => t.command == responseInvoker.command))

        {
            // A refused request logs an error and returns before being recorded, so it gets no
            // token and none of its callbacks will run.
            Debug.LogError("Wait for last service response! : " + Enum.GetName(typeof(WebSocketCommand.Command), gwsm.command));
            return;
        }
        // The request is recorded and the token advanced before the connection check. A request
        // that is not sent still holds its command in requestsList until a reply with its token
        // arrives.
        requestsList.Add(responseInvoker);
        MemoryStream ms = new MemoryStream();
        ms.Position = 0;
        // Packed with false as the options argument, unlike the SuppressTypeInformation option
        // used in sendCheckVersionWSReq.
        MsgPack.Serialize(gwsm, ms, false);
        ms.Position = 0;
        messageToken += 2;
        if (ws == null || !ws.IsAlive)
        {
            Debug.LogError("No Connection Available");
            return;
        }
        ws.Send(ms.GetBuffer());
    }
    /// <summary>
    /// Seconds since 1970 from UtcNow plus timeDif, giving the server-aligned clock every countdown
    /// uses. It reads timeDif through the static instance, so Instance must have been accessed
    /// before.
    /// </summary>
    public static long GetTimeStamp()
    {
        long ticks = System.DateTime.UtcNow.Ticks - System.DateTime.Parse("01/01/1970 00:00:00").Ticks;
        // 10,000,000 ticks make one second.
        ticks /= 10000000; //Convert windows ticks to seconds
        ticks+=instance.timeDif;
        return ticks;
    }

    /// <summary>
    /// Milliseconds since 1970 from UtcNow, without timeDif; it is used for the sendTime stamps on
    /// requests.
    /// </summary>
    public static long GetTimeStampInMillis()
    {
        long ticks = System.DateTime.UtcNow.Ticks - System.DateTime.Parse("01/01/1970 00:00:00").Ticks;
        ticks /= 10000; //Convert windows ticks to milliseconds
        return ticks;
    }

    /// <summary>
    /// Clears the inventory and fills it again. Each weapon has t for server type, c for count, l
    /// for level and u for upgrading. An upgrading weapon sets the lab state: time left plus 2, and
    /// a duration of end minus start in seconds, so 0 and 7,200,000 ms give 7200.
    /// </summary>
    static void HandleWeaponsInInventory(ArrayList weapons, long upgradeEnd, long upgradeStart)
    {
        WeaponManager.Instance.weaponsInventory.Clear();
        for (int i = 0; i < weapons.Count; i++)
        {
            Hashtable weaponItem = weapons[i] as Hashtable;
            WeaponManager.Instance.addWeaponToInventory(WeaponManager.getWeaponTypeByServerType((int)weaponItem["t"]), (int)weaponItem["c"]);
            WeaponManager.Instance.setWeaponLevel(WeaponManager.getWeaponTypeByServerType((int)weaponItem["t"]), (int)weaponItem["l"]);
            if ((bool)weaponItem["u"])
            {
                LabManager.Instance.updatingWeapon = WeaponManager.getWeaponTypeByServerType((int)weaponItem["t"]);
                LabManager.Instance.labOnTheGo = true;
                LabManager.Instance.upgradeType = LabManager.LabItemType.Weapon;
                LabManager.Instance.timerTickInSeconds = (int)(upgradeEnd / 1000 - GetTimeStamp()) + 2;
                LabManager.Instance.updateDurationInSeconds = (int)(upgradeEnd / 1000 - upgradeStart / 1000);
            }
        }
    }
}
