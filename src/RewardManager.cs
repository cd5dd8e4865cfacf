/*
 * Keeps one persistent reward controller that holds daily, first-week, starter and league reward
 * data plus the player's ticket inventory, and draws them into tk2d dialog objects. Reward lists
 * are filled from PatchManager or by other callers, then prepare, prepareSevenDyasLoginGifts and
 * setLeagueDialog turn them into sprites and text on prefab children. The timer methods are called
 * from outside and tick their countdowns down one unit per call. Checkbox callbacks registered in
 * Start flip per-type show flags, which showRewardsInventory reads to filter and group the
 * inventory. Ticket dialogs filter rewardsInventoryList by reward type and pass the result to
 * TicketDisplayHandler, and claims go out through WebServiceUtil.
 */
using UnityEngine;
using System;
using System.Collections.Generic;  // needed for lists
using System.Linq;
using LitJson;

/// <summary>
/// MonoBehaviour kept alive across scene loads; Awake keeps the first instance and destroys later
/// copies, and Instance falls back to the component on the object named GameManager.
/// </summary>
public class RewardManager : MonoBehaviour {
    /// <summary>
    /// Kind of reward; only the four ticket values can be hidden by the inventory filters, and
    /// rewardShared is blanked in showRewardInUi while ArmoryLevel is below 1.
    /// </summary>
    public enum RewardType  {
        ticketGold, ticketOil,ticketTime,ticketBoost,rewardGem,rewardXP,rewardWeapon,rewardShared
    }
    public enum Type
    {
        instant, ticket
    }
    /// <summary>
    /// Message category passed to WebServiceUtil.sendClaimMessageRequest; this class sends
    /// weekLeagueReward for league claims and starterDailyLoginReward for the starter login claim.
    /// </summary>
    public enum messageType
    {
        personalMessage,battle,achievement,dailyLoginReward,dailyMissionReward,starterDailyLoginReward,weekLeagueReward,monthLeagueReward,missionChest,attackChest,questChest
    }

    /// <summary>
    /// Plain data record for one reward; value is shown through FormatNumber for gold and oil,
    /// through stilizeTime for time and boost tickets, and as raw text for gems. Since this is a
    /// class, every list holding a Reward shares the same object.
    /// </summary>
    public class Reward
    {
        /// <summary>
        /// Slot state; prepare styles each daily slot by it, and disableChildWithId sets it to past
        /// when a slot is claimed.
        /// </summary>
        public RewardIndex available;
        public int value;
        public int index;
        public Type tType;
        public RewardType rType;
        /// <summary>
        /// Links a daily-gift slot to its claim message; prepare copies it into the slot handler's
        /// rewardId.
        /// </summary>
        public int messageID;
        /// <summary>
        /// Identifies an inventory entry; removeTicketFromInventory matches on it.
        /// </summary>
        public int ticketID;
        public string shardName;
    }

    /// <summary>
    /// Rewards for one rank band of a league; when startRank equals endRank, setLeagueDialog prints
    /// a single rank, otherwise a range. id is what claimLeagueReward sends.
    /// </summary>
    public class LeagueReward
    {
        public int leagueLevel;
        public int startRank;
        public int endRank;
        public int id;
        public List<Reward> ListOfRewards = new List<Reward>();
    }
    

    /// <summary>
    /// Rewards for one day of the first-week login dialog; ListOfRewards has no initializer, so it
    /// stays null until whoever builds the entry assigns it.
    /// </summary>
    public class FirstSevenDaysReward
    {
        public List<Reward> ListOfRewards;
    }
    public enum RewardIndex
    {
        available,future,past
    }

    /// <summary>
    /// Monthly daily-gift slots in display order; index i maps to child i of rewardDialog in
    /// prepare and SetAvailableRewardMessageId.
    /// </summary>
    public List<RewardManager.Reward> dailyGiftRewardsList = new List<RewardManager.Reward>();
    public List<RewardManager.Reward> vasDailyGiftRewardsList = new List<RewardManager.Reward>();
    /// <summary>
    /// One inner list per league, starting at league 2; setLeagueDialog reads
    /// leagueRewards[leagueLevel - 2], so league 2 is at index 0 and league 5 at index 3.
    /// </summary>
    public List<List<LeagueReward>> leagueRewards = new List<List<LeagueReward>>();

    /// <summary>
    /// Only the entry at index 0 is sent per claimLeagueReward call.
    /// </summary>
    public List<LeagueReward> claimableLeagueRewards = new List<LeagueReward>();

    public List<FirstSevenDaysReward> firstSevenDaysLoginRewardsList = new List<FirstSevenDaysReward>();

    public List<LeagueReward> starterDailyLoginRewards = new List<LeagueReward>();
    public List<message> questChestmsg = new List<message>();
    /// <summary>
    /// Countdown shown on the next daily slot; updateMonthlyRewardTimer lowers it by one per call
    /// and holds it at 0.
    /// </summary>
    public int nextMonthlyRewardTimer;
    public bool dailyLoginRewardAvailable;
    /// <summary>
    /// Inventory type filters toggled by the checkboxes wired in Start; all four start true.
    /// </summary>
    bool  goldShow, oilShow, timeShow, boostShow;

    public int missionRenewCost;

    public int attackChestNumber;
    public bool inCoolDown;
    public int coolDownTimer;

