/*
 * Advances the game's countdowns by one tick per call of UpdateTimers, updating HUD text and
 * building scaffold labels and finishing upgrades whose counters reach zero. The timers are fields
 * shared across the GameManager partial class. When an upgrade finishes, the same sequence runs
 * each time: release the worker, ask the server for messages and a lite profile, raise the level,
 * clear the BuildingUpdate flag, and rebuild the building objects. The helpers turn second counts
 * into short labels, map material names to indexes, and tear down tower pieces.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Each call is one tick: every counter drops by one and is clamped at zero, and the labels
    /// show the counters as seconds through stilizeTime. The first two blocks are wrapped in
    /// catch-all handlers, so a failure there drops the rest of that block but not the building
    /// updates. The building, boost, weapon, lab, attack and battle sections are not wrapped, so an
    /// exception in them reaches the caller.
    /// </summary>
    public void UpdateTimers()
    {
        try
        {
            // Counts down to the next keep-alive ping. The ping goes out on the first tick the
            // counter is at or below zero.
            serverSendAliveTimer--;
            // A ping is sent only if the last input started less than 35 seconds ago. If that
            // check fails, the counter keeps going negative, and the ping goes out on the first
            // tick after input resumes.
            if (serverSendAliveTimer <= 0 && Time.time - noInputTimeStart < 35)
            {
                GeneralWebSocketMessage ping = new GeneralWebSocketMessage();
                ping.command = (int)WebSocketCommand.Command.GET_SERVER_TIME;
                WebSocketManager.Instance.ConvertToMsgPckAndSend(ping, null, null, null);
                // Resetting to 30 sets the gap to the next ping at 30 ticks.
                serverSendAliveTimer = 30;
            }

            RewardManager.Instance.updateFirstLoginRewardTimer();
            RewardManager.Instance.updateMonthlyRewardTimer();
            // Clamped at zero so that it never goes negative, which keeps the check against 1
            // below meaningful.
            RewardManager.Instance.leagueTimer -= (RewardManager.Instance.leagueTimer > 0) ? 1 : 0;


            // This runs before the decrement on the next line. If the label object is not in the
            // scene, Find returns null, and the exception skips both the decrement and the VIP
            // sprite update for that tick. For right-to-left languages the label is passed through
            // PersianParser.FixedPersian; otherwise the English text is used.
            GameObject.Find("dailyMissionDialogTimer").GetComponent<tk2dTextMesh>().text = " " + stilizeTime(dailyMissionsTimer, true) + (LanguageManager.Instance.IsRTL() ? PersianParser.FixedPersian("تا شروع مجدد:") : "Until Reset");
            dailyMissionsTimer = Mathf.Max(dailyMissionsTimer - 1, 0);
            GameObject.Find("Vip_Icon_HUD").GetComponent<tk2dSprite>().SetSprite(VipLevelUpHandler.vipIdentifier(vipLevel));
        }
        catch (System.Exception) { }
        try
        {
            // This check runs after this tick's league decrement, so the messages request fires on
            // the tick the league timer drops to 1.
            if (RewardManager.Instance.leagueTimer == 1)
            {
                sendGetMessagesRequest("message");
            }
            shieldTimer = Mathf.Max(shieldTimer - 1, 0);
            // At zero, the buy button moves back into view and the label clears. Above 1, the
            // button is moved far off and the remaining time is shown. At exactly 1 neither branch
            // runs, so the label keeps the text from the previous tick.
            if (shieldTimer == 0)
            {
                GameObject.Find("shield_buy_button").transform.localPosition = new Vector3(48.1f, 0.19f, -0.1f);
                GameObject.Find("shield_text").GetComponent<tk2dTextMesh>().text = string.Empty;
            }
            else if (shieldTimer > 1)
            {
                GameObject.Find("shield_buy_button").transform.localPosition = new Vector3(4002.9f, -0.3f, -0.1f);
                GameObject.Find("shield_text").GetComponent<tk2dTextMesh>().text = stilizeTime(shieldTimer, true);
            }

            // The cooldown label is written only while more than one tick remains. At 1 and at 0
            // it is left as it was.
            coolDownTimer = Mathf.Max(coolDownTimer - 1, 0);
            if (coolDownTimer == 0)
            {
            }
            else if (coolDownTimer > 1)
            {
                GameObject.Find("coolDown").GetComponent<tk2dTextMesh>().text = stilizeTime(coolDownTimer, true);
            }
        }
        catch (System.Exception) { }
        // Index 0 is the single town hall slot. Each building section below follows the same
        // pattern and runs only while that slot's upgrade flag is set.
        if (BuildingUpdate[BuildingHandler.BuildingTypes.townHall][0])
        {
            townHallTimer = Mathf.Max(townHallTimer - 1, 0);
            townHallObj.GetComponentInChildren<BuildingHandler>(true).updateDarbastTimer(stilizeTime(townHallTimer, true));
            // During an attack or battle, completion is held off by pinning the counter at 1. Once
            // the mode ends, the next tick drops it to 0 and the upgrade completes. Example: the
            // counter reaches 0 during battle, is set to 1, and finishes on the first tick after
            // the battle.
            if (this.attackMode || battleMode)
            {
                if (townHallTimer == 0)
                {
                    townHallTimer = 1;
                }
            }
            if (townHallTimer == 0)
            {
                WorkerManager.Instance.finishWork();
                StartCoroutine(sendGetMessagesRequestWithDelay("messages"));
                townHallLevel++;
                // Clearing the flag is what stops this section from running again and repeating
                // the completion on later ticks.
                BuildingUpdate[BuildingHandler.BuildingTypes.townHall][0] = false;
                // Unity defers Destroy to the end of the frame, so the component lookup on the
                // next line still reaches the old object.
                Destroy(townHallObj);
                townHallObj.GetComponentInChildren<BuildingHandler>(true).unsetUpdateDarbast();
                townHallObj = null;
                // Passing false rebuilds the building objects from the level fields, including the
                // level raised above.
                makeBuildingsInPosition(false);
                StartCoroutine(sendGetLiteProfileRequest());
                this.updateUiNumbers();
            }
        }
        if (BuildingUpdate[BuildingHandler.BuildingTypes.inventory][0])
        {
            inventoryTimer = Mathf.Max(inventoryTimer - 1, 0);
            inventoryObj.GetComponent<BuildingHandler>().updateDarbastTimer(stilizeTime(inventoryTimer, true));
            if (this.attackMode || battleMode)
            {
                if (inventoryTimer == 0)
                {
                    inventoryTimer = 1;
                }
            }
            if (inventoryTimer == 0)
            {
                WorkerManager.Instance.finishWork();
                StartCoroutine(sendGetLiteProfileRequest());
                StartCoroutine(sendGetMessagesRequestWithDelay("messages"));
                inventoryLevel++;
                BuildingUpdate[BuildingHandler.BuildingTypes.inventory][0] = false;
                Destroy(inventoryObj);
                inventoryObj.GetComponent<BuildingHandler>().unsetUpdateDarbast();
                inventoryObj = null;
                makeBuildingsInPosition(false);
                this.updateUiNumbers();
            }
        }
        if (BuildingUpdate[BuildingHandler.BuildingTypes.armory][0])
        {
            ArmoryTimer = Mathf.Max(ArmoryTimer - 1, 0);
            armoryObj.GetComponent<BuildingHandler>().updateDarbastTimer(stilizeTime(ArmoryTimer, true));
            if (this.attackMode || battleMode)
            {
                if (ArmoryTimer == 0)
                {
                    ArmoryTimer = 1;
                }
            }
            if (ArmoryTimer == 0)
            {
                WorkerManager.Instance.finishWork();
                StartCoroutine(sendGetLiteProfileRequest());
                StartCoroutine(sendGetMessagesRequestWithDelay("messages"));
                ArmoryLevel++;
                BuildingUpdate[BuildingHandler.BuildingTypes.armory][0] = false;
                Destroy(armoryObj);
                armoryObj.GetComponent<BuildingHandler>().unsetUpdateDarbast();
                armoryObj = null;
                makeBuildingsInPosition(false);
                this.updateUiNumbers();
            }
        }
        if (BuildingUpdate[BuildingHandler.BuildingTypes.lab][0])
        {
            labTimer = Mathf.Max(labTimer - 1, 0);
            labObj.GetComponent<BuildingHandler>().updateDarbastTimer(stilizeTime(labTimer, true));

            if (this.attackMode || battleMode)
            {
                if (labTimer == 0)
                {
                    labTimer = 1;
                }
            }
            if (labTimer == 0)
            {
                WorkerManager.Instance.finishWork();
                StartCoroutine(sendGetLiteProfileRequest());
                StartCoroutine(sendGetMessagesRequestWithDelay("messages"));
                LabLevel++;
                BuildingUpdate[BuildingHandler.BuildingTypes.lab][0] = false;
                Destroy(labObj);
                labObj.GetComponent<BuildingHandler>().unsetUpdateDarbast();
                labObj = null;
                makeBuildingsInPosition(false);
                this.updateUiNumbers();
            }
        }
        // Barracks have two slots, indexed by i, into BarracksBoosting, BuildingUpdate,
        // barracksTimer, barracksObj and BarracksLevel.
        for (int i = 0; i < 2; i++)
        {
            if (BarracksBoosting[i])
            {
                // The boost timers are decremented only near the end of UpdateTimers. A boost
                // therefore ends on the tick after its timer reaches zero. Example: the timer goes
                // from 1 to 0 at the end of one tick, and the flag clears at the start of the
                // next.
                if (BarracksBoostingTimer[i] == 0)
                {
                    BarracksBoosting[i] = false;
                    this.UpdateBuildingStates();
                }
                updateUiNumbers();

            }
            if (BuildingUpdate[BuildingHandler.BuildingTypes.barracks][i])
            {
                barracksTimer[i] = Mathf.Max(barracksTimer[i] - 1, 0);
                barracksObj[i].GetComponent<BuildingHandler>().updateDarbastTimer(stilizeTime(barracksTimer[i], true));

                // The weapons list is requested five ticks before the upgrade completes, and
                // requested again at completion.
                if (barracksTimer[i] == 5)
                {
                    StartCoroutine(sendGetWeaponsRequest());
                }
                if (this.attackMode || battleMode)
                {
                    if (barracksTimer[i] == 0)
                    {
                        barracksTimer[i] = 1;
                    }
                }
                if (barracksTimer[i] == 0)
                {
                    WorkerManager.Instance.finishWork();
                    StartCoroutine(sendGetMessagesRequestWithDelay("messages"));
                    // In tutorial mode, finishing a barracks upgrade resumes the tutorial at step
                    // 7.
                    if (toutorialMode)
                    {
                        StartCoroutine(continueToutorialFrom7());
                    }
                    StartCoroutine(sendGetLiteProfileRequest());
                    StartCoroutine(sendGetWeaponsRequest());
                    BarracksLevel[i]++;
                    BuildingUpdate[BuildingHandler.BuildingTypes.barracks][i] = false;
                    // Here the scaffold is unset before Destroy, unlike the single-building
                    // sections, which call it after Destroy. Both orders work because Destroy is
                    // deferred to the end of the frame.
                    barracksObj[i].GetComponent<BuildingHandler>().unsetUpdateDarbast();

                    Destroy(barracksObj[i]);
                    barracksObj[i] = null;
                    makeBuildingsInPosition(false);

                    this.updateUiNumbers();
                }
            }
        }
        // This has the same two-slot structure as the barracks loop. Ending a boost here refreshes
        // building states but, unlike the barracks loop, does not call updateUiNumbers.
        for (int i = 0; i < 2; i++)
        {
            if (OilBarracksBoosting[i])
            {
                if (OilBarracksBoostingTimer[i] == 0)
                {
                    OilBarracksBoosting[i] = false;
                    this.UpdateBuildingStates();
                }
            }
            if (BuildingUpdate[BuildingHandler.BuildingTypes.oilBarracks][i])
            {
                oilbarracksTimer[i] = Mathf.Max(oilbarracksTimer[i] - 1, 0);
                oilBarracksObj[i].GetComponent<BuildingHandler>().updateDarbastTimer(stilizeTime(oilbarracksTimer[i], true));

                if (oilbarracksTimer[i] == 5)
                {
                    StartCoroutine(sendGetWeaponsRequest());
                }
                if (this.attackMode || battleMode)
                {
                    if (oilbarracksTimer[i] == 0)
                    {
                        oilbarracksTimer[i] = 1;
                    }
                }
                if (oilbarracksTimer[i] == 0)
                {
                    WorkerManager.Instance.finishWork();
                    StartCoroutine(sendGetMessagesRequestWithDelay("messages"));
                    if (toutorialMode)
                    {
                        StartCoroutine(continueToutorialFrom7());
                    }
                    StartCoroutine(sendGetLiteProfileRequest());
                    StartCoroutine(sendGetWeaponsRequest());
                    oilBarracksLevel[i]++;
                    BuildingUpdate[BuildingHandler.BuildingTypes.oilBarracks][i] = false;
                    this.oilBarracksObj[i].GetComponent<BuildingHandler>().unsetUpdateDarbast();

                    Destroy(oilBarracksObj[i]);
                    oilBarracksObj[i] = null;
                    makeBuildingsInPosition(false);
                    this.updateUiNumbers();
                }
            }
        }
        // Five slots per resource building type. Each slot runs its own countdown, and only the
        // flagged slots are touched.
        for (int i = 0; i < 5; i++)
        {
            if (BuildingUpdate[BuildingHandler.BuildingTypes.goldMine][i])
            {
                goldMineTimer[i] = Mathf.Max(goldMineTimer[i] - 1, 0);
                mineObj[i].GetComponent<BuildingHandler>().updateDarbastTimer(stilizeTime(goldMineTimer[i], true));
                if (this.attackMode || battleMode)
                {
                    if (goldMineTimer[i] == 0)
                    {
                        goldMineTimer[i] = 1;
                    }
                }
                if (goldMineTimer[i] == 0)
                {
                    WorkerManager.Instance.finishWork();
                    // In tutorial mode, finishing a gold mine upgrade resumes the tutorial at step
                    // 4.
                    if (toutorialMode)
                    {
                        StartCoroutine(continueToutorialFrom4());
                    }
                    StartCoroutine(sendGetMessagesRequestWithDelay("messages"));
                    StartCoroutine(sendGetLiteProfileRequest());
                    GoldMineLevels[i]++;
                    // The achievement handler receives the new level, which was raised on the line
                    // above.
                    AchievementsHandler.Upgrade(BuildingHandler.BuildingTypes.goldMine, GoldMineLevels[i]);
                    BuildingUpdate[BuildingHandler.BuildingTypes.goldMine][i] = false;
                    Destroy(mineObj[i]);
                    mineObj[i].GetComponent<BuildingHandler>().unsetUpdateDarbast();
                    mineObj[i] = null;
                    makeBuildingsInPosition(false);
                    this.updateUiNumbers();
                }
            }
        }
        for (int i = 0; i < 5; i++)
        {
            if (BuildingUpdate[BuildingHandler.BuildingTypes.oilDrill][i])
            {
                OilDrillTimer[i] = Mathf.Max(OilDrillTimer[i] - 1, 0);
                drillObj[i].GetComponent<BuildingHandler>().updateDarbastTimer(stilizeTime(OilDrillTimer[i], true));
                if (this.attackMode || battleMode)
                {
                    if (OilDrillTimer[i] == 0)
                    {
                        OilDrillTimer[i] = 1;
                    }
                }
                if (OilDrillTimer[i] == 0)
                {
                    WorkerManager.Instance.finishWork();
                    StartCoroutine(sendGetMessagesRequestWithDelay("messages"));
                    StartCoroutine(sendGetLiteProfileRequest());
                    OilDrillLevels[i]++;
                    AchievementsHandler.Upgrade(BuildingHandler.BuildingTypes.oilDrill, OilDrillLevels[i]);
                    BuildingUpdate[BuildingHandler.BuildingTypes.oilDrill][i] = false;
                    Destroy(drillObj[i]);
                    drillObj[i].GetComponent<BuildingHandler>().unsetUpdateDarbast();
                    drillObj[i] = null;
                    makeBuildingsInPosition(false);
                    this.updateUiNumbers();
                }
            }
        }
        for (int i = 0; i < 5; i++)
        {
            if (BuildingUpdate[BuildingHandler.BuildingTypes.goldStorage][i])
            {
                goldStorageTimer[i] = Mathf.Max(goldStorageTimer[i] - 1, 0);
                storageObj[i].GetComponent<BuildingHandler>().updateDarbastTimer(stilizeTime(goldStorageTimer[i], true));
                if (this.attackMode || battleMode)
                {
                    if (goldStorageTimer[i] == 0)
                    {
                        goldStorageTimer[i] = 1;
                    }
                }
                if (goldStorageTimer[i] == 0)
                {
                    WorkerManager.Instance.finishWork();
                    StartCoroutine(sendGetMessagesRequestWithDelay("messages"));
                    StartCoroutine(sendGetLiteProfileRequest());
                    // The achievement handler is called before the level increment on the next
                    // line, so it receives the level from before the upgrade.
                    AchievementsHandler.Upgrade(BuildingHandler.BuildingTypes.goldStorage, GoldStorageLevels[i]);
                    GoldStorageLevels[i]++;
                    BuildingUpdate[BuildingHandler.BuildingTypes.goldStorage][i] = false;
                    Destroy(storageObj[i]);
                    storageObj[i].GetComponent<BuildingHandler>().unsetUpdateDarbast();
                    storageObj[i] = null;
                    makeBuildingsInPosition(false);
                    this.updateUiNumbers();
                }
            }
        }
        for (int i = 0; i < 5; i++)
        {
            if (BuildingUpdate[BuildingHandler.BuildingTypes.oilStorage][i])
            {
                oilStorageTimer[i] = Mathf.Max(oilStorageTimer[i] - 1, 0);
                oilStorageObj[i].GetComponent<BuildingHandler>().updateDarbastTimer(stilizeTime(oilStorageTimer[i], true));
                if (this.attackMode || battleMode)
                {
                    if (oilStorageTimer[i] == 0)
                    {
                        oilStorageTimer[i] = 1;
                    }
                }
                if (oilStorageTimer[i] == 0)
                {
                    StartCoroutine(sendGetMessagesRequestWithDelay("messages"));
                    StartCoroutine(sendGetLiteProfileRequest());
                    WorkerManager.Instance.finishWork();
                    OilStorageLevels[i]++;
                    AchievementsHandler.Upgrade(BuildingHandler.BuildingTypes.oilStorage, OilStorageLevels[i]);
                    BuildingUpdate[BuildingHandler.BuildingTypes.oilStorage][i] = false;
                    Destroy(oilStorageObj[i]);
                    oilStorageObj[i].GetComponent<BuildingHandler>().unsetUpdateDarbast();
                    oilStorageObj[i] = null;
                    makeBuildingsInPosition(false);
                    this.updateUiNumbers();
                }
            }
        }
        // These decrements run after the boost checks above, and they loop over each array's full
        // length rather than the fixed slot counts.
        for (int i = 0; i < BarracksBoostingTimer.Length; i++)
        {
            BarracksBoostingTimer[i] = Mathf.Max(BarracksBoostingTimer[i] - 1, 0);
        }
        for (int i = 0; i < OilBarracksBoostingTimer.Length; i++)
        {
            OilBarracksBoostingTimer[i] = Mathf.Max(OilBarracksBoostingTimer[i] - 1, 0);
        }
        for (int i = 0; i < DrillBoostTimer.Length; i++)
        {
            DrillBoostTimer[i] = Mathf.Max(DrillBoostTimer[i] - 1, 0);
        }
        for (int i = 0; i < goldMineBoostTimer.Length; i++)
        {
            goldMineBoostTimer[i] = Mathf.Max(goldMineBoostTimer[i] - 1, 0);
        }
        // The weapon queue and lab timers advance once per tick inside their own managers.
        WeaponManager.Instance.updateWeaponQueueTimers();
        LabManager.Instance.updateTimer();
        // When the attack countdown hits zero, attackMode is cleared before the start request is
        // sent. This also lifts the hold on building completion, starting with the next tick.
        if (this.attackMode)
        {
            this.attackTimer = Mathf.Max(0, this.attackTimer - 1);
            this.attackTimerText.text = this.attackTimer + string.Empty;
            if (this.attackTimer == 0)
            {
                this.attackMode = false;
                this.sendAttackStartRequest();
            }
        }
        // When the battle timer runs out, battle mode is cleared and sendEndBattleRequest is
        // called with false.
        if (this.battleMode)
        {
            this.battleTimer = Mathf.Max(0, this.battleTimer - 1);
            this.battleTimerText.text = this.battleTimer + string.Empty;
            if (this.battleTimer == 0)
            {
                this.battleMode = false;
                this.sendEndBattleRequest(false);
            }
        }
    }

    /// <summary>
    /// Maps a material name to its index. Matching is exact and case-sensitive, so any other
    /// string, including lowercase names, returns -1.
    /// </summary>
    public int getMaterialIndexByName(string name)
    {
        switch (name)
        {
            case "WOOD":
                return 0;
            case "STONE":
                return 1;
            case "STEEL":
                return 2;
            case "DIAMOND":
                return 3;
            case "RED_DIAMOND":
                return 4;
            default:
                return -1;
        }
    }
    /// <summary>
    /// Splits a second count into days, hours, minutes and seconds by repeated division and
    /// subtraction. Days hide minutes and seconds, and hours hide seconds. A shown unit that is
    /// zero becomes a single space. Examples: 90061 gives "1d 1h ". 3725 gives "1h 2m ". 65 gives
    /// "1m 5s ". 60 gives "1m" followed by two spaces. 0 gives two spaces. Passing showSeconds as
    /// false drops seconds in every case.
    /// </summary>
    public string stilizeTime(int num_seconds, bool showSeconds = true)
    {
        bool showMinutes = true;
        int days_remain = num_seconds / (60 * 60 * 24);
        num_seconds = num_seconds - (days_remain * 60 * 60 * 24);
        int hours_remain = num_seconds / (60 * 60);
        num_seconds = num_seconds - (hours_remain * 60 * 60);
        int minutes_remain = num_seconds / 60;
        num_seconds = num_seconds - (minutes_remain * 60);
        if (days_remain > 0)
        {
            showSeconds = false;
            showMinutes = false;
        }
        if (hours_remain > 0)
        {
            showSeconds = false;
        }
        // Every unit that is shown ends with a trailing space, so callers get padded text.
        return (days_remain > 0 ? days_remain + "d " : string.Empty) + (hours_remain > 0 ? hours_remain + "h " : string.Empty) + (showMinutes ? minutes_remain > 0 ? minutes_remain + "m " : " " : string.Empty) + (showSeconds ? num_seconds > 0 ? num_seconds + "s " : " " : string.Empty);
    }

    /// <summary>
    /// Waits 0.1 seconds of scaled game time before destroying obj. This runs as a coroutine on
    /// this component, so it stops if the component is disabled or destroyed before the wait ends.
    /// </summary>
    public IEnumerator DestroyAfterAwhile(GameObject obj)
    {
        yield return new WaitForSeconds(0.1f);
        Destroy(obj);
    }

    /// <summary>
    /// Removes the objects tagged madeWood and magicBlock, then clears the woods and blocks lists.
    /// The lists are cleared without checking that their entries match the tagged objects.
    /// </summary>
    public void destroyTower()
    {
        foreach (GameObject i in GameObject.FindGameObjectsWithTag("madeWood"))
        {
            // DestroyImmediate removes the madeWood objects at once, within this call, instead of
            // at the end of the frame.
            DestroyImmediate(i.gameObject);
        }
        foreach (GameObject i in GameObject.FindGameObjectsWithTag("magicBlock"))
        {
            // The magicBlock objects are moved far off right away, and their destruction is
            // delayed through DestroyAfterAwhile.
            i.transform.position = new Vector3(1000, 1000, 1000);
            StartCoroutine(DestroyAfterAwhile(i.gameObject));
        }
        woods.Clear();
        blocks.Clear();

    }
}
