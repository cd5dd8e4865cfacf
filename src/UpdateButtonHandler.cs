/*
 * Upgrades the building selected in GameManager, or offers gems when the player can't afford it.
 * The gold price is looked up from PatchManager at the building's current level. The armory adds
 * an oil cost from its next level's row, and the oil barracks moves the whole price to oil. When
 * gold or oil is short, the gem dialog opens and its confirm sends the request with gems.
 * Otherwise the request goes out at once without gems.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Upgrade button of the building menu and the info dialog: upgrades the selected building for the
/// price the menu shows, or offers gems for the shortfall.
/// </summary>
public class UpdateButtonHandler : MonoBehaviour
{
    void updateOnClick()
    {
        GameManager gm = GameManager.Instance;
        BuildingHandler.BuildingTypes type = gm.selectedBuildingName;
        int id = gm.selectedBuildingId;
        int index = gm.selectedBuildingIndex;
        // The price is looked up by the current level, so it is the cost of going from level to
        // level + 1.
        int level = gm.GetBuildingLevel(type, index);
        int gold = gm.patchManager.getBuildingupdatePrice(type, level);
        int oil = 0;
        // The armory costs gold and oil, the oil barracks oil alone.
        if (type == BuildingHandler.BuildingTypes.armory)
        {
            // First throws when no armory row exists for level + 1.
            oil = gm.patchManager.armorySDs.First(t => t.level == level + 1).buildOilCost;
        }
        else if (type == BuildingHandler.BuildingTypes.oilBarracks)
        {
            oil = gold;
            gold = 0;
        }
        // One closure serves both the direct path and the gem dialog's confirm. gem is true only
        // on the dialog path. A type missing from the switch sends nothing.
        System.Action<bool> send = gem =>
        {
            switch (type)
            {
                case BuildingHandler.BuildingTypes.townHall:
                    gm.sendUpdateTownHallRequest(id, gem);
                    break;
                case BuildingHandler.BuildingTypes.goldMine:
                    gm.sendUpdateGoldMineRequest(id, index, gem);
                    break;
                case BuildingHandler.BuildingTypes.goldStorage:
                    gm.sendUpdateGoldStorageRequest(id, gem, index);
                    break;
                case BuildingHandler.BuildingTypes.oilStorage:
                    gm.sendUpdateOilStorageRequest(id, gem, index);
                    break;
                case BuildingHandler.BuildingTypes.oilDrill:
                    gm.sendUpdateOilDrillRequest(id, gem, index);
                    break;
                case BuildingHandler.BuildingTypes.barracks:
                    gm.sendUpdateBarracksRequest(id, gem, index);
                    break;
                case BuildingHandler.BuildingTypes.oilBarracks:
                    gm.sendUpdateBarracksRequest(id, gem, index, true);
                    break;
                case BuildingHandler.BuildingTypes.lab:
                    gm.sendUpdateLabRequest(id, gem);
                    break;
                case BuildingHandler.BuildingTypes.armory:
                    gm.sendUpdateArmoryRequest(id, gem);
                    break;
                case BuildingHandler.BuildingTypes.inventory:
                    gm.sendUpdateInventoryRequest(id, gem);
                    break;
            }
        };
        if (gm.currentGold < gold || gm.currentOil < oil)
        {
            // The gems sum both shortfalls. For example, a price of 1000 gold with 700 held asks
            // for the gems for 300 gold, plus those for oil minus currentOil, which is zero or
            // negative when oil isn't short.
            GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemToGoldDialog(() => send(true),
                gm.getRequiredGemForGold(gold - gm.currentGold) + gm.getRequiredGemForOil(oil - gm.currentOil),
                type == BuildingHandler.BuildingTypes.oilBarracks, type == BuildingHandler.BuildingTypes.armory);
        }
        else
        {
            send(false);
        }
    }
}