    public message attackChestmsg;
    public List<QuestItem> doneQuestsList;

    public message missionBigChest;
    /// <summary>
    /// When true, updateFirstLoginRewardTimer clears the countdown text instead of ticking it.
    /// </summary>
    public bool loginAvailabe;
    public int loginAvailableInt;
    /// <summary>
    /// Today's starter login message; claimStarterDayLoginReward sends its messageId and the
    /// message itself.
    /// </summary>
    public message todayId;
    /// <summary>
    /// Countdown to the next login reward; updateFirstLoginRewardTimer keeps it at 1 or more.
    /// </summary>
    public int nextLoginAvailabletime;
    public float timer = 0;

    public int leagueTimer;

    public int leagueLevel;

    public GameObject BigChestObject;

    public MissionsHandler Missions;
    public GameObject levelUpDialog;
    /// <summary>
    /// Multiplier label of the slot that shows the monthly countdown; prepare picks it,
    /// disableChildWithId moves it to the following slot, and while it is null
    /// updateMonthlyRewardTimer does nothing.
    /// </summary>
    private tk2dTextMesh nextRewardObject;

    public GameObject nextLoginRewardObject;
    private tk2dTextMesh nextLoginRewardObjectText;

    public GameObject rewardDialog;
    public GameObject sevenDaysLoginRewardDialog;

    private static RewardManager instance;

    public List<ShardReward> ShardsToReward;
    /// <summary>
    /// Tickets the player owns; several entries may share the same type and value, which
    /// showRewardsInventory groups into one row with a count.
    /// </summary>
    public List<RewardManager.Reward> rewardsInventoryList = new List<RewardManager.Reward>();
    public GameObject inventoryPositioner;
    public GameObject timeTicketDialogPositioner;
    /// <summary>
    /// Passed to FirstWeekLoginHandler.initantiation before the day lists are handed over.
    /// </summary>
    public int availableForSevenDaysLogin;

    public GameObject leagueLogo;
    public GameObject leagueRewardPrefab;
    public GameObject leagueRewardContainer;
    public GameObject leagueRankTextPrefab;

    /// <summary>
    /// Set to 100 and 0 in Start.
    /// </summary>
    public int BigChestMax;
    public int BigChestNow;
    
    /// <summary>
    /// Singleton guard: the first instance survives scene changes, and any later copy destroys its
    /// whole GameObject, not just this component.
    /// </summary>
    private void Awake()
    {
        if(instance == null)
        {
            GameObject.DontDestroyOnLoad(this.gameObject);
            instance = this;
            
            
        }
        else if(instance != this)
        {
            Destroy(this.gameObject);
        }

        
    }

	// Use this for initialization
	void Start () {

        // Start resets shard rewards and the big-chest counters, caches the login countdown label
        // and wires the four inventory filter checkboxes.
        ShardsToReward = new List<ShardReward>();
        BigChestMax = 100;
        BigChestNow = 0;
        
        // nextLoginRewardObject must be assigned and carry a tk2dTextMesh;
        // updateFirstLoginRewardTimer writes through this cached reference.
        nextLoginRewardObjectText = nextLoginRewardObject.GetComponent<tk2dTextMesh>();
        // All four filters start on, so the first inventory view shows every ticket type.
        goldShow = true;
        oilShow = true;
        timeShow = true;
        boostShow = true;

        // Each checkbox gets a yes and a no callback that set its flag and redraw the inventory at
        // once. GoldCheckBox, OilCheckBox, BoostCheckBox and TimeCheckBox must exist and be active
        // when Start runs, because GameObject.Find returns null otherwise.
        GameObject.Find("GoldCheckBox").GetComponentInChildren<CheckBoxHandler>().globalYesAction = () =>
        {
            goldShow = true;
            showRewardsInventory();
        };

        GameObject.Find("GoldCheckBox").GetComponentInChildren<CheckBoxHandler>().globalNoction = () =>
        {
            goldShow = false;
            showRewardsInventory();
        };

        GameObject.Find("OilCheckBox").GetComponentInChildren<CheckBoxHandler>().globalYesAction = () =>
        {
            oilShow = true;
            showRewardsInventory();
        };

        GameObject.Find("OilCheckBox").GetComponentInChildren<CheckBoxHandler>().globalNoction = () =>
        {
            oilShow = false;
            showRewardsInventory();
        };
        
        GameObject.Find("BoostCheckBox").GetComponentInChildren<CheckBoxHandler>().globalYesAction = () =>
        {
            boostShow = true;
            showRewardsInventory();
        };

        GameObject.Find("BoostCheckBox").GetComponentInChildren<CheckBoxHandler>().globalNoction = () =>
        {
            boostShow = false;
            showRewardsInventory();
        };
        
        GameObject.Find("TimeCheckBox").GetComponentInChildren<CheckBoxHandler>().globalYesAction = () =>
        {
            timeShow = true;
            showRewardsInventory();
        };

        GameObject.Find("TimeCheckBox").GetComponentInChildren<CheckBoxHandler>().globalNoction = () =>
        {
            timeShow = false;
            showRewardsInventory();
        };

    }
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// Called once per tick from outside. Anchor, position and scale are reapplied on every call
    /// because the label is a slot multiplier that prepare shrank to zero scale; this brings it
    /// back to full size.
    /// </summary>
    public void updateMonthlyRewardTimer()
    {
        if (nextRewardObject != null)
        {
            // At 0 the subtraction is 0, so the counter stays at 0 instead of going negative; at
            // 60 it becomes 59.
            nextMonthlyRewardTimer -= nextMonthlyRewardTimer > 0 ? 1 : 0;
            nextRewardObject.anchor = TextAnchor.MiddleCenter;
            nextRewardObject.gameObject.transform.localPosition = new Vector3(1.3f, -0.5f, 0);
            nextRewardObject.gameObject.transform.localScale = new Vector3(1, 1, 1);
            nextRewardObject.text = GameManager.Instance.stilizeTime(nextMonthlyRewardTimer, false);
        }
        
    }

