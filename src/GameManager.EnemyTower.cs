/*
 * Rebuilds the opponent's tower in the scene from a TowerDataObject, first destroying any enemy
 * objects left from an earlier call and hiding the player's own woods, buildings and blocks. Both
 * methods then run the same three passes: wood pieces are spawned between pairs of tagged grid
 * dots, blocks from one shared prefab, and buildings from per-type prefab arrays indexed by level.
 * Everything spawned is added to enemyWoods, enemyBlocks and enemyBuildings, and the next call to
 * either method destroys exactly those lists. makeEnemyTower also logs each building type, marks
 * each wood's health manager as enemy, and swallows errors while hiding the player's pieces.
 * makeEnemyTowerForVisit reads building levels straight from each entry.
 */
using System;
using System.Collections;
using System.Linq;
using LitJson;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Builds the enemy tower. The order matters: old enemy objects are cleared and the player's
    /// pieces hidden before the null check, so a null tdo still empties the scene. The
    /// responseObjecter argument is not read here. Scene preconditions: tagged dots must exist for
    /// every wood endpoint, and each level and material value must index into its prefab array.
    /// </summary>
    public void makeEnemyTower(TowerDataObject tdo, Hashtable responseObjecter)
    {
        #region deleting_preinitialized_wood

        // The Count check only skips an empty loop. Destroy on a Unity object takes effect at the
        // end of the frame, so the objects can remain briefly after the list has been cleared.
        if (enemyWoods.Count > 0)
        {
            for (var i = 0; i < enemyWoods.Count; i++)
            {
                Destroy(enemyWoods[i]);
            }
            // Clearing matters because the same list is filled again below. Without the clear, the
            // next call would try to Destroy stale references a second time.
            enemyWoods.Clear();
        }

        #endregion

        #region clear_Buildings

        // Buildings from an earlier enemy tower are torn down in the same way as its woods.
        if (enemyBuildings.Count > 0)
        {
            for (var i = 0; i < enemyBuildings.Count; i++)
            {
                Destroy(enemyBuildings[i]);
            }
            enemyBuildings.Clear();
        }

        #endregion

        #region clear_blocks

        // Blocks from an earlier enemy tower are torn down in the same way, so no pieces from a
        // previous opponent stay in the scene.
        if (enemyBlocks.Count > 0)
        {
            for (var i = 0; i < enemyBlocks.Count; i++)
            {
                Destroy(enemyBlocks[i]);
            }
            enemyBlocks.Clear();
        }

        #endregion

        #region disable_main_woods_blocks

        // Unity's overloaded == treats destroyed objects as null. This filter therefore drops
        // destroyed entries as well as real nulls before SetActive is called, and the field now
        // holds a new list.
        woods = woods.Where(t => t != null).ToList();
        for (var i = 0; i < woods.Count; i++)
        {
            woods[i].SetActive(false);
        }

        // buildings is not filtered. The empty catch swallows the error from a null or destroyed
        // entry, so the loop keeps going and hides the rest.
        for (var i = 0; i < buildings.Count; i++)
        {
            try
            {
                buildings[i].SetActive(false);
            }
            catch (Exception)
            {
            }
        }

        // Same tolerance as the buildings loop. One bad entry in blocks cannot stop the enemy
        // tower from being built.
        for (var i = 0; i < blocks.Count; i++)
        {
            try
            {
                blocks[i].SetActive(false);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        // A null tdo ends the call with the old enemy tower gone and the player's pieces hidden.
        // Nothing new is placed.
        if (tdo == null)
        {
            return;
        }

        // Each entry holds a start grid coordinate, an end grid coordinate and a material index.
        var data = tdo.woodsPosition;

        for (var i = 0; i < data.Count; i++)
        {
            var wood = data[i];

            var startX = wood.startX;
            var startY = wood.startY;
            var endX = wood.endX;
            var endY = wood.endY;
            var material = wood.material;

            // Length factor passed to the wood piece. It is scaled below to 2.0 × 2.5 = 5.
            var size = 2.0f;

            #region get nodes

            // The scene is searched again for every wood entry, so dots added or removed between
            // calls are always seen.
            var dots = GameObject.FindGameObjectsWithTag("dot");

            GameObject node = null;
            GameObject node2 = null;

            // Finds the dots whose dotTouch grid coordinates match the stored endpoints. For
            // example, a wood from (1,2) to (3,2) needs one dot with xpos 1, ypos 2 and another
            // with xpos 3, ypos 2.
            foreach (var dot in dots)
            {
                // The null guard keeps the first dot matching the start coordinate. The end check
                // has no guard, so if several dots share an end coordinate, the last one in the
                // search order wins.
                if (node == null)
                    if (dot.GetComponent<dotTouch>().xpos == startX && dot.GetComponent<dotTouch>().ypos == startY)
                    {
                        node = dot;
                    }

                if (dot.GetComponent<dotTouch>().xpos == endX && dot.GetComponent<dotTouch>().ypos == endY)
                {
                    node2 = dot;
                }
            }

            #endregion

            // material picks the prefab from materials and must be a valid index. The piece is
            // spawned at this manager's position and later laid out from the start and end values
            // set below.
            var ins = Instantiate(materials[material], this.transform.position, Quaternion.Euler(0f, 0f, 0f));

            // Only materials 0 to 4 get a level applied. MaterialLevels is indexed by the same
            // number, so material 2 uses MaterialLevels[2]. Any other material index keeps its
            // prefab's default level.
            switch (material)
            {
                case 0:
                    ins.GetComponentInChildren<woodLevelManager>().updateByLevel(tdo.MaterialLevels[0]);
                    break;
                case 1:
                    ins.GetComponentInChildren<stoneLevelManager>().updateByLevel(tdo.MaterialLevels[1]);
                    break;
                case 2:
                    ins.GetComponentInChildren<metalLevelManager>().updateByLevel(tdo.MaterialLevels[2]);
                    break;
                case 3:
                    ins.GetComponentInChildren<blueDiamondLevelManager>().updateByLevel(tdo.MaterialLevels[3]);
                    break;
                case 4:
                    ins.GetComponentInChildren<redDiamondLevelManager>().updateByLevel(tdo.MaterialLevels[4]);
                    break;
            }

            // node and node2 must both have been found by the scan above. If an endpoint has no
            // matching dot, this dereference throws and the remaining woods, blocks and buildings
            // are not built.
            ins.GetComponent<woodSelfManager>().start = node.transform.position;
            ins.GetComponent<woodSelfManager>().end = node2.transform.position;
            // 2.0 × 2.5 gives a size of 5 for every enemy wood, whatever its material.
            ins.GetComponent<woodSelfManager>().size = size * 2.5f;
            // Stores the grid coordinates read back from the matched dots. These equal startX,
            // startY, endX and endY.
            ins.GetComponent<woodSelfManager>().intX1 = node.GetComponent<dotTouch>().xpos;
            ins.GetComponent<woodSelfManager>().intY1 = node.GetComponent<dotTouch>().ypos;
            ins.GetComponent<woodSelfManager>().intX2 = node2.GetComponent<dotTouch>().xpos;
            ins.GetComponent<woodSelfManager>().intY2 = node2.GetComponent<dotTouch>().ypos;
            ins.GetComponent<woodSelfManager>().isEnemyWood = true;
            // With simulated off, the Rigidbody2D takes no part in 2D physics, so the enemy pieces
            // do not fall or collide while they are shown.
            ins.GetComponent<Rigidbody2D>().simulated = false;
            // SetParent keeps the world position by default. Only the hierarchy changes, placing
            // the piece under towerParent.
            ins.transform.SetParent(towerParent.transform);
            ins.GetComponent<woodSelfManager>().isEnemyWood = true;
            
            // Only this method sets the health manager's enemy flag. The visit method leaves it at
            // the prefab default.
            ins.GetComponent<wood_health_manager>().isEnemy = true;
            // Recorded so the next call can destroy this piece.
            enemyWoods.Add(ins);
            // The tag is replaced with madeWood after setup, so code that searches by tag can find
            // the built pieces.
            ins.transform.tag = "madeWood";
        }

        // Every block uses the MagicBlock prefab. The block's kind comes from blockType, and its
        // placement comes from the stored grid position.
        for (var i = 0; i < tdo.blocks.Count; i++)
        {
            var bl = tdo.blocks[i];
            var bi = Instantiate(MagicBlock, Vector3.zero, Quaternion.identity);
            var block = bi.GetComponent<BlockHandler>();
            block.ThisBlock = bl.blockType;
            block.id = bl.id;
            block.index = bl.index;
            block.level = bl.level;
            // Component.name sets the GameObject's name. For example, id 7 with level 3 gives
            // BLC_7_3.
            block.name = "BLC_" + bl.id + "_" + block.level;
            block.intPosition = bl.position;
            // validPos is set false before moveToPosition runs, so that call sees the flag already
            // cleared.
            block.validPos = false;
            // Called after intPosition is assigned, because the move reads the grid position that
            // was just set.
            block.moveToPosition();
            // Recorded so the next call can destroy this block.
            enemyBlocks.Add(bi);
        }

        // Building entries are placed one by one. Any buildingType not listed in the switch is
        // skipped silently.
        var buildingDatas = tdo.Buildings;

        for (var j = 0; j < buildingDatas.Count; j++)
        {
            var buildingData = buildingDatas[j];

            switch (buildingData.buildingType)
            {
                // Every case follows the same pattern: look up the level, instantiate that level's
                // prefab at the origin, copy index, id and position, move it, then set type, enemy
                // flag and level.
                case BuildingHandler.BuildingTypes.barracks:
                    Debug.Log("barracks");
                    // First returns the first entry with the same type and id. When ids are unique
                    // per type, this is the current entry and the value equals
                    // buildingData.level2. With duplicates, every copy takes the level of the
                    // earliest one. First throws only if nothing matches, which cannot happen
                    // because the current entry always matches.
                    var lvlFirst =
                        tdo.Buildings.First(
                            t => t.buildingType == buildingData.buildingType && t.id == buildingData.id).level2;
                    // lvlFirst indexes BarracksPrefabs, so it must lie between 0 and the array
                    // length minus 1, or an IndexOutOfRangeException ends the build.
                    var instantiate = Instantiate(BarracksPrefabs[lvlFirst], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    // moveToPosition runs before type, enemyBuilding and level are assigned.
                    // During that call those fields still hold their prefab values.
                    instantiate.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate.GetComponent<BuildingHandler>().level = lvlFirst;
                    // Recorded so the next call can destroy this building.
                    enemyBuildings.Add(instantiate);
                    break;

                // Gold mines follow the same steps, using minePrefabs indexed by the looked-up
                // level.
                case BuildingHandler.BuildingTypes.goldMine:
                    Debug.Log("goldMine");
                    lvlFirst =
                        tdo.Buildings.First(
                            t => t.buildingType == buildingData.buildingType && t.id == buildingData.id).level2;
                    var instantiate1 = Instantiate(minePrefabs[lvlFirst], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate1.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate1.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate1.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate1.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate1.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate1.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate1.GetComponent<BuildingHandler>().level = lvlFirst;
                    enemyBuildings.Add(instantiate1);
                    
                    break;

                // Gold storage follows the same steps, using storagePrefabs.
                case BuildingHandler.BuildingTypes.goldStorage:
                    Debug.Log("goldStorage");
                    lvlFirst =
                        tdo.Buildings.First(
                            t => t.buildingType == buildingData.buildingType && t.id == buildingData.id).level2;
                    var instantiate2 = Instantiate(storagePrefabs[lvlFirst], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate2.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate2.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate2.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate2.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate2.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate2.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate2.GetComponent<BuildingHandler>().level = lvlFirst;
                    enemyBuildings.Add(instantiate2);
                    break;

                // Inventory buildings follow the same steps, using inventoryPrefabs.
                case BuildingHandler.BuildingTypes.inventory:
                    Debug.Log("inventory");
                    lvlFirst =
                        tdo.Buildings.First(
                            t => t.buildingType == buildingData.buildingType && t.id == buildingData.id).level2;
                    var instantiate3 = Instantiate(inventoryPrefabs[lvlFirst], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate3.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate3.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate3.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate3.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate3.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate3.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate3.GetComponent<BuildingHandler>().level = lvlFirst;
                    enemyBuildings.Add(instantiate3);
                    break;

                // Labs follow the same steps, using labPrefabs.
                case BuildingHandler.BuildingTypes.lab:
                    Debug.Log("lab");
                    lvlFirst =
                        tdo.Buildings.First(
                            t => t.buildingType == buildingData.buildingType && t.id == buildingData.id).level2;
                    var instantiate4 = Instantiate(labPrefabs[lvlFirst], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate4.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate4.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate4.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate4.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate4.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate4.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate4.GetComponent<BuildingHandler>().level = lvlFirst;
                    enemyBuildings.Add(instantiate4);
                    break;

                // Oil barracks follow the same steps, using oilBarracksPrefabs.
                case BuildingHandler.BuildingTypes.oilBarracks:
                    Debug.Log("oilBarracks");
                    lvlFirst =
                        tdo.Buildings.First(
                            t => t.buildingType == buildingData.buildingType && t.id == buildingData.id).level2;
                    var instantiate5 = Instantiate(oilBarracksPrefabs[lvlFirst], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate5.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate5.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate5.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate5.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate5.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate5.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate5.GetComponent<BuildingHandler>().level = lvlFirst;
                    enemyBuildings.Add(instantiate5);

                    break;
                // Oil drills follow the same steps, using drillPrefabs.
                case BuildingHandler.BuildingTypes.oilDrill:
                    Debug.Log("oilDrill");
                    lvlFirst =
                        tdo.Buildings.First(
                            t => t.buildingType == buildingData.buildingType && t.id == buildingData.id).level2;
                    var instantiate6 = Instantiate(drillPrefabs[lvlFirst], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate6.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate6.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate6.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate6.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate6.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate6.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate6.GetComponent<BuildingHandler>().level = lvlFirst;
                    enemyBuildings.Add(instantiate6);
                    break;

                // Oil storage follows the same steps, using oilStoragePrefabs.
                case BuildingHandler.BuildingTypes.oilStorage:
                    Debug.Log("oilStorage");
                    lvlFirst =
                        tdo.Buildings.First(
                            t => t.buildingType == buildingData.buildingType && t.id == buildingData.id).level2;
                    var instantiate7 = Instantiate(oilStoragePrefabs[lvlFirst], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate7.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate7.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate7.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate7.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate7.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate7.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate7.GetComponent<BuildingHandler>().level = lvlFirst;
                    enemyBuildings.Add(instantiate7);
                    break;

                // Town halls follow the same steps, using townHallPrefabs. The level must be a
                // valid index into that array.
                case BuildingHandler.BuildingTypes.townHall:
                    Debug.Log("townHall");
                    lvlFirst =
                        tdo.Buildings.First(
                            t => t.buildingType == buildingData.buildingType && t.id == buildingData.id).level2;
                    var instantiate8 = Instantiate(townHallPrefabs[lvlFirst], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate8.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate8.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate8.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate8.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate8.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate8.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate8.GetComponent<BuildingHandler>().level = lvlFirst;
                    enemyBuildings.Add(instantiate8);
                    break;
            }
        }
    }

    /// <summary>
    /// Builds the same tower as makeEnemyTower, with three differences. Each building's prefab and
    /// level come straight from its level2 field. The enemy flag on wood_health_manager is not set.
    /// Nothing is logged. A null tdo again leaves the scene cleared with the player's pieces
    /// hidden.
    /// </summary>
    public void makeEnemyTowerForVisit(TowerDataObject tdo)
    {
        #region deleting_preinitialized_wood

        // Enemy woods from any earlier call are destroyed, at end of frame, and the list is
        // emptied so it can be refilled.
        if (enemyWoods.Count > 0)
        {
            for (var i = 0; i < enemyWoods.Count; i++)
            {
                Destroy(enemyWoods[i]);
            }
            enemyWoods.Clear();
        }

        #endregion

        #region clear_Buildings

        // Enemy buildings from any earlier call are destroyed the same way.
        if (enemyBuildings.Count > 0)
        {
            for (var i = 0; i < enemyBuildings.Count; i++)
            {
                Destroy(enemyBuildings[i]);
            }
            enemyBuildings.Clear();
        }

        #endregion

        #region clear_blocks

        // Enemy blocks from any earlier call are destroyed the same way.
        if (enemyBlocks.Count > 0)
        {
            for (var i = 0; i < enemyBlocks.Count; i++)
            {
                Destroy(enemyBlocks[i]);
            }
            enemyBlocks.Clear();
        }

        #endregion

        #region disable_main_woods_blocks

        // As in the attack path, woods drops destroyed or missing entries first. Unlike the attack
        // path, buildings and blocks are neither filtered nor wrapped in try blocks. Each of their
        // entries must be a live object, or the method throws before the tower is placed.
        woods = woods.Where(t => t != null).ToList();
        for (var i = 0; i < woods.Count; i++)
        {
            woods[i].SetActive(false);
        }

        for (var i = 0; i < buildings.Count; i++)
        {
            buildings[i].SetActive(false);
        }

        for (var i = 0; i < blocks.Count; i++)
        {
            blocks[i].SetActive(false);
        }

        #endregion

        // Returning here still leaves the scene cleared and the player's pieces hidden.
        if (tdo == null)
        {
            return;
        }

        var data = tdo.woodsPosition;

        // Each stored wood is placed between the dots whose grid coordinates match its endpoints.
        for (var i = 0; i < data.Count; i++)
        {
            var wood = data[i];

            var startX = wood.startX;
            var startY = wood.startY;
            var endX = wood.endX;
            var endY = wood.endY;
            var material = wood.material;

            var size = 2.0f;

            #region get nodes

            // The search runs once per wood entry. Both endpoints must resolve to a dot, or the
            // node dereferences below throw.
            var dots = GameObject.FindGameObjectsWithTag("dot");

            GameObject node = null;
            GameObject node2 = null;

            foreach (var dot in dots)
            {
                // The first start match is kept. For the end coordinate, the last match in the
                // search order is kept.
                if (node == null)
                    if (dot.GetComponent<dotTouch>().xpos == startX && dot.GetComponent<dotTouch>().ypos == startY)
                    {
                        node = dot;
                    }

                if (dot.GetComponent<dotTouch>().xpos == endX && dot.GetComponent<dotTouch>().ypos == endY)
                {
                    node2 = dot;
                }
            }

            #endregion

            // The material index selects the prefab and, in the switch below, which MaterialLevels
            // entry sets its level.
            var ins = Instantiate(materials[material], this.transform.position, Quaternion.Euler(0f, 0f, 0f));

            // Materials outside 0 to 4 are still spawned, but keep their prefab's default level.
            switch (material)
            {
                case 0:
                    ins.GetComponentInChildren<woodLevelManager>().updateByLevel(tdo.MaterialLevels[0]);
                    break;
                case 1:
                    ins.GetComponentInChildren<stoneLevelManager>().updateByLevel(tdo.MaterialLevels[1]);
                    break;
                case 2:
                    ins.GetComponentInChildren<metalLevelManager>().updateByLevel(tdo.MaterialLevels[2]);
                    break;
                case 3:
                    ins.GetComponentInChildren<blueDiamondLevelManager>().updateByLevel(tdo.MaterialLevels[3]);
                    break;
                case 4:
                    ins.GetComponentInChildren<redDiamondLevelManager>().updateByLevel(tdo.MaterialLevels[4]);
                    break;
            }

            // Start and end come from the matched dots' world positions. With size 2.0 × 2.5 = 5,
            // these values fully define how the piece is laid out.
            ins.GetComponent<woodSelfManager>().start = node.transform.position;
            ins.GetComponent<woodSelfManager>().end = node2.transform.position;
            ins.GetComponent<woodSelfManager>().size = size * 2.5f;
            ins.GetComponent<woodSelfManager>().intX1 = node.GetComponent<dotTouch>().xpos;
            ins.GetComponent<woodSelfManager>().intY1 = node.GetComponent<dotTouch>().ypos;
            ins.GetComponent<woodSelfManager>().intX2 = node2.GetComponent<dotTouch>().xpos;
            ins.GetComponent<woodSelfManager>().intY2 = node2.GetComponent<dotTouch>().ypos;
            // Marks the piece as enemy on woodSelfManager only. Its health manager is left
            // unchanged on this path.
            ins.GetComponent<woodSelfManager>().isEnemyWood = true;
            // Physics is off, so the visited tower stays exactly where it was placed.
            ins.GetComponent<Rigidbody2D>().simulated = false;
            // Parented under towerParent while keeping its world position.
            ins.transform.SetParent(towerParent.transform);
            enemyWoods.Add(ins);
            // Tagged madeWood after it has been recorded in enemyWoods.
            ins.transform.tag = "madeWood";
        }

        // Blocks are placed exactly as in makeEnemyTower, from the MagicBlock prefab.
        for (var i = 0; i < tdo.blocks.Count; i++)
        {
            var bl = tdo.blocks[i];
            var bi = Instantiate(MagicBlock, Vector3.zero, Quaternion.identity);
            var block = bi.GetComponent<BlockHandler>();
            block.ThisBlock = bl.blockType;
            block.id = bl.id;
            block.index = bl.index;
            block.level = bl.level;
            // The name combines id and level, so id 12 at level 1 gives BLC_12_1.
            block.name = "BLC_" + bl.id + "_" + block.level;
            block.intPosition = bl.position;
            block.validPos = false;
            // validPos is already false and intPosition is already set when the block moves to its
            // grid position.
            block.moveToPosition();
            enemyBlocks.Add(bi);
        }

        // Building entries are placed one by one. Types not in the switch are skipped.
        var buildingDatas = tdo.Buildings;

        for (var j = 0; j < buildingDatas.Count; j++)
        {
            var buildingData = buildingDatas[j];

            // Every case uses level2 both as the prefab index and as the stored level. The value
            // must fit its prefab array.
            switch (buildingData.buildingType)
            {
                case BuildingHandler.BuildingTypes.barracks:
                    // For a barracks entry with level2 of 2, BarracksPrefabs[2] is spawned and its
                    // level is set to 2.
                    var instantiate = Instantiate(BarracksPrefabs[buildingData.level2], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    // The move happens before type, enemyBuilding and level are assigned, so those
                    // fields still hold prefab values during the move.
                    instantiate.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate.GetComponent<BuildingHandler>().level = buildingData.level2;
                    // Recorded so the next call can destroy this building.
                    enemyBuildings.Add(instantiate);
                    break;

                // Gold mines use minePrefabs indexed by level2.
                case BuildingHandler.BuildingTypes.goldMine:
                    var instantiate1 = Instantiate(minePrefabs[buildingData.level2], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate1.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate1.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate1.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate1.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate1.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate1.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate1.GetComponent<BuildingHandler>().level = buildingData.level2;
                    enemyBuildings.Add(instantiate1);
                    break;

                // Gold storage uses storagePrefabs indexed by level2.
                case BuildingHandler.BuildingTypes.goldStorage:
                    var instantiate2 = Instantiate(storagePrefabs[buildingData.level2], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate2.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate2.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate2.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate2.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate2.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate2.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate2.GetComponent<BuildingHandler>().level = buildingData.level2;
                    enemyBuildings.Add(instantiate2);
                    break;

                // Inventory buildings use inventoryPrefabs indexed by level2.
                case BuildingHandler.BuildingTypes.inventory:
                    var instantiate3 = Instantiate(inventoryPrefabs[buildingData.level2], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate3.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate3.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate3.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate3.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate3.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate3.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate3.GetComponent<BuildingHandler>().level = buildingData.level2;
                    enemyBuildings.Add(instantiate3);
                    break;

                // Labs use labPrefabs indexed by level2.
                case BuildingHandler.BuildingTypes.lab:
                    var instantiate4 = Instantiate(labPrefabs[buildingData.level2], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate4.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate4.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate4.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate4.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate4.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate4.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate4.GetComponent<BuildingHandler>().level = buildingData.level2;
                    enemyBuildings.Add(instantiate4);
                    break;

                // Oil barracks use oilBarracksPrefabs indexed by level2.
                case BuildingHandler.BuildingTypes.oilBarracks:
                    var instantiate5 = Instantiate(oilBarracksPrefabs[buildingData.level2], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate5.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate5.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate5.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate5.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate5.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate5.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate5.GetComponent<BuildingHandler>().level = buildingData.level2;
                    enemyBuildings.Add(instantiate5);

                    break;
                // Oil drills use drillPrefabs indexed by level2.
                case BuildingHandler.BuildingTypes.oilDrill:
                    var instantiate6 = Instantiate(drillPrefabs[buildingData.level2], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate6.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate6.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate6.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate6.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate6.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate6.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate6.GetComponent<BuildingHandler>().level = buildingData.level2;
                    enemyBuildings.Add(instantiate6);
                    break;

                // Oil storage uses oilStoragePrefabs indexed by level2.
                case BuildingHandler.BuildingTypes.oilStorage:
                    var instantiate7 = Instantiate(oilStoragePrefabs[buildingData.level2], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate7.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate7.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate7.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate7.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate7.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate7.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate7.GetComponent<BuildingHandler>().level = buildingData.level2;
                    enemyBuildings.Add(instantiate7);
                    break;

                // Town halls use townHallPrefabs indexed by level2 and are recorded in
                // enemyBuildings like every other type.
                case BuildingHandler.BuildingTypes.townHall:
                    var instantiate8 = Instantiate(townHallPrefabs[buildingData.level2], new Vector3(0, 0, 0),
                        Quaternion.Euler(new Vector3(0, 0, 0)));
                    instantiate8.GetComponent<BuildingHandler>().index = buildingData.index;
                    instantiate8.GetComponent<BuildingHandler>().id = buildingData.id;
                    instantiate8.GetComponent<BuildingHandler>().intPosition = buildingData.position;
                    instantiate8.GetComponent<BuildingHandler>().moveToPosition();
                    instantiate8.GetComponent<BuildingHandler>().type = buildingData.buildingType;
                    instantiate8.GetComponent<BuildingHandler>().enemyBuilding = true;
                    instantiate8.GetComponent<BuildingHandler>().level = buildingData.level2;
                    enemyBuildings.Add(instantiate8);
                    break;
            }
        }
    }
}
