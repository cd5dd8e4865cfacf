/*
 * Handles the player's castle blocks, building timers, XP and levels, and the switch back to the
 * home city. Removing a block sends a socket request and changes the block lists only inside the
 * first callback. XP gains carry any surplus through successive level ups, showing a dialog for
 * each new level. Returning to the city destroys enemy scenery and reactivates the player's own
 * woods and buildings.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

using LitJson;
using System.Security.Cryptography;

public partial class GameManager : MonoBehaviour
{

    public static bool buildingSelectionBann = false;

    public void removeSelectedBlockFromCastle()
    {

        // Uses the first block matching selectedBuildingId; if none match, indexing the empty list
        // throws.
        var block = playerTowerObj.blocks.Where(t => t.id == selectedBuildingId).ToList()[0];

        AddMoveRemoveBlockRequest addMoveBlockReq = new AddMoveRemoveBlockRequest();
        addMoveBlockReq.command = (int)WebSocketCommand.Command.REMOVE_BLOCK;
        addMoveBlockReq.blockType = (int)block.blockType;
        addMoveBlockReq.id = block.id;


        // Only the first callback touches local state, removing the block from the tower data and
        // then from the scene objects; the last callback changes nothing.
        WebSocketManager.Instance.ConvertToMsgPckAndSend(addMoveBlockReq,null ,() =>
        {
            playerTowerObj.blocks = playerTowerObj.blocks.Where(t => t.id != block.id).ToList();
            // The GameObject is destroyed before its list entry is filtered out. Both steps key on
            // the id of the block that was sent in the request.
            Destroy(blocks.First(t => t.GetComponent<BlockHandler>().id == block.id));
            blocks = blocks.Where(t => t.GetComponent<BlockHandler>().id != block.id).ToList();
        }, () => { }
            );

    }
    public void SetCameraOnDraging(float x, float y, float z,bool isDrag, float speed = 0.3f)
    {
        Camera.main.GetComponent<panCamera>().setPositionForCamera(new Vector3(x, y, z), speed, isDrag: isDrag);
    }

    /// <summary>
    /// Buildings that can have several copies read their timer array at index; inventory, town
    /// hall, lab and armory have one shared timer and ignore index. Any other type gives 0.
    /// </summary>
    public int getBuildingUpdateTimerRemaining(BuildingHandler.BuildingTypes type, int index)
    {
        switch (type)
        {
            case BuildingHandler.BuildingTypes.goldStorage:
                return goldStorageTimer[index];
            case BuildingHandler.BuildingTypes.oilStorage:
                return oilStorageTimer[index];
            case BuildingHandler.BuildingTypes.inventory:
                return inventoryTimer;
            case BuildingHandler.BuildingTypes.townHall:
                return townHallTimer;
            case BuildingHandler.BuildingTypes.barracks:
                return barracksTimer[index];
            case BuildingHandler.BuildingTypes.oilBarracks:
                return oilbarracksTimer[index];
            case BuildingHandler.BuildingTypes.lab:
                return labTimer;
            case BuildingHandler.BuildingTypes.armory:
                return ArmoryTimer;
            case BuildingHandler.BuildingTypes.goldMine:
                return goldMineTimer[index];
            case BuildingHandler.BuildingTypes.oilDrill:
                return OilDrillTimer[index];
            default:
                return 0;
        }
    }

    public void setLeagueRewards(List<List<RewardManager.LeagueReward>> leagueRewardsList)
    {
        RewardManager.Instance.leagueRewards = leagueRewardsList;
    }

    public void makeCityTowersAfterThereIsNoDeffender()
    {

        visitMode = false;
        enablePan = true;

        cameraSetting.enabled = true;
        dark = false;

        targetToTowerSky();
        cloudOn();
        attackMode = false;
        battleMode = false;
        // Enemy objects are destroyed and the lists cleared so the next visit starts from empty
        // lists.
        if (enemyWoods.Count > 0)
        {
            for (int i = 0; i < enemyWoods.Count; i++)
            {
                Destroy(enemyWoods[i]);
            }
            enemyWoods.Clear();
        }
        if (enemyBuildings.Count > 0)
        {
            for (int i = 0; i < enemyBuildings.Count; i++)
            {
                Destroy(enemyBuildings[i]);
            }
            enemyBuildings.Clear();
        }

        // If reactivating any own object throws, the woods are rebuilt through refreshwoods(false)
        // instead.
        try
        {
            foreach (GameObject item in woods)
            {
                item.SetActive(true);
            }
            foreach (GameObject item in buildings)
            {
                item.SetActive(true);
            }

        }
        catch (Exception)
        {
            Debug.LogError("errror in woods");
            refreshwoods(false);
        }
    }



    //---------- LEVEL AND XP
    #region LEVEL AND XP
    public void increaseXP(int increamentalXP, bool updateUI = true)
    {
        // XP needed for the next level grows by 50 per level up to level 200, then by 500 per
        // level. At level 10 it is 500; at 200 it is 10000; at 201 it is 10950.
        int needXP = (currentLevel <= 200) ? (currentLevel * 50) :
            ((currentLevel - 199) * 500 + 9950);
        // A level up happens when the gain reaches the gap to the next level. Example: level 10,
        // xp 480, gain 50 gives need 500 and gap 20, so the level becomes 11 and the rest is 30;
        // level 11 needs 550, so xp ends at 30.
        if (needXP - xp <= increamentalXP)
        {

            currentLevel++;
            int rest = increamentalXP - (needXP - xp);
            RewardManager.Instance.showLevelUpDialog(currentLevel);
            // xp is reset before the call below, so the rest is measured against the new level's
            // full requirement; that call always passes updateUI as true.
            xp = 0;
            increaseXP(rest, true);
        }
        else
        {
            xp += increamentalXP;

            if (updateUI)
                updateUiNumbers(false);

        }




    }
    #endregion


    public void addBlocktoTower(int blockId, BlockHandler.BlockType type, BlockItem blockItem)
    {
        // Only the level is read from blockItem.
        BlockManager.Instance.CreateShard(type, blockId, blockItem.level);


    }

    public float getVipDiscountMulter()
    {
        // First throws if no VIP entry matches vipLevel. A researchCostReduction of 20 gives (100
        // - 20) / 100 = 0.8.
        float x = 100 - PatchManager.Instance.vipSDs.First(t => t.level == vipLevel).researchCostReduction;
        x /= 100;
        return x;
    }
}