    /// <summary>
    /// Ticks the first-login countdown only while no login reward is available; otherwise it blanks
    /// the label.
    /// </summary>
    public void updateFirstLoginRewardTimer()
    {
        if (!loginAvailabe)
        {
            if (nextLoginRewardObjectText != null)
            {
                // Decrement, then undo if the result is below 1: from 5 it becomes 4, but from 1
                // it drops to 0 and returns to 1, so the shown value never goes under 1.
                nextLoginAvailabletime--;

                if(nextLoginAvailabletime<1 ) nextLoginAvailabletime++;

                nextLoginRewardObjectText.text = GameManager.Instance.stilizeTime(nextLoginAvailabletime, false);
            }
        }
        else
        {
            nextLoginRewardObjectText.text = string.Empty;
        }
    }

    /// <summary>
    /// Marks the daily slot whose rewardId equals id as claimed: it scans the first 31 children of
    /// rewardDialog, sets the slot's Reward to past, shows the tick, dims icon, text and shade to
    /// half alpha and hides the glow. Only the first match is changed, and the countdown label then
    /// moves on.
    /// </summary>
    public void disableChildWithId(int id)
    {
        for(int i =0;i<31;i++)
        {
            Transform obj = rewardDialog.transform.GetChild(i);

            if(obj.GetComponent<MonthDailyLoginGiftHandler>().rewardId== id)
            {
                // disable gem label
                obj.GetComponent<MonthDailyLoginGiftHandler>().me.available = RewardIndex.past;
                // Child 1 is the icon sprite and child 0 the value text, the same layout prepare
                // relies on.
                Transform gemLabel = obj.GetChild(1);
                Transform gemCondition = obj.GetChild(0);
                obj.transform.Find("tick").localScale = new Vector3(1, 1, 1);

                // Alpha 127 gives the same dimmed look prepare applies to past slots.
                gemLabel.transform.GetComponent<tk2dSprite>().color = new Color32(255, 255, 255, 127);
                gemCondition.transform.GetComponent<tk2dTextMesh>().color = new Color32(255, 255, 255, 127);
                gemCondition.transform.GetComponent<tk2dTextMesh>().color2 = new Color32(255, 255, 255, 127);
                obj.transform.Find("shade").GetComponent<tk2dSprite>().color = new Color32(255, 255, 255, 127);
                obj.transform.Find("glow").localScale = new Vector3(0,0,0);
                // After marking slot i as past, the countdown moves to the next slot's multiplier
                // label. If i is the last existing child, there is no countdown label left.
                nextRewardObject = i + 1 < rewardDialog.transform.childCount ? rewardDialog.transform.GetChild(i + 1).transform.Find("multiplier").GetComponent<tk2dTextMesh>() : null;

                return;
            }
        }
    }

