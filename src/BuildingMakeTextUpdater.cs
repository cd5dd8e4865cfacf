/*
 * Fills a tk2d text label for one building type in a build menu, showing either that type's build
 * cost or a built/allowed count. refreshText reads cost tables and town-hall limits from
 * PatchManager.Instance and current building levels from GameManager.Instance, so both singletons
 * must be ready before it runs. It is public and is not called by Start or Update. In count mode
 * it also shows or hides the child objects "badge" and "updateTown", tints the parent's
 * "background" sprite, and can reveal every object tagged "newBuildingBadge".
 */
using UnityEngine;

public class BuildingMakeTextUpdater : MonoBehaviour {

    public enum textType{
        count,
        price,
        name
    }
    /// <summary>
    /// Picks the armory's oil cost over its gold cost; every other price case ignores this flag.
    /// </summary>
    public bool oil;
    public textType type;
    public BuildingHandler.BuildingTypes buildingType;

	void Start () {
	}

    public void refreshText()
    {
        // Each price is read from entry 1 of that type's table. A type with no case here leaves
        // the text unchanged.
        if (type == textType.price)
        {
            switch (buildingType)
            {
                case BuildingHandler.BuildingTypes.armory:
                    if (oil)
                    {
                        GetComponent<tk2dTextMesh>().text = PatchManager.Instance.armorySDs[1].buildOilCost.ToString();
                    }
                    else
                    {
                        GetComponent<tk2dTextMesh>().text = PatchManager.Instance.armorySDs[1].buildGoldCost.ToString();
                    }
                    break;
                case BuildingHandler.BuildingTypes.barracks:
                    GetComponent<tk2dTextMesh>().text = PatchManager.Instance.barracksSDs[1].buildCost.ToString();
                    break;
                case BuildingHandler.BuildingTypes.goldMine:
                    GetComponent<tk2dTextMesh>().text = PatchManager.Instance.goldMineSDs[1].buildCost.ToString();
                    break;
                case BuildingHandler.BuildingTypes.goldStorage:
                    GetComponent<tk2dTextMesh>().text = PatchManager.Instance.GoldStorageSDs[1].buildCost.ToString();
                    break;
                case BuildingHandler.BuildingTypes.oilDrill:
                    GetComponent<tk2dTextMesh>().text = PatchManager.Instance.OilDrillSDs[1].buildCost.ToString();
                    break;
                case BuildingHandler.BuildingTypes.oilStorage:
                    GetComponent<tk2dTextMesh>().text = PatchManager.Instance.OilStorageSDs[1].buildCost.ToString();
                    break;
                case BuildingHandler.BuildingTypes.oilBarracks:
                    GetComponent<tk2dTextMesh>().text = PatchManager.Instance.oilbarracksSDs[1].buildCost.ToString();
                    break;
                case BuildingHandler.BuildingTypes.lab:
                    GetComponent<tk2dTextMesh>().text = PatchManager.Instance.labSDs[1].buildCost.ToString();
                    break;
            }
        }
        else if (type == textType.count)
        {

            // These defaults hold for types with no case: 0 of 1 with no badge, which leads to the
            // grayed "updateTown" path below.
            int buildingCount = 1;
            int havingCount = 0;
            bool enableBadge = false;
            switch (buildingType)
            {
                case BuildingHandler.BuildingTypes.armory:
                    // A level above zero counts as built, so the armory shows 0 or 1 of 1, with
                    // buildingCount left at its default.
                    havingCount = GameManager.Instance.ArmoryLevel > 0 ? 1 : 0;
                    enableBadge = havingCount == 0 && GameManager.Instance.townHallLevel >= 4;
                    break;
                case BuildingHandler.BuildingTypes.barracks:
                    // The maximum comes from town-hall entry 10, while the badge test uses the
                    // entry for the current townHallLevel. Example: max 4 and levels {2,0,1,0}
                    // give havingCount 2; if the current entry allows 3, then 3 > 2 and the badge
                    // turns on.
                    buildingCount = PatchManager.Instance.townHallSDs[10].barracksCount;
                    for (int i = 0; i < GameManager.Instance.BarracksLevel.Length; i++)
                    {
                        havingCount += GameManager.Instance.BarracksLevel[i] > 0 ? 1 : 0;
                    }
                    enableBadge = havingCount < buildingCount && PatchManager.Instance.townHallSDs[GameManager.Instance.townHallLevel].barracksCount > havingCount;
                    break;
                case BuildingHandler.BuildingTypes.goldMine:
                    buildingCount = PatchManager.Instance.townHallSDs[10].goldMineCount;
                    for (int i = 0; i < GameManager.Instance.GoldMineLevels.Length; i++)
                    {
                        havingCount += GameManager.Instance.GoldMineLevels[i] > 0 ? 1 : 0;
                    }
                    enableBadge = havingCount < buildingCount && PatchManager.Instance.townHallSDs[GameManager.Instance.townHallLevel].goldMineCount > havingCount;
                    break;
                case BuildingHandler.BuildingTypes.goldStorage:
                    buildingCount = PatchManager.Instance.townHallSDs[10].goldBoxCount;
                    for (int i = 0; i < GameManager.Instance.GoldStorageLevels.Length; i++)
                    {
                        havingCount += GameManager.Instance.GoldStorageLevels[i] > 0 ? 1 : 0;
                    }
                    enableBadge = havingCount < buildingCount && PatchManager.Instance.townHallSDs[GameManager.Instance.townHallLevel].goldBoxCount > havingCount;
                    break;
                case BuildingHandler.BuildingTypes.oilDrill:
                    buildingCount = PatchManager.Instance.townHallSDs[10].oilDrillCount;
                    for (int i = 0; i < GameManager.Instance.OilDrillLevels.Length; i++)
                    {
                        havingCount += GameManager.Instance.OilDrillLevels[i] > 0 ? 1 : 0;
                    }
                    enableBadge = havingCount < buildingCount && PatchManager.Instance.townHallSDs[GameManager.Instance.townHallLevel].oilDrillCount > havingCount;
                    break;
                case BuildingHandler.BuildingTypes.oilStorage:
                    buildingCount = PatchManager.Instance.townHallSDs[10].oilStorageCount;
                    for (int i = 0; i < GameManager.Instance.OilStorageLevels.Length; i++)
                    {
                        havingCount += GameManager.Instance.OilStorageLevels[i] > 0 ? 1 : 0;
                    }
                    enableBadge = havingCount < buildingCount && PatchManager.Instance.townHallSDs[GameManager.Instance.townHallLevel].oilStorageCount > havingCount;
                    break;
                case BuildingHandler.BuildingTypes.oilBarracks:
                    buildingCount = PatchManager.Instance.townHallSDs[10].oilBarracksCount;
                    for (int i = 0; i < GameManager.Instance.oilBarracksLevel.Length; i++)
                    {
                        havingCount += GameManager.Instance.oilBarracksLevel[i] > 0 ? 1 : 0;
                    }
                    enableBadge = havingCount < buildingCount && PatchManager.Instance.townHallSDs[GameManager.Instance.townHallLevel].oilBarracksCount > havingCount;
                    break;
                case BuildingHandler.BuildingTypes.lab:
                    buildingCount = 1;
                    havingCount = GameManager.Instance.LabLevel > 0 ? 1 : 0;
                    // Uses the same rule as the armory but with a town-hall threshold of 3 instead
                    // of 4.
                    enableBadge = havingCount < buildingCount && GameManager.Instance.townHallLevel >= 3;
                    break;
                default:
                    break;
            }
            // This path shows this row's badge and every tagged badge, hides "updateTown", and
            // sets the background to white. Tagged badges are only enlarged here and are never
            // shrunk by this method.
            if (enableBadge)
            {
                transform.parent.Find("background").GetComponent<tk2dSlicedSprite>().color = Color.white;
                GameObject[] badges = GameObject.FindGameObjectsWithTag("newBuildingBadge");
                foreach (var item in badges)
                {
                    item.transform.localScale = Vector3.one;
                }
                transform.Find("badge").localScale = Vector3.one;
                transform.Find("updateTown").localScale = Vector3.zero;
            }
            else
            {
                transform.Find("badge").localScale = Vector3.zero;
                // More can be built overall but not at the current hall entry, so the row is
                // grayed and "updateTown" is shown. When havingCount exceeds buildingCount,
                // neither branch runs and only the badge is hidden.
                if (buildingCount > havingCount)
                {
                    transform.Find("updateTown").localScale = Vector3.one;
                    transform.parent.Find("background").GetComponent<tk2dSlicedSprite>().color = new Color(0.5f, 0.5f, 0.5f);
                }
                else if (buildingCount == havingCount)
                {
                    transform.Find("updateTown").localScale = Vector3.zero;
                    transform.parent.Find("background").GetComponent<tk2dSlicedSprite>().color = Color.white;
                }
            }
            // The label reads "(having/max)", with tk2d inline markup around the maximum. It is
            // written in every count case, after the badges are updated.
            GetComponent<tk2dTextMesh>().text = "("+havingCount+"/^caaaf"+buildingCount + "^cffff)";
        }
    }
    void Update () {
	
	}
}
