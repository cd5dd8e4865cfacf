/*
 * Forwards player actions to WebServiceUtil request calls, and builds and refreshes the castle's
 * building objects. Most send methods simply pass their arguments on, often with this manager.
 * Some first change scene or UI state, check that a worker is idle, or pick a barracks id from
 * activeBarracksDialog. makeBuildingsInPosition creates any missing building object from the
 * level, id and update arrays, then calls UpdateBuildingStates. That method syncs every tagged
 * building with its stored data and marks it with scaffolding, a boost buff or an upgrade buff.
 * The IEnumerator methods wait a fixed time before sending or before moving the tutorial on, and
 * do nothing unless started with StartCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using GeoLib;
using LitJson;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Timer = System.Timers.Timer;

public partial class GameManager : MonoBehaviour {
    /// <summary>
    /// The shop and avatar calls below pass their arguments straight to WebServiceUtil; the avatar
    /// and chest purchases send only the id, not this manager.
    /// </summary>
    public void sendGetShopItemsRequest() {
        WebServiceUtil.sendGetShopItemsRequest(this);
    }

    public void sendGetShopSalableAvatarsRequest() {
        WebServiceUtil.sendGetAvatarsRequest(this);
    }

    public void sendBuyAvatarRequest(int id) {
        WebServiceUtil.sendBuyAvatarRequest(id);
    }

    public void sendSelectAvatarRequest(int id) {
        WebServiceUtil.sendSelectAvatarRequest(id);
    }

    public void sendBuyChestRequest(int id) {
        WebServiceUtil.sendBuyChestRequest(id);
    }

    /// <summary>
    /// The sky camera target and the cloud effect are switched on in every case; with isTutorial
    /// true only this visual transition happens and no matchmaking request is sent.
    /// </summary>
    public void sendMatchMakingRequest(bool gem, bool isTutorial = false) {
        targetToTowerSky();
        cloudOn();
        if (!isTutorial) {
            // matchMakingToken is read from the manager's own field at the moment of sending, so
            // it must already be set.
            WebServiceUtil.sendMatchMakingRequest(this, matchMakingToken, gem);
        }
    }

    /// <summary>
    /// Visit and revenge requests use the same sky and cloud transition as matchmaking before
    /// sending their id.
    /// </summary>
    public void sendVisitRequest(int visitPlayerId) {
        targetToTowerSky();
        cloudOn();
        WebServiceUtil.sendGetVisitRequest(this, visitPlayerId);
    }

    public void sendRevangeRequest(int revangeBattleId) {
        targetToTowerSky();
        cloudOn();
        WebServiceUtil.sendGetRevangeRequest(this, revangeBattleId);
    }

    public void sendAttackStartRequest() {
        WebServiceUtil.sendAttackRequest(this);
    }

    public void sendSaveCastleRequest() {
        WebServiceUtil.sendSaveCastleRequest(this);
    }

    /// <summary>
    /// battleMode takes the new value before the request is sent, in both branches.
    /// </summary>
    public void sendEndBattleRequest(bool inbattle) {
        battleMode = inbattle;
        // When leaving battle, both TouchPoint objects get x and y reset to 20. GameObject.Find
        // returns null if an object with that name is not active, and the GetComponent call would
        // then throw before the request goes out.
        if (!inbattle) {
            var aa = GameObject.Find("TouchPoint");
            var ab = GameObject.Find("TouchPoint (1)");

            aa.GetComponent<positionHandler>().x = 20;
            aa.GetComponent<positionHandler>().y = 20;

            ab.GetComponent<positionHandler>().x = 20;
            ab.GetComponent<positionHandler>().y = 20;
        }
       
        WebServiceUtil.sendEndBattleRequest(this, inbattle);
    }

    public void sendBuyShieldRequest(int i) {
        WebServiceUtil.sendBuyShieldRequest(this, i);
    }

    public void sendBoostRequest(bool barracksMode = false) {
       
    }

    /// <summary>
    /// activeBarracksDialog tells the request which barracks dialog is open; the false flag and
    /// empty string are fixed values for this caller.
    /// </summary>
    public void sendfinishWeaponsRequest() {
        WebServiceUtil.sendFinishWeaponsRequest(this, false, string.Empty, activeBarracksDialog);
    }

    public void sendfinisLabRequest(string type) {
        WebServiceUtil.sendFinishInLabRequest(this, type, false, string.Empty);
    }

    /// <summary>
    /// missionAvailable is cleared and MissionsHandler.Instance.reseting is set before the request
    /// is sent, so both already hold their new values when the reply arrives.
    /// </summary>
    public void sendGetDailyMissionsRequest() {
        missionAvailable = false;
        MissionsHandler.Instance.reseting = true;

        WebServiceUtil.sendGetDailyMissionsRequest();
    }

    public void sendInLabUpdateRequest(string name, string type, bool gem) {
        WebServiceUtil.sendInLabUpdateRequest(this, name, type, gem);
    }

    public void sendOnlineRequest() {
       
    }

    /// <summary>
    /// A plain ticket use carries no building: type none, both flags false, id and index 0, and no
    /// weapon.
    /// </summary>
    public void sendUseTicketRequest(int ticketId) {
        WebServiceUtil.sendUseTicketRequest(ticketId, false, BuildingHandler.BuildingTypes.none, false, 0, 0, false);
    }

    /// <summary>
    /// Builds a time-ticket request for the selected building, or for a barracks when the ticket is
    /// for weapons.
    /// </summary>
    public void sendUseTimeTicketRequest(int ticketId,bool forWeapon) {
        // buildingId defaults to the selected building; only weapon tickets replace it with a
        // barracks id.
        var buildingId = selectedBuildingId;
        if (forWeapon)
        {
            // Example: activeBarracksDialog 0 or 1 picks barracksId[0] or barracksId[1]; any value
            // of 2 or more picks oilBarracksId[0], the only oil barracks index used here.
            if (activeBarracksDialog >1) //oil barracks
            {
                buildingId = oilBarracksId[0];
            }
            else // normal barracks 0 or 1
            {
                buildingId = barracksId[activeBarracksDialog];
            }
           
           
        }
        // selectedBuildingName and selectedBuildingIndex still come from the current selection,
        // even when buildingId was replaced for a weapon ticket.
        WebServiceUtil.sendUseTicketRequest(ticketId, true, selectedBuildingName, false, buildingId, selectedBuildingIndex ,forWeapon);
    }
    public void sendUseTimeTicketInLabRequest(int ticketId) {
        // The bool is true only when LabManager's current upgrade type is Material.
        WebServiceUtil.sendUseTicketInLabRequest(ticketId, LabManager.Instance.upgradeType == LabManager.LabItemType.Material);
    }
    public void sendUseBoostTicketRequest(int ticketId) {
        // Matches the time-ticket call except that the second flag is false and the fourth is
        // true, and forWeapon is always false.
        WebServiceUtil.sendUseTicketRequest(ticketId, false, selectedBuildingName, true, selectedBuildingId, selectedBuildingIndex, false);
    }

    public void sendGetTicketsRequest() {
        WebServiceUtil.sendGetTicketsRequest();
    }

    public void sendGemToFinishUpdateBuildingRequest(BuildingHandler.BuildingTypes type, int id, int index) {
        WebServiceUtil.sendGemToFinishUpdateBuildingRequest(type, id, index);
    }

    public void sendFinishUpdateBarracksRequest(int id, int index) {
        WebServiceUtil.sendFinishUpdateBarracksRequest(this, id, index);
    }

    public void sendGetShardsRequest() {
        WebServiceUtil.sendGetShardsRequest();
    }

    /// <summary>
    /// Every building upgrade below needs at least one idle worker. With none idle, a workers_busy
    /// toast is shown and nothing is sent. The i argument is not passed on.
    /// </summary>
    public void sendUpdateLabRequest(int i, bool gem) {
        if (WorkerManager.Instance.howManyIdleWorker() < 1)
        {
            showToast(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.workers_busy), true);
            return;
        }
        WebServiceUtil.sendUpdateLabRequest(this, gem);
    }
    /// <summary>
    /// Same idle-worker guard as the lab upgrade; only the request call differs.
    /// </summary>
    public void sendUpdateArmoryRequest(int i, bool gem) {
        if (WorkerManager.Instance.howManyIdleWorker() < 1)
        {
            showToast(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.workers_busy), true);
            return;
        }
        WebServiceUtil.sendUpdateArmoryRequest(this, gem);
    }

    public void sendUpdateInventoryRequest(int i, bool gem) {
        if (WorkerManager.Instance.howManyIdleWorker() < 1)
        {
            showToast(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.workers_busy), true);
            return;
        }
        WebServiceUtil.sendUpdateInventoryRequest(this, gem);
    }

    /// <summary>
    /// The storage and drill upgrades forward gem and index; id is not sent.
    /// </summary>
    public void sendUpdateOilStorageRequest(int id, bool gem, int index) {
        if (WorkerManager.Instance.howManyIdleWorker() < 1)
        {
            showToast(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.workers_busy), true);
            return;
        }
        WebServiceUtil.sendUpdateOilStorageRequest(this, gem, index);
    }

    public void sendUpdateGoldStorageRequest(int id, bool gem, int index) {
        if (WorkerManager.Instance.howManyIdleWorker() < 1)
        {
            showToast(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.workers_busy), true);
            return;
        }
        WebServiceUtil.sendUpdateGoldStorageRequest(this, gem, index);
    }

    public void sendUpdateOilDrillRequest(int id, bool gem, int index) {
        if (WorkerManager.Instance.howManyIdleWorker() < 1)
        {
            showToast(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.workers_busy), true);
            return;
        }
        WebServiceUtil.sendUpdateOilDrillRequest(this, gem, index);
    }

    public void sendGetBlocksRequest() {
        WebServiceUtil.sendGetBlocksRequest();
    }

    /// <summary>
    /// Town hall upgrade: the same worker guard, and only gem is forwarded.
    /// </summary>
    public void sendUpdateTownHallRequest(int id, bool gem) {
        if (WorkerManager.Instance.howManyIdleWorker() < 1)
        {
            showToast(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.workers_busy), true);
            return;
        }
        WebServiceUtil.sendUpdateTownHallRequest(this, gem);
    }

    /// <summary>
    /// The oil flag and index are forwarded with gem, so one method covers both barracks kinds.
    /// </summary>
    public void sendUpdateBarracksRequest(int id, bool gem, int index,bool oil = false) {
        if (WorkerManager.Instance.howManyIdleWorker() < 1)
        {
            showToast(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.workers_busy), true);
            return;
        }
        WebServiceUtil.sendUpdateBarracksRequest(this, gem, index,oil);
    }

    /// <summary>
    /// The make requests below send a placement location and whether gems pay for it; none of them
    /// checks for idle workers here.
    /// </summary>
    public void sendMakeGoldMineRequest(int location, bool gem) {
        WebServiceUtil.sendMakeGoldMineRequest(this, location, gem);
    }

    public void sendMakeOilDrillRequest(int location, bool gem) {
        WebServiceUtil.sendMakeOilDrillRequest(this, location, gem);
    }

    public void sendMakeBarracksRequest(int location, bool gem) {
        WebServiceUtil.sendMakeBarracksRequest(this, location, gem);
    }
    public void sendMakeOilBarracksRequest(int location, bool gem) {
        WebServiceUtil.sendMakeOilBarracksRequest(this, location, gem);
    }

    /// <summary>
    /// Oil and gold storage share one WebServiceUtil call, and the final flag picks the kind: true
    /// here, false in the gold version below.
    /// </summary>
    public void sendMakeOilStorageRequest(int location, bool gem) {
        WebServiceUtil.sendMakeOilStorageRequest(this, location, gem, true);
    }

    public void sendMakeGoldStorageRequest(int location, bool gem) {
        WebServiceUtil.sendMakeOilStorageRequest(this, location, gem, false);
    }

    public void sendMakeLabRequest(int location, bool gem) {
        WebServiceUtil.sendMakeLabRequest(this, location, gem);
    }

    public void sendMakeArmoryRequest(int location, bool gem) {
        WebServiceUtil.sendMakeArmoryRequest(this, location, gem);
    }

    /// <summary>
    /// Example: activeBarracksDialog 0 or 1 buys a slot in that normal barracks; 2 or more buys an
    /// oil slot for oil barracks index 0.
    /// </summary>
    public void sendBuySlotRequest() {
        if (activeBarracksDialog < 2)
        {
            WebServiceUtil.sendBuySlotRequest(this, activeBarracksDialog);
        } else
        {
            WebServiceUtil.sendBuyOilSlotRequest(this,0);
        }
        
    }

    /// <summary>
    /// Messages already on screen are removed before the new list is requested.
    /// </summary>
    public void sendGetMessagesRequest(string messageType) {
        removeAllShowingMessages();
        WebServiceUtil.sendGetMessagesRequest(this, messageType);
    }

    public void sendGetNewsRequest() {
        removeAllShowingMessages();
        WebServiceUtil.sendGetNewsRequest(this);
    }

    public void sendGetTopsRequest(string type) {
        WebServiceUtil.sendGetTopsRequest(this, type);
    }


    /// <summary>
    /// Must run as a coroutine. After 3 seconds it clears the shown messages, then requests that
    /// message type and the quests.
    /// </summary>
    public IEnumerator sendGetMessagesRequestWithDelay(string messageType) {
        yield return new WaitForSeconds(3f);
        removeAllShowingMessages();

        WebServiceUtil.sendGetMessagesRequest(this, messageType);
        WebServiceUtil.sendGetQuestsRequest();
    }

    public void sendGetChestsRequest() {
        WebServiceUtil.sendGetChestsRequest();
    }

    public void sendGetQuestsRequest() {
        WebServiceUtil.sendGetQuestsRequest();
    }

    /// <summary>
    /// The token check, register and login calls return IEnumerators, so they run as coroutines on
    /// this MonoBehaviour and stop if it is disabled or destroyed.
    /// </summary>
    public void sendCheckGoogleTokenRequest() {
        StartCoroutine(WebServiceUtil.checkGooglePlayToken());
    }

    public void sendRegisterRequest() {
        StartCoroutine(WebServiceUtil.sendRegisterRequest(this));
    }

    public void sendForgeBlockRequest(BlockStaticData block, Action success) {
        // block.type is cast to BlockHandler.BlockType, and success is handed on unchanged.
        WebServiceUtil.SendForgeBlockRequest(true, (BlockHandler.BlockType) block.type, success);
    }

    public void sendUpdateBlockRequest(BlockStaticData block, Action success) {
        WebServiceUtil.SendUpdateBlockRequest(true, block, success);
    }

    public void sendLoginRequest(bool preferNew, bool forTokenSet){
        // Logs Time.time so repeated login attempts can be told apart in the log.
        Debug.Log("sendLoginRequest called + "+ Time.time);
        StartCoroutine(WebServiceUtil.sendLoginRequest(this, preferNew,forTokenSet));
    }

    /// <summary>
    /// Waits 2.5 seconds, then sends the profile request with true; sendGetProfileRequest sends the
    /// same request at once with false.
    /// </summary>
    public IEnumerator sendGetLiteProfileRequest() {
        yield return new WaitForSeconds(2.5f);
        WebServiceUtil.sendGetProfileRequest(this, true);
    }

    public void sendGetProfileRequest() {
        WebServiceUtil.sendGetProfileRequest(this, false);
    }

    public void sendChangeLocaleRequest(string locale) {
        // Nothing is sent until the player confirms in the yesNo dialog; choosing no does nothing.
        // An active object named yesNo must exist, or Find returns null and this line throws.
        GameObject.Find("yesNo").GetComponent<yesNoHandler>().ShowYesNoDialog(() => {
            StartCoroutine(WebServiceUtil.sendChangeLocaleRequest(locale));
        }, () => { }, LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.lang_change));
    }

    public void sendClaimAchievmentRequest(int messageId)
    {
        // Claims an achievement message by id; the type is fixed to achievement, and the remaining
        // arguments are null, null and 0.
        WebServiceUtil.sendClaimMessageRequest(this, messageId, RewardManager.messageType.achievement, null, null,0);
    }

    /// <summary>
    /// Coroutine: waits 2.5 seconds before asking for weapons.
    /// </summary>
    public IEnumerator sendGetWeaponsRequest() {
        yield return new WaitForSeconds(2.5f);
        WebServiceUtil.sendGetWeaponsRequest(this);
    }

    public void sendCollectRequest(int goldMineId, int goldMineIndex,bool oil = false) {
        // The oil flag is passed through unchanged with the id and index.
        WebServiceUtil.sendCollectRequest(goldMineId, goldMineIndex,oil);
    }

    /// <summary>
    /// Only hides the bottom menus; makeBuildingsInPosition and UpdateBuildingStates call it when
    /// the relevant building is being upgraded.
    /// </summary>
    public void ShowUpdatingUi() {
        HideBottomMenus();
    }

    /// <summary>
    /// Refreshes each building on screen from stored state. It first updates build-text labels and
    /// the position, data and health of each tagged building. Then, for each building type, it adds
    /// scaffolding while an upgrade runs, a boost buff while boosting, and an update buff when a
    /// next level exists and the town hall is high enough. It indexes the per-building object
    /// arrays, so those objects must already exist, as makeBuildingsInPosition ensures.
    /// </summary>
    public void UpdateBuildingStates() {
        // Each object tagged refreshableBuildText must carry a BuildingMakeTextUpdater, or
        // GetComponent returns null and the call throws.
        var objs = GameObject.FindGameObjectsWithTag("refreshableBuildText");
        for (int i = 0; i < objs.Length; i++) {
            objs[i].GetComponent<BuildingMakeTextUpdater>().refreshText();
        }

        var buildings = GameObject.FindGameObjectsWithTag("building");
        foreach (var building in buildings) {
            // Data is loaded before moving and resetting health, so position and health follow the
            // freshly read values.
            building.GetComponent<BuildingHandler>().updateFromTowerFile();
            building.GetComponent<BuildingHandler>().moveToPosition();
            building.GetComponent<BuildingHandler>().resetHealth();
            // In attack or battle mode the castle's own buildings are hidden after being
            // refreshed.
            if (instance.attackMode || instance.battleMode) {
                building.SetActive(false);
            }
        }

        // Index 0 of each single-building type's BuildingUpdate list is that building's
        // in-progress upgrade flag.
        if (BuildingUpdate[BuildingHandler.BuildingTypes.townHall][0]) {
            // The updating UI is shown for the town hall only when no building is selected.
            if (selectedBuildingName == BuildingHandler.BuildingTypes.none) {
                ShowUpdatingUi();
            }
            townHallObj.GetComponent<BuildingHandler>().setUpdateDarbast();
        }

        try {
            // The upgrade buff needs no running upgrade, a level other than the cap of 10 and a
            // high enough player level. Example: townHallLevel 3 reads
            // townHallSDs[4].playerLevelRequired and compares it with currentLevel.
            if (!BuildingUpdate[BuildingHandler.BuildingTypes.townHall][0] && townHallLevel != 10
                                                                           &&
                                                                           currentLevel >=
                                                                           patchManager.townHallSDs[townHallLevel + 1]
                                                                               .playerLevelRequired) {
                // If the lookup throws, the exception is discarded and the town hall simply gets
                // no update buff.
                townHallObj.GetComponent<BuildingHandler>().setBuff(BuildingHandler.BuffType.updateBuff);
            }
        }
        catch (Exception) {
        }

        // Both normal barracks are checked, each for its boost buff, scaffolding and update buff.
        for (int i = 0; i < 2; i++) {
            if (BarracksBoosting[i]) {
                barracksObj[i].GetComponent<BuildingHandler>().setBuff(BuildingHandler.BuffType.boostBuff);
            }
            if (BuildingUpdate[BuildingHandler.BuildingTypes.barracks][i]) {
                barracksObj[i].GetComponent<BuildingHandler>().setUpdateDarbast();
            }
            // The level cap of 8 is tested before the level + 1 lookup, and && short-circuits, so
            // barracksSDs is never read past the cap. Example: level 3 compares townHallLevel with
            // barracksSDs[4].townHallLevelRequired.
            if (BarracksLevel[i] > 0
                && !BuildingUpdate[BuildingHandler.BuildingTypes.barracks][i] &&
                BarracksLevel[i] != 8
                && townHallLevel >= patchManager.barracksSDs[BarracksLevel[i] + 1].townHallLevelRequired) {
                barracksObj[i].GetComponent<BuildingHandler>().setBuff(BuildingHandler.BuffType.updateBuff);
            }
        }

        // Oil barracks follow the same pattern, but the cap comes from
        // patchManager.lastBuildingLevelByType rather than a fixed number.
        for (int i = 0; i < 2;i++) {
            if (OilBarracksBoosting[i])
            {
                oilBarracksObj[i].GetComponent<BuildingHandler>().setBuff(BuildingHandler.BuffType.boostBuff);
            }
            if (BuildingUpdate[BuildingHandler.BuildingTypes.oilBarracks][i])
            {
                oilBarracksObj[i].GetComponent<BuildingHandler>().setUpdateDarbast();
            }
            if (oilBarracksLevel[i] > 0
                && !BuildingUpdate[BuildingHandler.BuildingTypes.oilBarracks][i] &&
                oilBarracksLevel[i] != patchManager.lastBuildingLevelByType(BuildingHandler.BuildingTypes.oilBarracks)
                && townHallLevel >= patchManager.oilbarracksSDs[oilBarracksLevel[i] + 1].townHallLevelRequired)
            {
                oilBarracksObj[i].GetComponent<BuildingHandler>().setBuff(BuildingHandler.BuffType.updateBuff);
            }
        }

        // The updating UI is shown for the lab only while the lab is the selected building.
        if (BuildingUpdate[BuildingHandler.BuildingTypes.lab][0]) {
            labObj.GetComponent<BuildingHandler>().setUpdateDarbast();
            if (selectedBuildingName == BuildingHandler.BuildingTypes.lab) {
                ShowUpdatingUi();
            }
        }

        // Lab, inventory and armory use fixed caps of 8, 10 and 10; each cap is checked before its
        // SDs table is read at level + 1.
        if (LabLevel > 0 && !BuildingUpdate[BuildingHandler.BuildingTypes.lab][0] && LabLevel != 8
            && townHallLevel >= patchManager.labSDs[LabLevel + 1].townHallLevelRequired) {
            labObj.GetComponent<BuildingHandler>().setBuff(BuildingHandler.BuffType.updateBuff);
        }

        if (BuildingUpdate[BuildingHandler.BuildingTypes.inventory][0]) {
            inventoryObj.GetComponent<BuildingHandler>().setUpdateDarbast();
        }

        if (inventoryLevel > 0 && !BuildingUpdate[BuildingHandler.BuildingTypes.inventory][0] && inventoryLevel != 10
            && townHallLevel >= patchManager.inventorySDs[inventoryLevel + 1].townHallLevelRequired) {
            inventoryObj.GetComponent<BuildingHandler>().setBuff(BuildingHandler.BuffType.updateBuff);
        }

        if (BuildingUpdate[BuildingHandler.BuildingTypes.armory][0]) {
            armoryObj.GetComponent<BuildingHandler>().setUpdateDarbast();
        }

        if (ArmoryLevel > 0 && !BuildingUpdate[BuildingHandler.BuildingTypes.armory][0] && ArmoryLevel != 10
            && townHallLevel >= patchManager.armorySDs[ArmoryLevel + 1].townHallLevelRequired) {
            armoryObj.GetComponent<BuildingHandler>().setBuff(BuildingHandler.BuffType.updateBuff);
        }

        // The loop length comes from GoldMineLevels, so MineBoosting, mineObj and the goldMine
        // update list must be at least that long.
        for (int i = 0; i < GoldMineLevels.Length; i++) {
            if (MineBoosting[i]) {
                mineObj[i].GetComponent<BuildingHandler>().setBuff(BuildingHandler.BuffType.boostBuff);
            }
            if (BuildingUpdate[BuildingHandler.BuildingTypes.goldMine][i]) {
                mineObj[i].GetComponent<BuildingHandler>().setUpdateDarbast();
            }
            // Mines and drills cap at 12. Example: GoldMineLevels[i] 12 stops the check before
            // goldMineSDs[13] would be read.
            if (GoldMineLevels[i] > 0
                && !BuildingUpdate[BuildingHandler.BuildingTypes.goldMine][i] && GoldMineLevels[i] != 12
                && townHallLevel >= patchManager.goldMineSDs[GoldMineLevels[i] + 1].townHallLevelRequired) {
                mineObj[i].GetComponent<BuildingHandler>().setBuff(BuildingHandler.BuffType.updateBuff);
            }
        }

        // Drills mirror the mine logic, using DrillBossting for the boost state.
        for (int i = 0; i < OilDrillLevels.Length; i++) {
            if (DrillBossting[i]) {
                drillObj[i].GetComponent<BuildingHandler>().setBuff(BuildingHandler.BuffType.boostBuff);
            }
            if (BuildingUpdate[BuildingHandler.BuildingTypes.oilDrill][i]) {
                drillObj[i].GetComponent<BuildingHandler>().setUpdateDarbast();
            }
            if (OilDrillLevels[i] > 0
                && !BuildingUpdate[BuildingHandler.BuildingTypes.oilDrill][i] && OilDrillLevels[i] != 12
                && townHallLevel >= patchManager.OilDrillSDs[OilDrillLevels[i] + 1].townHallLevelRequired) {
                drillObj[i].GetComponent<BuildingHandler>().setBuff(BuildingHandler.BuffType.updateBuff);
            }
        }

        // Oil storages get no boost handling, and their cap comes from lastBuildingLevelByType.
        for (int i = 0; i < OilStorageLevels.Length; i++) {
            if (BuildingUpdate[BuildingHandler.BuildingTypes.oilStorage][i]) {
                oilStorageObj[i].GetComponent<BuildingHandler>().setUpdateDarbast();
            }
            if (OilStorageLevels[i] > 0
                && !BuildingUpdate[BuildingHandler.BuildingTypes.oilStorage][i] && OilStorageLevels[i] != patchManager
                    .lastBuildingLevelByType(BuildingHandler.BuildingTypes.oilStorage) && townHallLevel >=
                patchManager.OilStorageSDs[OilStorageLevels[i] + 1].townHallLevelRequired) {
                oilStorageObj[i].GetComponent<BuildingHandler>().setBuff(BuildingHandler.BuffType.updateBuff);
            }
        }

        for (int i = 0; i < GoldStorageLevels.Length; i++) {
            if (BuildingUpdate[BuildingHandler.BuildingTypes.goldStorage][i]) {
                // As with the lab, the updating UI is shown only when a gold storage is the
                // selected building.
                if (selectedBuildingName == BuildingHandler.BuildingTypes.goldStorage) {
                    ShowUpdatingUi();
                }
                storageObj[i].GetComponent<BuildingHandler>().setUpdateDarbast();
            }
            // Gold storages cap at 10 and read GoldStorageSDs at level + 1.
            if (GoldStorageLevels[i] > 0
                && !BuildingUpdate[BuildingHandler.BuildingTypes.goldStorage][i] && GoldStorageLevels[i] != 10
                && townHallLevel >= patchManager.GoldStorageSDs[GoldStorageLevels[i] + 1].townHallLevelRequired) {
                storageObj[i].GetComponent<BuildingHandler>().setBuff(BuildingHandler.BuffType.updateBuff);
            }
        }
    }

    /// <summary>
    /// Creates each building object that should exist but has no instance yet, then refreshes all
    /// of them and adds them to buildings. A building is due when its level is above 0 or an
    /// upgrade is running, so a level-0 building under construction still appears. The isBuilt
    /// parameter is not read.
    /// </summary>
    public void makeBuildingsInPosition(bool isBuilt = false) {
        if (townHallLevel > 0 || BuildingUpdate[BuildingHandler.BuildingTypes.townHall][0]) {
            // Objects are created only when the reference is null, so calling this again does not
            // duplicate buildings already placed.
            if (townHallObj == null) {
                // The prefab is chosen by level; level 0 with a running upgrade uses prefab index
                // 0. Every object is created at the origin with no rotation, and
                // UpdateBuildingStates later moves it into place.
                townHallObj = Instantiate(townHallPrefabs[townHallLevel], new Vector3(0, 0, 0),
                    Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
                townHallObj.GetComponent<BuildingHandler>().index = 0;
                townHallObj.GetComponent<BuildingHandler>().id = townHallId;
                townHallObj.GetComponent<BuildingHandler>().level = townHallLevel;
                // New objects are hidden in attack or battle mode, matching what
                // UpdateBuildingStates does for existing ones.
                if (instance.attackMode || instance.battleMode) {
                    townHallObj.SetActive(false);
                }
                // In tower editing mode the BuildingHandler's showSelectoratorAfterBuilding
                // coroutine is started for the new object.
                if (towerEditingMode) {
                    StartCoroutine(townHallObj.GetComponent<BuildingHandler>().showSelectoratorAfterBuilding());
                }
            }
        }

        // Two normal barracks slots are checked, matching the two used in UpdateBuildingStates.
        for (int i = 0; i < 2; i++) {
            if (BarracksLevel[i] > 0 || BuildingUpdate[BuildingHandler.BuildingTypes.barracks][i]) {
                if (barracksObj[i] == null) {
                    barracksObj[i] = Instantiate(BarracksPrefabs[BarracksLevel[i]], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
                    barracksObj[i].GetComponent<BuildingHandler>().index = i;
                    barracksObj[i].GetComponent<BuildingHandler>().id = barracksId[i];
                    barracksObj[i].GetComponent<BuildingHandler>().level = BarracksLevel[i];
                    if (instance.attackMode || instance.battleMode) {
                        barracksObj[i].SetActive(false);
                    }
                    if (towerEditingMode) {
                        StartCoroutine(barracksObj[i].GetComponent<BuildingHandler>().showSelectoratorAfterBuilding());
                    }
                }
            }
        }

        if (LabLevel > 0 || BuildingUpdate[BuildingHandler.BuildingTypes.lab][0]) {
            if (labObj == null) {
                labObj = Instantiate(labPrefabs[LabLevel], new Vector3(0, 0, 0), Quaternion.Euler(new Vector3(0, 0, 0)))
                    as GameObject;
                labObj.GetComponent<BuildingHandler>().index = 0;
                labObj.GetComponent<BuildingHandler>().id = labId;
                labObj.GetComponent<BuildingHandler>().level = LabLevel;
                if (instance.attackMode || instance.battleMode) {
                    labObj.SetActive(false);
                }
                if (towerEditingMode) {
                    StartCoroutine(labObj.GetComponent<BuildingHandler>().showSelectoratorAfterBuilding());
                }
            }
        }

        if (ArmoryLevel > 0 || BuildingUpdate[BuildingHandler.BuildingTypes.armory][0]) {
            if (armoryObj == null) {
                armoryObj = Instantiate(armoryPrefabs[ArmoryLevel], new Vector3(0, 0, 0),
                    Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
                armoryObj.GetComponent<BuildingHandler>().index = 0;
                armoryObj.GetComponent<BuildingHandler>().id = ArmoryId;
                armoryObj.GetComponent<BuildingHandler>().level = ArmoryLevel;
                if (instance.attackMode || instance.battleMode) {
                    armoryObj.SetActive(false);
                }
                if (towerEditingMode) {
                    StartCoroutine(armoryObj.GetComponent<BuildingHandler>().showSelectoratorAfterBuilding());
                }
            }
        }

        if (inventoryLevel > 0 || BuildingUpdate[BuildingHandler.BuildingTypes.inventory][0]) {
            if (inventoryObj == null) {
                inventoryObj = Instantiate(inventoryPrefabs[inventoryLevel], new Vector3(0, 0, 0),
                    Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
                inventoryObj.GetComponent<BuildingHandler>().index = 0;
                inventoryObj.GetComponent<BuildingHandler>().id = inventoryId;
                inventoryObj.GetComponent<BuildingHandler>().level = inventoryLevel;
                if (instance.attackMode || instance.battleMode) {
                    inventoryObj.SetActive(false);
                }
                if (towerEditingMode) {
                    StartCoroutine(inventoryObj.GetComponent<BuildingHandler>().showSelectoratorAfterBuilding());
                }
            }
        }

        // Multi-instance types loop over their level arrays and store each new object at the same
        // index i, which is also written to BuildingHandler.index.
        for (int i = 0; i < GoldMineLevels.Length; i++) {
            if (GoldMineLevels[i] > 0 || BuildingUpdate[BuildingHandler.BuildingTypes.goldMine][i]) {
                if (mineObj[i] == null) {
                    var obj = Instantiate(minePrefabs[GoldMineLevels[i]], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
                    obj.GetComponent<BuildingHandler>().id = GoldMineId[i];
                    obj.GetComponent<BuildingHandler>().index = i;
                    obj.GetComponent<BuildingHandler>().level = GoldMineLevels[i];
                    mineObj[i] = obj;
                    if (instance.attackMode || instance.battleMode) {
                        obj.SetActive(false);
                    }
                    if (towerEditingMode) {
                        StartCoroutine(mineObj[i].GetComponent<BuildingHandler>().showSelectoratorAfterBuilding());
                    }
                }
            }
        }

        // Only oil barracks index 0 is created here, although UpdateBuildingStates loops over two.
        for (int i = 0; i < 1; i++) {
            if (oilBarracksLevel[i] > 0 || BuildingUpdate[BuildingHandler.BuildingTypes.oilBarracks][i]) {
                if (oilBarracksObj[i] == null) {
                    var obj = Instantiate(oilBarracksPrefabs[oilBarracksLevel[i]], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
                    obj.GetComponent<BuildingHandler>().id = oilBarracksId[i];
                    obj.GetComponent<BuildingHandler>().index = i;
                    obj.GetComponent<BuildingHandler>().level = oilBarracksLevel[i];
                    oilBarracksObj[i] = obj;
                    if (instance.attackMode || instance.battleMode)
                    {
                        obj.SetActive(false);
                    }
                    if (towerEditingMode)
                    {
                        StartCoroutine(oilBarracksObj[i].GetComponent<BuildingHandler>().showSelectoratorAfterBuilding());
                    }
                }
            }
        }

        for (int i = 0; i < GoldStorageLevels.Length; i++) {
            if (GoldStorageLevels[i] > 0 || BuildingUpdate[BuildingHandler.BuildingTypes.goldStorage][i]) {
                if (storageObj[i] == null) {
                    var obj = Instantiate(storagePrefabs[GoldStorageLevels[i]], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
                    obj.GetComponent<BuildingHandler>().id = GoldStorageId[i];
                    obj.GetComponent<BuildingHandler>().index = i;
                    obj.GetComponent<BuildingHandler>().level = GoldStorageLevels[i];
                    storageObj[i] = obj;
                    if (instance.attackMode || instance.battleMode) {
                        obj.SetActive(false);
                    }
                    if (towerEditingMode) {
                        StartCoroutine(storageObj[i].GetComponent<BuildingHandler>().showSelectoratorAfterBuilding());
                    }
                }
            }
        }

        for (int i = 0; i < OilStorageLevels.Length; i++) {
            if (OilStorageLevels[i] > 0 || BuildingUpdate[BuildingHandler.BuildingTypes.oilStorage][i]) {
                if (oilStorageObj[i] == null) {
                    var obj = Instantiate(oilStoragePrefabs[OilStorageLevels[i]], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
                    obj.GetComponent<BuildingHandler>().id = OilStorageId[i];
                    obj.GetComponent<BuildingHandler>().index = i;
                    obj.GetComponent<BuildingHandler>().level = OilStorageLevels[i];
                    oilStorageObj[i] = obj;
                    if (instance.attackMode || instance.battleMode) {
                        obj.SetActive(false);
                    }
                    if (towerEditingMode) {
                        StartCoroutine(oilStorageObj[i].GetComponent<BuildingHandler>().showSelectoratorAfterBuilding());
                    }
                }
            }
        }

        for (int i = 0; i < OilDrillLevels.Length; i++) {
            if (OilDrillLevels[i] > 0 || BuildingUpdate[BuildingHandler.BuildingTypes.oilDrill][i]) {
                if (drillObj[i] == null) {
                    var obj = Instantiate(drillPrefabs[OilDrillLevels[i]], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
                    obj.GetComponent<BuildingHandler>().id = OilDrillId[i];
                    obj.GetComponent<BuildingHandler>().index = i;
                    obj.GetComponent<BuildingHandler>().level = OilDrillLevels[i];
                    drillObj[i] = obj;
                    if (instance.attackMode || instance.battleMode) {
                        obj.SetActive(false);
                    }
                    if (towerEditingMode) {
                        StartCoroutine(drillObj[i].GetComponent<BuildingHandler>().showSelectoratorAfterBuilding());
                    }
                }
            }
        }


        // The state pass runs after all creation, so every building made above gets its position,
        // health and buffs set.
        UpdateBuildingStates();

        // Every object tagged building in the scene is appended to buildings; existing entries are
        // not removed here.
        var existingBuildings = GameObject.FindGameObjectsWithTag("building");
        for (int i = 0; i < existingBuildings.Length; i++) {
            buildings.Add(existingBuildings[i]);
        }
    }
    /// <summary>
    /// Coroutine: waits 1 second, starts state 4 on toth, records it in toutorialState and enters
    /// tower edit mode.
    /// </summary>
    public IEnumerator continueToutorialFrom4()
    {
        yield return new WaitForSeconds(1f);
        toth.startState(4);
        toutorialState = 4;
        goToTowerEditMode();
    }
    /// <summary>
    /// Waits 1 second, then starts state 8 and stores 8 as the tutorial state.
    /// </summary>
    public IEnumerator continueToutorialFrom7()
    {
        yield return new WaitForSeconds(1f);
        toth.startState(8);
        toutorialState = 8;
    }
    /// <summary>
    /// Waits 1 second, then starts state 10 and stores it.
    /// </summary>
    public IEnumerator continueToutorialFrom9()
    {
        yield return new WaitForSeconds(1f);
        toth.startState(10);
        toutorialState = 10;
    }
    /// <summary>
    /// Needs a Scheduler component on the same GameObject; the splash bar is set to 98 after
    /// scheduling starts.
    /// </summary>
    public void StartSchedule()
    {
        GetComponent<Scheduler>().StartInvoke();
        setSplashBar(98);
    }
}