    /// <summary>
    /// Builds the monthly dialog from dailyGiftRewardsList. Slots at index days or above are
    /// destroyed; the rest get their Reward, message id, value text, icon and colors by type, then
    /// styling by state. dailyGiftRewardsList must hold at least days entries, and days of 30
    /// removes only the 31st slot.
    /// </summary>
    public void prepare(int days)
    {
        for (int i = 0; i < 31; i++)
        {
            Transform obj = rewardDialog.transform.GetChild(i);
            if (i>=days)
            {
                // Destroy takes effect at the end of the frame, so GetChild(i) on later iterations
                // still sees all 31 children and indexes stay aligned with the reward list.
                Destroy(obj.gameObject);
                continue;
            }
            Transform gemLabel = obj.GetChild(1);
            Transform gemCondition = obj.GetChild(0);


            Reward tempR = dailyGiftRewardsList[i];
            // rewardId is what disableChildWithId matches against, and SetAvailableRewardMessageId
            // may overwrite it later.
            obj.GetComponent<MonthDailyLoginGiftHandler>().rewardId = tempR.messageID;
            obj.GetComponent<MonthDailyLoginGiftHandler>().me = tempR;
            // Default text is the raw value; the switch replaces it for gold, oil, time and boost,
            // while gem and weapon keep it.
            gemCondition.GetComponent<tk2dTextMesh>().text = "" + tempR.value;
            
            // Types with no case, such as rewardXP and rewardShared, keep the prefab's icon and
            // colors.
            switch (tempR.rType)
            {
                case RewardType.rewardGem:
                    gemLabel.transform.GetComponent<tk2dSprite>().spriteId = 4;
                    gemCondition.transform.GetComponent<tk2dTextMesh>().color2 = new Color32(0, 225, 255, 255);
                    break;
                case RewardType.rewardWeapon:
                    gemLabel.transform.GetComponent<tk2dSprite>().spriteId = 4;
                    break;
                case RewardType.ticketBoost:
                    gemCondition.GetComponent<tk2dTextMesh>().text = GameManager.Instance.stilizeTime(tempR.value, true);
                    gemLabel.transform.GetComponent<tk2dSprite>().spriteId = 0;
                    gemCondition.transform.GetComponent<tk2dTextMesh>().color2 = new Color32(21, 169, 247, 255);
                    break;
                case RewardType.ticketGold:
                    gemCondition.transform.GetComponent<tk2dTextMesh>().color2 = new Color32(255, 206, 0, 255);

                    gemCondition.GetComponent<tk2dTextMesh>().text = GameManager.FormatNumber( tempR.value);
                    gemLabel.transform.GetComponent<tk2dSprite>().spriteId = 1;
                    break;
                case RewardType.ticketOil:
                    gemLabel.transform.GetComponent<tk2dSprite>().spriteId = 2;
                    gemCondition.GetComponent<tk2dTextMesh>().text = GameManager.FormatNumber(tempR.value);
                    gemCondition.transform.GetComponent<tk2dTextMesh>().color2 = new Color32(99, 99, 99, 255);
                    break;
                case RewardType.ticketTime:
                    gemLabel.transform.GetComponent<tk2dSprite>().spriteId = 3;
                    gemCondition.GetComponent<tk2dTextMesh>().text = GameManager.Instance.stilizeTime(tempR.value, true);
                    gemCondition.transform.GetComponent<tk2dTextMesh>().color2 = new Color32(144, 248, 0, 255);
                    break;

                
            }
            // Every multiplier label starts hidden; only the one picked as nextRewardObject is
            // scaled back up by updateMonthlyRewardTimer.
            obj.transform.Find("multiplier").localScale = new Vector3(0,0,0);
            // Available slot: tick hidden, glow shown.
            if (tempR.available == RewardIndex.available)
            {
                obj.transform.Find("tick").localScale = new Vector3(0, 0, 0);
                obj.transform.Find("glow").localScale = new Vector3(1, 1, 1);
            }
            else if (tempR.available == RewardIndex.future)
            {
                // A future slot directly after a past one becomes the countdown target. If an
                // available slot sits between them, no slot qualifies here and nextRewardObject
                // keeps whatever it held before.
                if (dailyGiftRewardsList[i - 1].available == RewardIndex.past)
                {
                    nextRewardObject=obj.transform.Find("multiplier").GetComponent<tk2dTextMesh>();

                }
                obj.transform.Find("tick").localScale = new Vector3(0, 0, 0);
                gemLabel.transform.GetComponent<tk2dSprite>().color = Color.gray;
                gemCondition.transform.GetComponent<tk2dTextMesh>().color = Color.gray;
                gemCondition.transform.GetComponent<tk2dTextMesh>().color2 = Color.gray;
            }
            else if(tempR.available == RewardIndex.past)
            {
                obj.transform.Find("tick").localScale = new Vector3(1, 1, 1);

                gemLabel.transform.GetComponent<tk2dSprite>().color = new Color32(255, 255, 255, 127);
                gemCondition.transform.GetComponent<tk2dTextMesh>().color = new Color32(255, 255, 255, 127);
                gemCondition.transform.GetComponent<tk2dTextMesh>().color2 = new Color32(255, 255, 255, 127);
                obj.transform.Find("shade").GetComponent<tk2dSprite>().color = new Color32(255, 255, 255, 127);
            }


        }
    }
    /// <summary>
    /// Calls initantiation once with availableForSevenDaysLogin, then setObject for each day, with
    /// the day index equal to its position in firstSevenDaysLoginRewardsList.
    /// </summary>
    public void prepareSevenDyasLoginGifts()
    {
        FirstWeekLoginHandler reward = sevenDaysLoginRewardDialog.transform.GetComponent<FirstWeekLoginHandler>();
        reward.initantiation(availableForSevenDaysLogin);

        for (int i = 0; i < firstSevenDaysLoginRewardsList.Count; i++)
        {
            FirstSevenDaysReward file = firstSevenDaysLoginRewardsList[i];
            reward.setObject(i, file.ListOfRewards);         
            

               
        }
    }
    
    /// <summary>
    /// Returns the cached instance; if it is accessed before Awake has run, it looks up the object
    /// named GameManager and caches its RewardManager, so that object must exist by then.
    /// </summary>
    public static RewardManager Instance
    {
        get
        {
            return instance ?? (instance = GameObject.Find("GameManager").GetComponent<RewardManager>());
        }
    }

    /// <summary>
    /// Appends PatchManager's daily rewards to dailyGiftRewardsList and returns that same list. It
    /// does not clear first, so calling it twice lists every entry twice. The Reward objects are
    /// shared, not copied, so later state changes show through PatchManager's list too.
    /// </summary>
    public List<Reward> fillRewardListFromPatchManager()
    {
        List<RewardManager.Reward> config = PatchManager.Instance.DailyRewardSds;
        for (int i = 0; i < config.Count; i++)
        {
            RewardManager.Reward newReward = config[i];
            dailyGiftRewardsList.Add(newReward);
        }
		return dailyGiftRewardsList;
	}

