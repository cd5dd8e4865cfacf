/*
 * Fills an info dialog for one building type and level, using stat tables and helper methods read
 * from PatchManager.Instance. UpdateInfoDialog first destroys the rows left by its previous call,
 * then sets the title, icon and upgrade time and price. It then clones row prefabs under the
 * "Shahrdari" child, one per stat, and stacks them downward. When a higher level exists, each stat
 * row shows the next level's value joined by "&" to the current one; at the last level it shows
 * the single value. rowLists is the only state kept between calls and links each call's cleanup to
 * the previous call's rows.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every child lookup uses Transform.FindChild by exact name on this object's transform. If a named
/// child is missing, the chained calls throw NullReferenceException, so the prefab hierarchy must
/// keep these names.
/// </summary>
public class infoDialogHandler : MonoBehaviour
{
    public tk2dTextMesh updateGoldText;

    public tk2dTextMesh updateTimeText;


    /// <summary>
    /// Holds every row GameObject created by the latest UpdateInfoDialog call. The next call
    /// destroys and clears them, so a row must be added here or it stays on screen after the dialog
    /// is rebuilt.
    /// </summary>
    public List<GameObject> rowLists = new List<GameObject>();

    public string buildingName;

    /// <summary>
    /// Prefab cloned for most stat rows. It must have direct children named "icon" (tk2dSprite) and
    /// "text" and "value" (tk2dTextMesh), or the setup chains throw.
    /// </summary>
    public GameObject row;

    /// <summary>
    /// Second row prefab, used only for the town hall's player-level row and the armory's capacity
    /// row. It needs the same "icon", "text" and "value" children as row.
    /// </summary>
    public GameObject otherRow;

    public tk2dTextMesh textTitle;

    public tk2dSprite buildingSprite;

    public GameManager gm;

    // Use this for initialization
    private void Start()
    {

    }

    /// <summary>
    /// Rebuilds the dialog for a building of the given type at its current level. The level drives
    /// the title, the upgrade price and the stat lookups, while index is passed only to
    /// getBuildingUpdateTime. Example: with the last level at 5 and level 3, isMax is false and the
    /// price is read for level 3. Rows then read entries 4 and 3 of the type's table. With level 5,
    /// isMax is true, the upgrade texts are left as they were, and rows read only entry 5.
    /// </summary>
    public void UpdateInfoDialog(BuildingHandler.BuildingTypes type, int level, int index)
    {
        // Compared before level may be raised below, so isMax is true only when the caller passed
        // exactly the last level. That choice decides between the single-value and the paired text
        // in the rows.
        bool isMax = PatchManager.Instance.lastBuildingLevelByType(type) == level;
        // Unity's Destroy removes each object at the end of the current frame rather than at once,
        // so old and new rows can coexist for that frame. Only objects recorded in rowLists are
        // removed.
        for (int i = 0; i < rowLists.Count; i++)
        {
            Destroy(rowLists[i]);
        }
        // Emptying the list after destroying stops the next call from destroying the same objects
        // again and keeps the list to this call's rows only.
        rowLists.Clear();
        // building icon
        transform.FindChild("Shahrdari").FindChild("bubildingShape").GetComponent<tk2dSprite>().spriteId = PatchManager.Instance.getBuildingIconById(type);
        
        // The title word order flips with text direction. In RTL mode it is the level number, the
        // localized "level" word and then the building name passed through
        // PersianParser.FixedPersian. Otherwise it is the raw name, the "level" word and then the
        // number.
        transform.FindChild("Shahrdari").FindChild("titleText").GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.IsRTL()
            ? level + " " + LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.level) + " " +
              PersianParser.FixedPersian(PatchManager.Instance.getBuildingNameByType(type))
            : PatchManager.Instance.getBuildingNameByType(type) + " " +
              LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.level) + " " + level;
        //update button
        
        if (PatchManager.Instance.lastBuildingLevelByType(type) > level)
        {
            //update field
            transform.FindChild("UpdateButton")
               .FindChild("time")
               .GetComponent<tk2dTextMesh>()
               .text = GameManager.Instance.stilizeTime(PatchManager.Instance.getBuildingUpdateTime(type,index), true);
            // The price uses the current level, and the time text set just above uses index. Both
            // are read before level is raised, and only when a higher level than the one passed
            // exists.
            transform.FindChild("UpdateButton")
               .FindChild("goldText")
               .GetComponent<tk2dTextMesh>()
               .text = PatchManager.Instance.getBuildingupdatePrice(type, level) + "";
            //end update field
            level += 1;
        }

        // From here on, level is the next level when an upgrade exists and the passed level
        // otherwise. Every table lookup below indexes with it. value is the y coordinate of the
        // next row and drops by 10 after each row. For the town hall's five rows this gives 3, -7,
        // -17, -27 and -37.
        int value = 3 ;
        // Every row shares this x offset inside "Shahrdari", so rows line up in one column and
        // differ only in y.
        const int xpos = 80;
        // Types without a case here get no rows at all: after the old rows are destroyed, only the
        // title, icon and upgrade texts are refreshed.
        switch (type)
        {
            // Town hall shows four count rows, for gold mines, gold storages, oil drills and oil
            // storages, followed by a required player level row built from otherRow.
            case BuildingHandler.BuildingTypes.townHall:
            // Cloned at the world origin with no rotation. The final placement comes only from
            // reparenting and localPosition below.
            GameObject r = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            // Each row icon in every case is given sprite id 1; only the "text" and "value"
            // children differ between rows.
            r.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Gold_mines);
            // At the last level only one value is shown. Otherwise both the raised entry and the
            // one before it are needed, so the table must hold indices level and level - 1.
            if (isMax)
            {
                r.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.townHallSDs[level].goldMineCount + "";
            }
            else
            {
                // Because level was already raised, the next level's count comes first. Example:
                // passing level 3 of 5 joins townHallSDs[4].goldMineCount, "&" and
                // townHallSDs[3].goldMineCount, giving text like "4&3" when those counts are 4 and
                // 3.
                r.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.townHallSDs[level].goldMineCount + "&" + PatchManager.Instance.townHallSDs[level - 1].goldMineCount;
            }
            // Parent is set before localPosition. Assigning transform.parent keeps the world
            // position, so the local offset set next is then taken relative to "Shahrdari". In the
            // reverse order the offset would be relative to the old parent and converted away on
            // reparenting.
            r.transform.parent = transform.FindChild("Shahrdari").transform;
            r.transform.localPosition = new Vector3(xpos, value);
            // Moves the next row 10 units down so rows do not overlap. It runs after positioning,
            // so the first row sits at y = 3.
            value = value - 10;
            // Recorded so that the next UpdateInfoDialog call destroys this row.
            rowLists.Add(r);

            // Gold storage count row, built like the gold mine row but reading goldBoxCount.
            GameObject r2 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r2.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r2.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Gold_storages);
            if (isMax)
            {
                r2.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.townHallSDs[level].goldBoxCount + "";
            }
            else
            {
                r2.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.townHallSDs[level].goldBoxCount + "&" + PatchManager.Instance.townHallSDs[level - 1].goldBoxCount;
            }
            r2.transform.parent = transform.FindChild("Shahrdari").transform;
            r2.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r2);

            // Oil drill count row, following the same single-or-paired value rule.
            GameObject r3 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r3.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r3.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Oil_drills);
            if (isMax)
            {
                r3.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.townHallSDs[level].oilDrillCount + "";
            }
            else
            {
                r3.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.townHallSDs[level].oilDrillCount + "&" + PatchManager.Instance.townHallSDs[level - 1].oilDrillCount;
            }
            r3.transform.parent = transform.FindChild("Shahrdari").transform;
            r3.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r3);

            // Oil storage count row, the last of the four paired count rows, placed at y = -27.
            GameObject r4 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r4.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r4.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Oil_storages);
            if (isMax)
            {
                r4.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.townHallSDs[level].oilStorageCount + "";
            }
            else
            {
                r4.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.townHallSDs[level].oilStorageCount + "&" + PatchManager.Instance.townHallSDs[level - 1].oilStorageCount;
            }
            r4.transform.parent = transform.FindChild("Shahrdari").transform;
            r4.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r4);

            // This row uses otherRow instead of row, and its value is always a single number,
            // whatever isMax is.
            GameObject r5 = (GameObject)Instantiate(otherRow, Vector3.zero, Quaternion.identity);
            r5.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r5.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Required_level4Update);
            // Read from the raised level's entry, so while an upgrade exists this shows the player
            // level required by the next level, not the current one.
            r5.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.townHallSDs[level].playerLevelRequired + "";
            r5.transform.parent = transform.FindChild("Shahrdari").transform;
            r5.transform.localPosition = new Vector3(xpos, value);
            // No decrement follows, because this is the town hall's final row.
            rowLists.Add(r5);

            break;
            // Gold mine shows health, capacity, required town hall level and hourly production, in
            // that order from top to bottom.
            case BuildingHandler.BuildingTypes.goldMine:
            // Health row: paired "next&current" text below the last level, a single value at it.
            GameObject r11 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r11.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r11.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.health);
            if (isMax)
            {
                r11.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.goldMineSDs[level].health + "";
            }
            else
            {
                r11.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.goldMineSDs[level].health + "&" + PatchManager.Instance.goldMineSDs[level - 1].health;
            }
            r11.transform.parent = transform.FindChild("Shahrdari").transform;
            r11.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r11);
             // Capacity row, placed 10 units below health at y = -7.
             GameObject r12 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r12.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r12.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.capacity);
            if (isMax)
            {
                r12.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.goldMineSDs[level].capacity + "";
            }
            else
            {
                r12.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.goldMineSDs[level].capacity + "&" + PatchManager.Instance.goldMineSDs[level - 1].capacity;
            }
            r12.transform.parent = transform.FindChild("Shahrdari").transform;
            r12.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r12);

            // The required town hall level is always one number, taken from the raised level's
            // entry, so below the last level it is the next level's requirement.
            GameObject r13 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r13.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r13.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.townhallrequired);
            r13.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.goldMineSDs[level].townHallLevelRequired + "";
            r13.transform.parent = transform.FindChild("Shahrdari").transform;
            r13.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r13);

            // Production row reads productionRatePh and sits at y = -27 as the fourth gold mine
            // row.
            GameObject r14 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r14.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r14.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Production_rates);
            if (isMax)
            {
                r14.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.goldMineSDs[level].productionRatePh + "";
            }
            else
            {
                r14.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.goldMineSDs[level].productionRatePh + "&" + PatchManager.Instance.goldMineSDs[level - 1].productionRatePh;
            }
            r14.transform.parent = transform.FindChild("Shahrdari").transform;
            r14.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r14);
            break;
            // Barracks shows just two rows, health and required town hall level.
            case BuildingHandler.BuildingTypes.barracks:
            // Health row using barracksSDs, following the same isMax rule as the other stat rows.
            GameObject r21 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r21.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r21.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.health);
            if (isMax)
            {
                r21.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.barracksSDs[level].health + "";
            }
            else
            {
                r21.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.barracksSDs[level].health + "&" + PatchManager.Instance.barracksSDs[level - 1].health;
            }
            r21.transform.parent = transform.FindChild("Shahrdari").transform;
            r21.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r21);

            // Single-value requirement row taken from the raised level's barracksSDs entry, ending
            // the barracks list at y = -7.
            GameObject r22 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r22.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r22.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.townhallrequired);
            r22.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.barracksSDs[level].townHallLevelRequired + "";
            r22.transform.parent = transform.FindChild("Shahrdari").transform;
            r22.transform.localPosition = new Vector3(xpos, value);
            rowLists.Add(r22);

            break;

            // Lab follows the barracks layout: health, then required town hall level, both read
            // from labSDs.
            case BuildingHandler.BuildingTypes.lab:
            GameObject r31 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r31.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r31.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.health);
            if (isMax)
            {
                r31.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.labSDs[level].health + "";
            }
            else
            {
                r31.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.labSDs[level].health + "&" + PatchManager.Instance.labSDs[level - 1].health;
            }
            r31.transform.parent = transform.FindChild("Shahrdari").transform;
            r31.transform.localPosition = new Vector3(xpos, value);
           value = value - 10;
            rowLists.Add(r31);

            // Second and last lab row, with no decrement after it.
            GameObject r32 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r32.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r32.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.townhallrequired);
            r32.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.labSDs[level].townHallLevelRequired + "";
            r32.transform.parent = transform.FindChild("Shahrdari").transform;
            r32.transform.localPosition = new Vector3(xpos, value);
            rowLists.Add(r32);

            break;
            // Armory shows health, required town hall level and a capacity row built from
            // otherRow, in that order.
            case BuildingHandler.BuildingTypes.armory:
            GameObject r41 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r41.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r41.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.health);
            if (isMax)
            {
                r41.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.armorySDs[level].health + "";
            }
            else
            {
                r41.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.armorySDs[level].health + "&" + PatchManager.Instance.armorySDs[level - 1].health;
            }
            r41.transform.parent = transform.FindChild("Shahrdari").transform;
            r41.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r41);

            // Requirement row placed at y = -7 and followed by a decrement, because a third armory
            // row comes after it.
            GameObject r42 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r42.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r42.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.townhallrequired);
            r42.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.armorySDs[level].townHallLevelRequired + "";
            r42.transform.parent = transform.FindChild("Shahrdari").transform;
            r42.transform.localPosition = new Vector3(xpos, value);
           value = value - 10;
            rowLists.Add(r42);

            // Capacity row cloned from otherRow. Its label is the shared capacity text, while the
            // value comes from shardCapacity.
            GameObject r44 = (GameObject)Instantiate(otherRow, Vector3.zero, Quaternion.identity);
            r44.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r44.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.capacity);
            r44.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.armorySDs[level].shardCapacity + "&" + PatchManager.Instance.armorySDs[level - 1].shardCapacity;
            r44.transform.parent = transform.FindChild("Shahrdari").transform;
            r44.transform.localPosition = new Vector3(xpos, value);
            rowLists.Add(r44);
            break;
            // Inventory shows health, capacity and required town hall level; its capacity value
            // comes from the weaponSpace field.
            case BuildingHandler.BuildingTypes.inventory:
            GameObject r51 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r51.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r51.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.health);
            if (isMax)
            {
                r51.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.inventorySDs[level].health + "";
            }
            else
            {
                r51.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.inventorySDs[level].health + "&" + PatchManager.Instance.inventorySDs[level - 1].health;
            }
            r51.transform.parent = transform.FindChild("Shahrdari").transform;
            r51.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r51);

            // The capacity label is the same text used by other buildings, but the value shown is
            // inventorySDs' weaponSpace.
            GameObject r52 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r52.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r52.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.capacity);
            if (isMax)
            {
                r52.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.inventorySDs[level].weaponSpace + "";
            }
            else
            {
                r52.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.inventorySDs[level].weaponSpace + "&" + PatchManager.Instance.inventorySDs[level - 1].weaponSpace;
            }
            r52.transform.parent = transform.FindChild("Shahrdari").transform;
            r52.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r52);

            // Final inventory row at y = -17, showing one town hall level from the raised entry.
            GameObject r54 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r54.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r54.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.townhallrequired);
            r54.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.inventorySDs[level].townHallLevelRequired + "";
            r54.transform.parent = transform.FindChild("Shahrdari").transform;
            r54.transform.localPosition = new Vector3(xpos, value);
            rowLists.Add(r54);

            break;
            // Gold storage shows health, gold capacity and required town hall level, read from
            // GoldStorageSDs.
            case BuildingHandler.BuildingTypes.goldStorage:
            GameObject r61 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r61.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r61.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.health);
            if (isMax)
            {
                r61.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.GoldStorageSDs[level].health + "";
            }
            else
            {
                r61.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.GoldStorageSDs[level].health + "&" + PatchManager.Instance.GoldStorageSDs[level - 1].health;
            }
            r61.transform.parent = transform.FindChild("Shahrdari").transform;
            r61.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r61);

            // Capacity row reading goldCapacity, with next and current joined by "&" below the
            // last level.
            GameObject r62 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r62.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r62.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.capacity);
            if (isMax)
            {
                r62.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.GoldStorageSDs[level].goldCapacity + "";
            }
            else
            {
                r62.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.GoldStorageSDs[level].goldCapacity + "&" + PatchManager.Instance.GoldStorageSDs[level - 1].goldCapacity;
            }
            r62.transform.parent = transform.FindChild("Shahrdari").transform;
            r62.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r62);

            // Last gold storage row at y = -17, so no decrement follows it.
            GameObject r63 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r63.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r63.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.townhallrequired);
            r63.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.GoldStorageSDs[level].townHallLevelRequired + "";
            r63.transform.parent = transform.FindChild("Shahrdari").transform;
            r63.transform.localPosition = new Vector3(xpos, value);
            rowLists.Add(r63);

            break;
            // Oil storage shows health, oil capacity and required town hall level, read from
            // OilStorageSDs.
            case BuildingHandler.BuildingTypes.oilStorage:
            GameObject r71 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r71.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r71.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.health);
            r71.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.OilStorageSDs[level].health + "&" + PatchManager.Instance.OilStorageSDs[level - 1].health;
            r71.transform.parent = transform.FindChild("Shahrdari").transform;
            r71.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r71);

            // Capacity row reading oilCapacity, following the isMax single-or-paired rule.
            GameObject r72 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r72.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r72.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.capacity);
            if (isMax)
            {
                r72.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.OilStorageSDs[level].oilCapacity + "";
            }
            else
            {
                r72.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.OilStorageSDs[level].oilCapacity + "&" + PatchManager.Instance.OilStorageSDs[level - 1].oilCapacity;
            }
            r72.transform.parent = transform.FindChild("Shahrdari").transform;
            r72.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r72);
            // Requirement row at y = -17, with the same single-value format as the other building
            // types.
            GameObject r73 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r73.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r73.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.townhallrequired);
            r73.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.OilStorageSDs[level].townHallLevelRequired + "";
            r73.transform.parent = transform.FindChild("Shahrdari").transform;
            r73.transform.localPosition = new Vector3(xpos, value);
            rowLists.Add(r73);

            break;
            // Oil barracks shows only health and required town hall level, read from
            // oilbarracksSDs.
            case BuildingHandler.BuildingTypes.oilBarracks:
            GameObject r81 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r81.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r81.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.health);
            if (isMax)
            {
                r81.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.oilbarracksSDs[level].health + "";
            }
            else
            {
                r81.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.oilbarracksSDs[level].health + "&" + PatchManager.Instance.oilbarracksSDs[level - 1].health;
            }
            r81.transform.parent = transform.FindChild("Shahrdari").transform;
            r81.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r81);

            // Second and last oil barracks row, at y = -7.
            GameObject r82 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r82.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r82.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.townhallrequired);
            r82.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.oilbarracksSDs[level].townHallLevelRequired + "";
            r82.transform.parent = transform.FindChild("Shahrdari").transform;
            r82.transform.localPosition = new Vector3(xpos, value);
            rowLists.Add(r82);


            break;
            // Oil drill shows health, capacity, required town hall level and production rate, read
            // from OilDrillSDs.
            case BuildingHandler.BuildingTypes.oilDrill:
            GameObject r91 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r91.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r91.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.health);
            if (isMax)
            {
                r91.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.OilDrillSDs[level].health + "";
            }
            else
            {
                r91.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.OilDrillSDs[level].health + "&" + PatchManager.Instance.OilDrillSDs[level - 1].health;
            }
            r91.transform.parent = transform.FindChild("Shahrdari").transform;
            r91.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r91);

            // Screen order follows creation order, not the variable suffixes: this capacity row is
            // created second and placed at y = -7.
            GameObject r93 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r93.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r93.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.capacity);
            if (isMax)
            {
                r93.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.OilDrillSDs[level].capacity + "";
            }
            else
            {
                r93.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.OilDrillSDs[level].capacity + "&" + PatchManager.Instance.OilDrillSDs[level - 1].capacity;
            }
            r93.transform.parent = transform.FindChild("Shahrdari").transform;
            r93.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r93);

            // Created third, so the requirement row lands at y = -17, between capacity and
            // production.
            GameObject r92 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r92.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r92.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.townhallrequired);
            r92.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.OilDrillSDs[level].townHallLevelRequired + "";
            r92.transform.parent = transform.FindChild("Shahrdari").transform;
            r92.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r92);

            // Production rate row created last and placed at y = -27, reading productionRatePh
            // like the gold mine's production row.
            GameObject r94 = (GameObject)Instantiate(row, Vector3.zero, Quaternion.identity);
            r94.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = 1;
            r94.transform.FindChild("text").GetComponent<tk2dTextMesh>().text =
           LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Production_rates);
            if (isMax)
            {
                r94.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.OilDrillSDs[level].productionRatePh + "";
            }
            else
            {
                r94.transform.FindChild("value").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.OilDrillSDs[level].productionRatePh + "&" + PatchManager.Instance.OilDrillSDs[level - 1].productionRatePh;
            }
            r94.transform.parent = transform.FindChild("Shahrdari").transform;
            r94.transform.localPosition = new Vector3(xpos, value);
            value = value - 10;
            rowLists.Add(r94);

            break;
        }
    }
}