    /// <summary>
    /// Finds the first slot in the available state and sets its handler's rewardId to messageId, so
    /// a later disableChildWithId(messageId) finds that slot. Index i maps to rewardDialog child i
    /// as in prepare; nothing changes when no slot is available.
    /// </summary>
    internal void SetAvailableRewardMessageId(int messageId)
    {
        for (int i = 0; i < dailyGiftRewardsList.Count; i++)
        {
            if (dailyGiftRewardsList[i].available == RewardIndex.available)
            {
                rewardDialog.transform.GetChild(i).GetComponent<MonthDailyLoginGiftHandler>().rewardId = messageId;
                return;
            }
        }
    }

    /// <summary>
    /// Fills DisplayPopUp's reward list, then asks InterfaceManager's displayMenu to show popup
    /// type with act as its callback. The list is cleared first, so each call replaces the previous
    /// set.
    /// </summary>
    public void showRewardInUi(List<Reward> reward, int type,System.Action act=null)
    {
        GameObject.Find("DisplayPopUp").GetComponent<RewardDisplayHandler>().rewards.Clear();
        for (int i = 0; i < reward.Count; i++)
        {
            RewardManager.Reward rew = reward[i];
            // Shared rewards get value -1 while ArmoryLevel is below 1. This writes into the
            // caller's Reward object itself, so the change stays on it after the popup closes.
            if (rew.rType == RewardManager.RewardType.rewardShared && GameManager.Instance.ArmoryLevel < 1)
            {
                rew.value = -1;
            }
            GameObject.Find("DisplayPopUp").GetComponent<RewardDisplayHandler>().rewards.Add(rew);
        }
		GameObject.Find ("InterfaceManager").GetComponent<displayMenu> ().showPopUpDialog (type,act);
    }

    /// <summary>
    /// Sorts the inventory by type then value, skips types whose filter is off, and groups entries
    /// with equal type and value; ShowReward holds one entry per group and numberof the count at
    /// the same index. For example, gold tickets of 500, 1000 and 500 give ShowReward [gold 500,
    /// gold 1000] and numberof [2, 1].
    /// </summary>
    public void showRewardsInventory()
    {
        List<RewardManager.Reward> ShowReward = new List<RewardManager.Reward>();
        List<int> numberof = new List<int>();
        // Enums sort by their underlying value, so groups come out in declaration order (gold,
        // oil, time, boost, then the rest) with ascending value inside each type.
        List<RewardManager.Reward> tempRewardsInventoryList = (from o in rewardsInventoryList
                                                               orderby o.rType, o.value
                                                               select o).ToList();

        for (int i = 0; i < tempRewardsInventoryList.Count; i++)
        {
            RewardManager.Reward OneRew = tempRewardsInventoryList[i];
            // Only the four ticket types can be filtered out; gem, XP, weapon and shared entries
            // always pass.
            if (((!boostShow) && (OneRew.rType == RewardManager.RewardType.ticketBoost)) ||
                ((!oilShow) && (OneRew.rType == RewardManager.RewardType.ticketOil)) ||
                ((!timeShow) && (OneRew.rType == RewardManager.RewardType.ticketTime)) ||
                ((!goldShow) && (OneRew.rType == RewardManager.RewardType.ticketGold))) continue;
            bool found = false;
            for (int j = 0; j < ShowReward.Count; j++)
            {
                RewardManager.Reward ShowOneRew = ShowReward[j];
                if ((ShowOneRew.rType == OneRew.rType) && (ShowOneRew.value == OneRew.value))
                {
                    found = true;
                    numberof[j]++;
                    break;
                }
            }
            if (found == false)
            {
                ShowReward.Add(OneRew);
                numberof.Add(1);
            }
        }

        // Destruction is deferred to the end of the frame, so the loop can index children while
        // destroying them; the old objects are still present when the handler adds new ones this
        // frame.
        for (int i = 0; i < inventoryPositioner.transform.childCount; i++)
            Destroy(inventoryPositioner.transform.GetChild(i).gameObject);

        inventoryPositioner.transform.GetComponent<InventoryDisplayHandler>().inventoryItemDisplayer(numberof, ShowReward);
    }

    /// <summary>
    /// Lists every time ticket, ungrouped, in the shared ticket positioner, then sets the
    /// BoostSpeedUp panel's icon and timer from the selected building's remaining upgrade time and
    /// total upgrade time. When less than 1 unit remains, the ticket list is hidden through
    /// displayMenu.
    /// </summary>
    public void makeTimeTicketsForUseTicketDialog()
    {
        List<RewardManager.Reward> ShowReward = (from o in rewardsInventoryList
                                                 where o.rType == RewardManager.RewardType.ticketTime
                                                 select o).ToList();

        for (int i = 0; i < timeTicketDialogPositioner.transform.childCount; i++)
            Destroy(timeTicketDialogPositioner.transform.GetChild(i).gameObject);

        // The flag pair false, false separates this call from the weapon variant (true, false) and
        // the lab variant (false, true).
        timeTicketDialogPositioner.transform.GetComponent<TicketDisplayHandler>().showListofTimeTicketsForUse(ShowReward, false, false);

        GameObject.Find("BoostSpeedUp").transform.FindChild("buildingIcon").GetComponent<tk2dSprite>().spriteId = GameManager.Instance.patchManager.getBuildingIconById(GameManager.Instance.selectedBuildingName);
        GameObject.Find("BoostSpeedUp").transform.FindChild("timeTextInTicketDialog").GetComponent<TicketDialogTimerHandler>().timer = GameManager.Instance.getBuildingUpdateTimerRemaining(GameManager.Instance.selectedBuildingName, GameManager.Instance.selectedBuildingIndex);
        GameObject.Find("BoostSpeedUp").transform.FindChild("timeTextInTicketDialog").GetComponent<TicketDialogTimerHandler>().maxTimer = GameManager.Instance.patchManager.getBuildingUpdateTime(GameManager.Instance.selectedBuildingName, GameManager.Instance.selectedBuildingIndex);

        if (GameManager.Instance.getBuildingUpdateTimerRemaining(GameManager.Instance.selectedBuildingName, GameManager.Instance.selectedBuildingIndex) <1)
        {
            GameObject.Find("InterfaceManager").GetComponent<displayMenu>().hideTicketsList();
        }
    }

    /// <summary>
    /// Clears both the weapon ticket positioner and the weapon building buttons, then lists all
    /// time tickets with the first flag set.
    /// </summary>
    public void makeTimeTicketsForUseWeaponDialog()
    {
        Transform pos = GameObject.Find("ticketPositionerInWeapon").transform;
        for (int i = 0; i < pos.transform.childCount; i++)
            Destroy(pos.transform.GetChild(i).gameObject);

        Transform pos2 = GameObject.Find("weaponBuildingButtonsPosition").transform;
        for (int i = 0; i < pos2.transform.childCount; i++)
            Destroy(pos2.transform.GetChild(i).gameObject);

       



        List<RewardManager.Reward> ShowReward = (from o in rewardsInventoryList
                                                 where o.rType == RewardManager.RewardType.ticketTime
                                                 select o).ToList();

        pos.transform.GetComponent<TicketDisplayHandler>().showListofTimeTicketsForUse(ShowReward, true, false);
    }

    /// <summary>
    /// Same as the weapon variant but for InLabContent, with the second flag set instead.
    /// </summary>
    public void makeTimeTicketsForUseLabDialog()
    {
        Transform pos = GameObject.Find("InLabContent").transform;
        for (int i = 0; i < pos.transform.childCount; i++)
            Destroy(pos.transform.GetChild(i).gameObject);

        List<RewardManager.Reward> ShowReward = (from o in rewardsInventoryList
                                                 where o.rType == RewardManager.RewardType.ticketTime
                                                 select o).ToList();

        pos.transform.GetComponent<TicketDisplayHandler>().showListofTimeTicketsForUse(ShowReward, false, true);
    }

    /// <summary>
    /// Shows boost tickets in the same positioner the time-ticket dialog uses, so opening one
    /// replaces the other's items. Timer and maximum come from GameManager's per-building boost
    /// arrays indexed by selectedBuildingIndex.
    /// </summary>
    public void makeBoostTicketsForUseTicketDialog()
    {
        List<RewardManager.Reward> ShowReward = (from o in rewardsInventoryList
                                                 where o.rType == RewardManager.RewardType.ticketBoost
                                                 select o).ToList();

        for (int i = 0; i < timeTicketDialogPositioner.transform.childCount; i++)
            Destroy(timeTicketDialogPositioner.transform.GetChild(i).gameObject);

        timeTicketDialogPositioner.transform.GetComponent<TicketDisplayHandler>().showListofTimeTicketsForUse(ShowReward, false, false);

        GameObject.Find("BoostSpeedUp").transform.FindChild("buildingIcon").GetComponent<tk2dSprite>().spriteId = GameManager.Instance.patchManager.getBuildingIconById(GameManager.Instance.selectedBuildingName);

        int Max = 0, timer = 0;
        // Building types without a case leave timer and Max at 0.
        switch (GameManager.Instance.selectedBuildingName)
        {
            case BuildingHandler.BuildingTypes.goldMine:
                Max = GameManager.Instance.goldMineBoostTimerMax[GameManager.Instance.selectedBuildingIndex];
                timer = GameManager.Instance.goldMineBoostTimer[GameManager.Instance.selectedBuildingIndex];
                break;
            case BuildingHandler.BuildingTypes.oilDrill:
                Max = GameManager.Instance.DrillBoostTimerMax[GameManager.Instance.selectedBuildingIndex];
                timer = GameManager.Instance.DrillBoostTimer[GameManager.Instance.selectedBuildingIndex];
                break;
			case BuildingHandler.BuildingTypes.barracks:
                Max = GameManager.Instance.BarracksBoostingTimerMax[GameManager.Instance.selectedBuildingIndex];
                timer = GameManager.Instance.BarracksBoostingTimer[GameManager.Instance.selectedBuildingIndex];
                break;
            case BuildingHandler.BuildingTypes.oilBarracks:
                Max = GameManager.Instance.OilBarracksBoostingTimerMax[GameManager.Instance.selectedBuildingIndex];
                timer = GameManager.Instance.OilBarracksBoostingTimer[GameManager.Instance.selectedBuildingIndex];
                break;
        }
        // A sum of 0, such as timer 0 and Max 0 from a type without a case, becomes 1 of 1, so the
        // timer handler never gets a zero maximum.
        if ((timer + Max) == 0)
        {
            timer = Max = 1;
        }
        GameObject.Find("BoostSpeedUp").transform.FindChild("timeTextInTicketDialog").GetComponent<TicketDialogTimerHandler>().timer = timer;
        GameObject.Find("BoostSpeedUp").transform.FindChild("timeTextInTicketDialog").GetComponent<TicketDialogTimerHandler>().maxTimer = Max;
    }

    /// <summary>
    /// Removes only the first entry whose ticketID equals i; if none matches, the list is left
    /// unchanged.
    /// </summary>
    public void removeTicketFromInventory(int i)
    {
        for (int j = 0; j < rewardsInventoryList.Count; j++)
        {
            if (rewardsInventoryList[j].ticketID == i)
            {
                rewardsInventoryList.RemoveAt(j);
                return;
            }
        }
    }

    /// <summary>
    /// Rebuilds the league panel: resets the list position, destroys old rows, sets the logo and
    /// name for leagueLevel, then for each rank band adds a rank label followed by one icon per
    /// reward.
    /// </summary>
    public void setLeagueDialog()
    {
        GameObject.Find("leagueRewardsList").transform.localPosition = Vector3.zero;
        foreach (Transform child in leagueRewardContainer.transform)
        {
            Destroy(child.gameObject);
        }
        int rank = leagueLevel;
        // Levels 0 and 1 have no reward list: the logo gets the same sprite leagueToSpriteId gives
        // them plus the no-league text, and no rows are built.
        if (rank < 2)
        {
            leagueLogo.GetComponent<tk2dSprite>().spriteId = 16;
           
            leagueLogo.transform.FindChild("LeagueRank").GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.no_league, true);
            return;
        }
        leagueLogo.GetComponent<tk2dSprite>().spriteId = leagueToSpriteId(rank);
        // Names come from GameManager's sd tables, the right-to-left table when the language is
        // RTL; both tables need an entry at rank.
        leagueLogo.transform.FindChild("LeagueRank").GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.IsRTL() ? GameManager.Instance.sd.leagueNames[rank] : GameManager.Instance.sd.leagueNamesEN[rank];
        List<LeagueReward> rewardsForThisLeague = leagueRewards[leagueLevel-2]; //minus 2 because sort of array and the first league is starter one and there is no reward for it
        int shiftValue = 25;
        int temp = 0;
        for (int i = 0; i < rewardsForThisLeague.Count; i++)
        {
            // Reset for every band so each row of icons starts at the same x.
            shiftValue = 22;

            string textLanguageConcern = LanguageManager.Instance.IsRTL() ? " ﻪﺒﺗﺭ " : " rank ";
            LeagueReward oneRankReward = rewardsForThisLeague[i];
            // Range label: left-to-right gives startRank, separator, endRank, for example 4 to 10;
            // right-to-left puts endRank first and startRank last.
            if (oneRankReward.startRank != oneRankReward.endRank)
            {
                textLanguageConcern = (!LanguageManager.Instance.IsRTL() ?oneRankReward.startRank : oneRankReward.endRank )+ (LanguageManager.Instance.IsRTL() ? " ﺎﺗ " : " to ") + (LanguageManager.Instance.IsRTL() ? oneRankReward.startRank : oneRankReward.endRank);
            }
            else
            {
                // Single rank: the word goes before the number in left-to-right and after it in
                // right-to-left.
                textLanguageConcern = !LanguageManager.Instance.IsRTL() ? textLanguageConcern + oneRankReward.startRank : oneRankReward.startRank + textLanguageConcern;
            }

            //printing Rank information
            GameObject text = Instantiate(leagueRankTextPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            text.transform.SetParent(leagueRewardContainer.transform);
            // Labels sit at x 168.3 and y temp + 8; temp drops by 17 per band, so the third band's
            // label is at y -26.
            text.transform.localPosition = new Vector3(168.3f, temp + 8, 0);
            text.transform.localScale = new Vector3(1, 1, 1);
            text.GetComponent<tk2dTextMesh>().text = textLanguageConcern;




            for (int j = 0; j < oneRankReward.ListOfRewards.Count; j++)
            {
                GameObject temporary = Instantiate(leagueRewardPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                RewardManager.Reward tempR = oneRankReward.ListOfRewards[j];
                Transform gemLabel = temporary.transform.FindChild("chest_icon");
                Transform gemCondition = temporary.transform.FindChild("count");

                // Same icon and color choices as prepare, except gem text is set here and boost
                // keeps the prefab's text; weapon and unhandled types also keep the prefab text.
                switch (tempR.rType)
                {
                    case RewardManager.RewardType.rewardGem:
                        gemLabel.transform.GetComponent<tk2dSprite>().spriteId = 4;
                        gemCondition.transform.GetComponent<tk2dTextMesh>().color2 = new Color32(0, 225, 255, 255);
                        gemCondition.GetComponent<tk2dTextMesh>().text = tempR.value + "";
                        break;
                    case RewardManager.RewardType.rewardWeapon:
                        gemLabel.transform.GetComponent<tk2dSprite>().spriteId = 4;
                        break;
                    case RewardManager.RewardType.ticketBoost:
                        gemLabel.transform.GetComponent<tk2dSprite>().spriteId = 0;
                        gemCondition.transform.GetComponent<tk2dTextMesh>().color2 = new Color32(21, 169, 247, 255);
                        break;
                    case RewardManager.RewardType.ticketGold:
                        gemCondition.transform.GetComponent<tk2dTextMesh>().color2 = new Color32(255, 206, 0, 255);

                        gemCondition.GetComponent<tk2dTextMesh>().text = GameManager.FormatNumber(tempR.value);
                        gemLabel.transform.GetComponent<tk2dSprite>().spriteId = 1;
                        break;
                    case RewardManager.RewardType.ticketOil:
                        gemLabel.transform.GetComponent<tk2dSprite>().spriteId = 2;
                        gemCondition.GetComponent<tk2dTextMesh>().text = GameManager.FormatNumber(tempR.value);
                        gemCondition.transform.GetComponent<tk2dTextMesh>().color2 = new Color32(99, 99, 99, 255);
                        break;
                    case RewardManager.RewardType.ticketTime:
                        gemLabel.transform.GetComponent<tk2dSprite>().spriteId = 3;
                        gemCondition.GetComponent<tk2dTextMesh>().text = GameManager.Instance.stilizeTime(tempR.value, true);
                        gemCondition.transform.GetComponent<tk2dTextMesh>().color2 = new Color32(144, 248, 0, 255);
                        break;
                }
                temporary.transform.SetParent(leagueRewardContainer.transform);

                // Icons in a band go at x 22, 39, 56 and onward, at y temp + 8.8, slightly above
                // the label's temp + 8.
                temporary.transform.localPosition = new Vector3(shiftValue, temp + 8.8f, 0);
                shiftValue += 17;
            }

        
            temp -=17;
        }

	}
    
    /// <summary>
    /// Sends a claim only for the first claimable reward, tagged weekLeagueReward; with an empty
    /// list nothing is sent. The entry is not removed from claimableLeagueRewards here.
    /// </summary>
    public void claimLeagueReward()
    {
         if(claimableLeagueRewards.Count>0)
             WebServiceUtil.sendClaimMessageRequest(GameManager.Instance, claimableLeagueRewards[0].id, messageType.weekLeagueReward);
    }

    /// <summary>
    /// Claims today's starter login reward with todayId's messageId and also passes todayId;
    /// todayId must be set before this is called.
    /// </summary>
    public void claimStarterDayLoginReward()
    {
        WebServiceUtil.sendClaimMessageRequest(GameManager.Instance, todayId.messageId, messageType.starterDailyLoginReward, todayId);
    }

    /// <summary>
    /// Fixed lookup from league index to logo sprite index. Indices 0 and 1 share one value, and
    /// any index outside 0 to 17 falls through and returns 0, the same result as index 13.
    /// </summary>
    public  int leagueToSpriteId(int leagueIndex)
    {
     int  result = 0;
        switch (leagueIndex)
            {
            case 0:
                result = 16;
                break;
            case 1:
                    result = 16;
                break;
            case 2:
                    result = 12;
                break;
            case 3:
                    result = 14;
                    break;
            case 4:
                    result = 9;
                    break;
            case 5:
                    result = 10;
                    break;
            case 6:
                    result = 11;
                    break;
            case 7:
                    result = 15;
                    break;
            case 8:
                    result = 4;
                    break;
            case 9:
                    result = 3;
                    break;
            case 10:
                    result = 1;
                    break;
            case 11:
                    result = 6;
                    break;
            case 12:
                    result = 2;
                    break;
            case 13:
                    result = 0;
                    break;
            case 14:
                    result = 5;
                    break;
            case 15:
                    result = 7;
                    break;
            case 16:
                    result = 8;
                    break;
            case 17:
                    result = 13;
                    break;
            
            
        }

        return result;
    }

    /// <summary>
    /// Creates a new level-up dialog on each call, places it through positionHandler at 0.5, 0.35
    /// with scale 10 and fills it for level. Its close coroutine runs on this manager, so it stops
    /// if this manager's GameObject is deactivated or destroyed.
    /// </summary>
    public void showLevelUpDialog(int level)
    {
        GameObject go= Instantiate(levelUpDialog, Vector3.zero, Quaternion.identity) as GameObject;
        go.GetComponent<positionHandler>().x = 0.5f;
        go.GetComponent<positionHandler>().y = 0.35f;
        go.transform.localScale = new Vector3(10,10,10);
        go.GetComponent<levelUpDialogHandler>().showLevelUpDialog(level);
        StartCoroutine(go.GetComponent<levelUpDialogHandler>().closeLevelUpDialog());
    }

    /// <summary>
    /// Adds one mission to the handler's list without refreshing the UI; setMissionsUI pushes the
    /// whole list afterwards.
    /// </summary>
    public void setMissions(DailyMissionTemp mission)
    {
        Missions.MissionsList.Add(mission);
    }
  
    public void setMissionsUI()
    {
        Missions.setMissions(Missions.MissionsList, false);
    }

    public void setBigChestBar(int current, int total = -1)
    {
        
    }

    /// <summary>
    /// Maps a shard reward name to its sprite index. Matching is exact and case-sensitive, and any
    /// other name, including null, returns 0.
    /// </summary>
    public int getShardSpriteIdByName(string rewardObjShardName)
    {
        switch (rewardObjShardName)
        {
            case "rwd_shard_blue":
                return 9;
            case "rwd_shard_red":
                return 11;
            case "rwd_shard_brown":
                return 12;
            case "rwd_shard_green":
                return 13;
            case "rwd_shard_purple":
                return 10;
            case "rwd_shard_yellow":
                return 14;
            case "rwd_shard_cyan":
                return 15;
        }
        return 0;
    }
}
