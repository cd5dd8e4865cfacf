/*
 * Controls one building on a 2D base grid: its footprint, its selection highlight, dragging and
 * snapping it, its server-side move, its buffs and upgrade scaffold, and its context menu. Start
 * and FixedUpdate keep the footprint rectangle in GameManager.BuildingZones, keyed by type and
 * index, so other code can test it for overlap. A press, drag and release run in order through
 * OnMouseDown, OnMouseDrag and OnMouseUp, sharing the flags downCalled, firstOfDrag and meSelect
 * and the drag offset. OnMouseUp snaps to the grid, encodes the spot as a single integer and sends
 * it to the server, reverting if the request fails. A building counts as selected when
 * GameManager's selected id, type and index all match this one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuildingHandler : MonoBehaviour
{
    /// <summary>
    /// Footprint in world units, with 2 units of padding on each side; rebuilt by calculateZone
    /// from the current position.
    /// </summary>
    public Rect zone;
    /// <summary>
    /// Position saved at the start of a drag and after each placement that ends with validPos true.
    /// </summary>
    public Vector2 lastValidPosition;
    /// <summary>
    /// Slot of this building among others of the same type; it indexes the five-entry list in
    /// BuildingZones. Negative or -1 means the zone is not registered.
    /// </summary>
    public int index;
    public int id;
    public int level;
    /// <summary>
    /// Created on the first boost buff, then reused by being shown or hidden.
    /// </summary>
    private GameObject BoostParticle;
    /// <summary>
    /// Viewport position of the pointer at press time, compared on release to tell a tap from a
    /// drag.
    /// </summary>
    public Vector2 mouseFirstPos;
    /// <summary>
    /// Upgrade scaffold instance, created once by setUpdateDarbast and shown or hidden after that.
    /// </summary>
    private GameObject Darbast;
    private GameObject UpdateSign;

    /// <summary>
    /// Screen-space position of the building; its z is reused so pointer positions convert back to
    /// world points at the same depth.
    /// </summary>
    private Vector3 screenPoint;
    /// <summary>
    /// World offset from the pointer to the building's pivot at press time, added on each drag step
    /// so the building does not jump to the pointer.
    /// </summary>
    private Vector3 offset;
    public bool dragging;
    public bool validPos;
    public bool enemyBuilding;
    /// <summary>
    /// Grid cell id: x step times 46 plus y step, with each step 5 units (see
    /// calculatePositionDot).
    /// </summary>
    public int intPosition;
    public BuildingTypes type;

    /// <summary>
    /// Vertical scale of the child selector sprite; used to divide the drag height limit.
    /// </summary>
    public float myY;

    /// <summary>
    /// True only when the last press was accepted; drag and release do nothing without it.
    /// </summary>
    public bool downCalled;
    /// <summary>
    /// Whether this building was already selected when the press or drag began; only a selected
    /// building can be dragged.
    /// </summary>
    public bool meSelect;
    /// <summary>
    /// Set on press and cleared on the first drag step, so the placement dots are turned on once
    /// per drag.
    /// </summary>
    public bool firstOfDrag;

    //tutorial stuff
    private bool tutShow;

    /// <summary>
    /// Set when the scaffold is hidden; OnDestroy uses it to play the upgrade-complete effect.
    /// </summary>
    public bool justFinishedUpdate;

    /// <summary>
    /// Sets health from the stats table, then registers the footprint unless this is an enemy
    /// building or has no slot.
    /// </summary>
    private void Start()
    {
        // Throws if no child named selectorator with a tk2dSprite exists.
        myY = transform.FindChild("selectorator").GetComponent<tk2dSprite>().scale.y;
        resetHealth();
        if (enemyBuilding)
            return;

        calculateZone();

        if (index < 0)
            return;
        // The first building of a type to start creates a five-slot list; later ones write into
        // their own slot. An index of 5 or more throws.
        if (GameManager.Instance.BuildingZones.ContainsKey(type))
        {
            GameManager.Instance.BuildingZones[type][index] = zone;
        }
        else
        {
            List<Rect> lst = new List<Rect>();
            lst.Add(new Rect());
            lst.Add(new Rect());
            lst.Add(new Rect());
            lst.Add(new Rect());
            lst.Add(new Rect());
            lst[index] = zone;
            GameManager.Instance.BuildingZones.Add(type, lst);
        }
    }

    /// <summary>
    /// The ordinal values are sent to the server as buildingType in the move request.
    /// </summary>
    public enum BuildingTypes
    {
        townHall,
        lab,
        barracks,
        goldMine,
        oilBarracks,
        oilDrill,
        oilStorage,
        goldStorage,
        inventory,
        armory,
        none
    }

    public enum BuffType
    {
        updateBuff,
        boostBuff,
        readyToBuildBuff
    }

    /// <summary>
    /// Centres the footprint on the x position and starts it 2 units below y. For example a town
    /// hall at (120, 90) gets a rect from x 98 to 142 and from y 88 to 132. The type none leaves
    /// zone unchanged.
    /// </summary>
    public void calculateZone()
    {
        switch (type)
        {
            case BuildingTypes.townHall:
                zone =
                    new Rect(transform.position.x - 20f - 2f, transform.position.y - 2f, 44f, 44f);
                break;
            case BuildingTypes.barracks:
            case BuildingTypes.oilBarracks:
            case BuildingTypes.inventory:
                zone = new Rect(transform.position.x - 20f - 2f, transform.position.y - 2f, 44f, 39f);
                break;
            case BuildingTypes.lab:
            case BuildingTypes.goldMine:
            case BuildingTypes.oilDrill:
            case BuildingTypes.oilStorage:
            case BuildingTypes.goldStorage:
            case BuildingTypes.armory:
                zone = new Rect(transform.position.x - 12.5f - 2f, transform.position.y - 2f, 29f, 29f);
                break;
        }
    }

    /// <summary>
    /// Horizontal grid offset: 25-unit-wide buildings (29 minus padding) snap to x values ending in
    /// 2.5 so they line up with 5-unit cells, while 40-unit ones snap to multiples of 5.
    /// </summary>
    private float getBuildingMargin()
    {
        switch (type)
        {
            case BuildingTypes.townHall:
                return 0f;
            case BuildingTypes.barracks:
            case BuildingTypes.oilBarracks:
            case BuildingTypes.inventory:
                return 0f;
            case BuildingTypes.lab:
            case BuildingTypes.goldMine:
            case BuildingTypes.oilDrill:
            case BuildingTypes.oilStorage:
            case BuildingTypes.goldStorage:
            case BuildingTypes.armory:
                return 2.5f;
        }
        return 0;
    }

    /// <summary>
    /// Editor-only outline of the footprint, with each edge in its own colour.
    /// </summary>
    private void drawBuildingRect()
    {
        Debug.DrawLine(new Vector2(zone.xMin, zone.yMin), new Vector2(zone.xMax, zone.yMin), Color.red);
        Debug.DrawLine(new Vector2(zone.xMin, zone.yMin), new Vector2(zone.xMin, zone.yMax), Color.blue);
        Debug.DrawLine(new Vector2(zone.xMin, zone.yMax), new Vector2(zone.xMax, zone.yMax), Color.yellow);
        Debug.DrawLine(new Vector2(zone.xMax, zone.yMax), new Vector2(zone.xMax, zone.yMin), Color.magenta);
    }

    /// <summary>
    /// Sets validPos to true with no test; the overlap test is only made in
    /// showSelectoratorAfterBuilding.
    /// </summary>
    public void checkForValidity()
    {
        validPos = true;
    }

    /// <summary>
    /// Refreshes the selector colour every physics step: red in tower editing mode, clear in test
    /// mode, green when this building is the selected one, otherwise clear.
    /// </summary>
    private void FixedUpdate()
    {
        drawBuildingRect();
        if (GameManager.Instance.towerEditingMode && !GameManager.Instance.testMode)
        {
            GetComponentInChildren<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.red);
        }
        else if (GameManager.Instance.testMode)
        {
            GetComponentInChildren<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.clear);
        }
        else if (GameManager.Instance.selectedBuildingId == id
            && GameManager.Instance.selectedBuildingName == type
            && GameManager.Instance.selectedBuildingIndex == index)
        {
            GetComponentInChildren<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.green);
        }
        else
        {
            GetComponentInChildren<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.clear);
        }

        // The footprint follows the building while it is dragged, so the shared zone entry is
        // rewritten every step. This needs the list Start created for this type.
        calculateZone();
        if (enemyBuilding)
            return;

        if (index >= 0)
        {
            GameManager.Instance.BuildingZones[type][index] = zone;
        }
    }

    /// <summary>
    /// A press is refused in test, attack or battle mode, or while panning is disabled; a refused
    /// press makes the later drag and release do nothing.
    /// </summary>
    private void OnMouseDown()
    {


        if (GameManager.Instance.testMode || !GameManager.Instance.enablePan || GameManager.Instance.attackMode || GameManager.Instance.battleMode)
        {

            downCalled = false;
            return;
        }
        else
        {
            downCalled = true;
            firstOfDrag = true;

        }
        meSelect = GameManager.Instance.selectedBuildingId == id
          && GameManager.Instance.selectedBuildingName == type
          && GameManager.Instance.selectedBuildingIndex == index;
        // In tower editing mode a building never counts as selected, so it cannot be dragged.
        meSelect = GameManager.Instance.towerEditingMode ? false : meSelect;
        Debug.Log("OnDOwn");
        // Drag state is set up only outside the tutorial.
        if (TutorialManager.Instance.state == TutorialManager.TutorialState.noTutorial)
        {
            var position = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            var mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, position.z);
            // Stored as a viewport point (0 to 1) so the tap threshold in OnMouseUp does not
            // depend on screen size.
            mouseFirstPos = Camera.main.ScreenToViewportPoint(mousePos);
            lastValidPosition = transform.position;
            dragging = true;
            screenPoint = Camera.main.WorldToScreenPoint(transform.position);
            offset =
                transform.position -
                Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                    screenPoint.z));
        }
    }

    private void OnMouseDrag()
    {
        if (TutorialManager.Instance.state != TutorialManager.TutorialState.noTutorial
            || !downCalled)
        {
            return;
        }
        // The selection is checked again on every step, so selecting a building mid-gesture lets
        // the rest of the drag move it.
        meSelect = GameManager.Instance.selectedBuildingId == id
        && GameManager.Instance.selectedBuildingName == type
        && GameManager.Instance.selectedBuildingIndex == index;
        meSelect = GameManager.Instance.towerEditingMode ? false : meSelect;
        if (meSelect)
        {
            if (firstOfDrag)
            {
                GameManager.Instance.setDotsVisible(true);
                firstOfDrag = false;
            }
            // Panning is turned off while a selected building is moved and turned back on in
            // OnMouseUp.
            GameManager.Instance.enablePan = false;

            screenPoint = Camera.main.WorldToScreenPoint(transform.position);
            Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
            // Indexed by the town hall level; the allowed height grows by 45 units for each castle
            // height step above 1.
            int castleHeight = PatchManager.Instance.townHallSDs[GameManager.Instance.townHallLevel].castleHeight;
            // Keeps the footprint inside x from width/2 - 2 to 287 - width/2. For a 29-wide
            // building that is 12.5 to 272.5; z is forced to 0.
            transform.position = new Vector3(Mathf.Clamp(curPosition.x, zone.width / 2f - 2f, 287f - zone.width / 2f),
                Mathf.Clamp(curPosition.y, 0, (19.44f / myY) + (castleHeight - 1) * 45),
                0);
        }
    }

    /// <summary>
    /// Ends a gesture: snaps to the grid, sends a move if the cell changed, refreshes the shared
    /// zone, and on a tap or on a selected building opens its menu.
    /// </summary>
    private void OnMouseUp()
    {
        if (GameManager.buildingSelectionBann || GameManager.Instance.visitMode || !downCalled)
        {
            Debug.Log("!1");
            return;
        }
        Debug.Log("!2");
        int oldPos = intPosition;
        intPosition = calculatePositionDot();
        dragging = false;
        // Snaps x to the 5-unit grid after removing the margin and snaps y to multiples of 45. For
        // example with a 2.5 margin, x 63 gives round(60.5 / 5) = 12, so x becomes 62.5; y 100
        // gives round(2.22) = 2, so y becomes 90.
        transform.position = new Vector3(5 * Mathf.RoundToInt((transform.position.x - getBuildingMargin()) / 5f) + getBuildingMargin(), 45 * Mathf.RoundToInt((transform.position.y / 45f)), 0);

        // Recomputed after the snap so the id matches the aligned position; the earlier value is
        // replaced.
        intPosition = calculatePositionDot();
        Debug.Log("!3");

        // A move is sent only when the cell id changed. Its success callback does nothing.
        if (intPosition != oldPos)
        {
            AddMoveBuildingRequest req = new AddMoveBuildingRequest();
            req.command = (int)WebSocketCommand.Command.MOVE_BUILDING;
            req.id = this.id;
            req.buildingType = (int)type;
            req.newPosition = intPosition;

            WebSocketManager.Instance.ConvertToMsgPckAndSend(req, null, () =>
            {
                return;
            }, () =>
            {
                // On failure, validPos is cleared first because moveToPosition does nothing while
                // it is true. The building then moves back to oldPos and the saved tower data is
                // restored.
                intPosition = oldPos;
                validPos = false;
                moveToPosition();
                if (index != -1)
                    GameManager.Instance.playerTowerObj.findBuildingByType(type, index).position = oldPos;
                return;

            });

        }

        Debug.Log("!4");
        calculateZone();
        if (index != -1)
        {
            GameManager.Instance.BuildingZones[type][index] = zone;
        }
        Debug.Log("!5");
        // Each object tagged building must carry a BuildingHandler, otherwise this throws.
        var buildings = GameObject.FindGameObjectsWithTag("building");
        for (int i = 0; i < (buildings.Length); i++)
        {
            buildings[i].GetComponent<BuildingHandler>().checkForValidity();
        }
        GameManager.Instance.enablePan = true;
        Debug.Log("!6");
        // Accepted placements are written into the player's tower object along with the index and
        // id.
        if (validPos && index != -1)
        {
            GetComponentInChildren<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.green);
            lastValidPosition = transform.position;
            var building = GameManager.Instance.playerTowerObj.findBuildingByType(type, index);
            building.position = calculatePositionDot();
            intPosition = building.position;
            building.index = index;
            building.id = id;
        }

        Debug.Log("!7");
        var position = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        var mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, position.z);
        Vector2 mouseCurPos = Camera.main.ScreenToViewportPoint(mousePos);
        // A tap is a release within 0.2 viewport units of the press point. A longer drag still
        // reaches here when the building was already selected.
        if (!(Vector2.Distance(this.mouseFirstPos, mouseCurPos) > 0.2f) || meSelect)
        {
            // With a negative player id, only barracks open a menu.
            if (GameManager.Instance.playerId < 0 && type != BuildingTypes.barracks)
                return;
            Debug.Log("!8");
            Camera.main.GetComponent<soundHandler>().runEffectForBuilding(type);
            if (!GameManager.Instance.towerEditingMode)
            {
                GameManager.Instance.HideBottomMenus();
                GameObject thmenu = getBuildingMenuObject();
                // The menu is built now, and its ui_availibility_handler values are set 0.1
                // seconds later by availMenuAfterDelay.
                StartCoroutine(availMenuAfterDelay(thmenu));
            }

            if (!GameManager.Instance.towerEditingMode)
            {
                GameManager.Instance.selectedBuildingName = type;
                GameManager.Instance.selectedBuildingIndex = index;
                GameManager.Instance.selectedBuildingId = id;
                meSelect = true;
                selectBuilding();
            }

            GameObject.Find("InterfaceManager").GetComponent<displayMenu>().hideAllDialogs();
        }
    }

    /// <summary>
    /// Waits 0.1 seconds, then writes fixed totalX and totalY values into the menu's
    /// ui_availibility_handler.
    /// </summary>
    public IEnumerator availMenuAfterDelay(GameObject thmenu)
    {
        yield return new WaitForSeconds(0.1f);
        thmenu.GetComponent<ui_availibility_handler>().totalX = 0.5f;
        thmenu.GetComponent<ui_availibility_handler>().totalY = 0.12f;
    }

    /// <summary>
    /// After 0.1 seconds, snaps the building, registers its footprint and colours the selector by
    /// whether GameManager.isIntersect reports an overlap: red when it does, yellow when not, then
    /// green once the position is saved.
    /// </summary>
    public IEnumerator showSelectoratorAfterBuilding()
    {
        yield return new WaitForSeconds(0.1f);

        dragging = false;
        checkForValidity();
        // Unlike OnMouseUp, the margin is added without first being subtracted before rounding.
        transform.position = new Vector3(5 * Mathf.RoundToInt(transform.position.x / 5f) + getBuildingMargin(), 45 * Mathf.RoundToInt((transform.position.y / 45f)), 0);
        calculateZone();
        if (index != -1)
        {
            GameManager.Instance.BuildingZones[type][index] = zone;
        }
        GameManager.Instance.enablePan = true;
        if (GameManager.Instance.isIntersect(zone, type, index, false))
        {
            GetComponentInChildren<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.red);
            validPos = false;
        }
        else
        {
            GetComponentInChildren<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.yellow);
            validPos = true;
        }

        // An index of -1 keeps the colour and skips writing to the tower object.
        if (validPos && index != -1)
        {
            GetComponentInChildren<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.green);
            lastValidPosition = transform.position;
            var building = GameManager.Instance.playerTowerObj.findBuildingByType(type, index);
            building.position = calculatePositionDot();
            intPosition = building.position;
            building.index = index;
            building.id = id;
        }



    }

    /// <summary>
    /// Reads the cell id stored for this type and index in the player's tower object.
    /// </summary>
    public void updateFromTowerFile()
    {
        intPosition = GameManager.Instance.playerTowerObj.findBuildingByType(type, index).position;
    }

    /// <summary>
    /// Places the building on the dot for intPosition, shifted right by half its inner width so the
    /// dot marks the left edge of the footprint. It does nothing while validPos is true.
    /// </summary>
    public void moveToPosition()
    {
        if (validPos)
            return;

        calculateZone();
        var dotManager = GameObject.Find("InterfaceManager").GetComponent<dotSystemMaker>();
        var dotPoses = dotManager.getDotPoses();
        // Reverses calculatePositionDot: x is the dot x plus (width - 4) / 2, for example plus 20
        // for a 44-wide footprint.
        transform.position = new Vector2(dotPoses[this.intPosition].x + (zone.width - 4f) / 2f, dotPoses[this.intPosition].y);

        calculateZone();
    }

    /// <summary>
    /// Scans cells until validPos is true, moving 46 ids (one x step) per pass, then jumping 9 y
    /// steps once the id exceeds 2667. It gives up with a toast, and destroys the building, once
    /// the y step passes the limit set by the town hall level.
    /// </summary>
    public void moveToFirstValidPos()
    {

        checkForValidity();
        int realTownHallLevel = GameManager.Instance.townHallLevel;
        // Number of 9-step y bands allowed: levels 0 to 2 allow 1, 3 to 4 allow 2, 5 to 6 allow 3,
        // 7 to 8 allow 4, and 9 or more allow 5.
        int allowedColNum = 1;
        if (realTownHallLevel < 3)
        {
            allowedColNum = 1;
        }
        else if (realTownHallLevel < 5)
        {
            allowedColNum = 2;
        }
        else if (realTownHallLevel < 7)
        {
            allowedColNum = 3;
        }
        else if (realTownHallLevel < 9)
        {
            allowedColNum = 4;
        }
        else
        {
            allowedColNum = 5;
        }

        int row = 0;
        int column = 0;

        bool flag2 = true;
        while (!validPos)
        {
            if (flag2)
            {
                intPosition = row * 46 + column;
                flag2 = false;
            }
            else
            {
                // Splits the id back into its two steps, then advances one x step. For example id
                // 100 gives 2 and 8, and becomes 3 * 46 + 8 = 146.
                row = (intPosition / 46);
                column = (intPosition % 46);
                row++;
                intPosition = row * 46 + column;
            }
            // The limit is allowedColNum * 9 + 1; at town hall level 4 it is 19, so bands 0, 9 and
            // 18 are tried and band 27 ends the scan.
            if (column > (allowedColNum * 9 + 1))
            {
                GameManager.Instance.showToast("هیچ جای مناسبی برای ساخت این ساختمان نیست.", true);
                StartCoroutine(destroyAfterWhile());
                break;
            }
            // 57 * 46 = 2622 still fits, while 58 x steps (2668) pass the bound, so the scan
            // restarts at x step 0 in the next band.
            if (intPosition > 2667)
            {
                row = 0;
                column = column + 9;
                intPosition = row * 46 + column;
            }

            // The tower data and zone table are kept in step with every candidate cell, not only
            // the final one.
            if (index >= 0)
                GameManager.Instance.playerTowerObj.findBuildingByType(type, index).position = intPosition;
            moveToPosition();
            if (index >= 0)
                GameManager.Instance.BuildingZones[type][index] = zone;
            checkForValidity();

        }
    }

    /// <summary>
    /// Boost and update buffs reuse a single instance per building; the ready-to-build buff creates
    /// a new BuildOrNot object on every call.
    /// </summary>
    public void setBuff(BuffType buffType)
    {
        if (buffType == BuffType.boostBuff)
        {
            if (BoostParticle == null)
            {
                var boostPart = Instantiate(Resources.Load("BoostFire"), transform) as GameObject;
                boostPart.transform.parent = transform;
                boostPart.GetComponent<BoostBuildingHandler>()
                    .startBoot(zone.width * 0.8f, transform, 0f);
                BoostParticle = boostPart;
                BoostParticle.SetActive(true);
            }
            else
            {
                BoostParticle.SetActive(true);
            }
        }
        else if (buffType == BuffType.updateBuff)
        {
            // The update sign is shown only when the player id is positive.
            if (GameManager.Instance.playerId > 0)
            {
                if (UpdateSign == null)
                {
                    var updateSign = Instantiate(Resources.Load("updateSign"), transform) as GameObject;
                    updateSign.transform.parent = transform;
                    updateSign.name = "updateSignInstance";
                    // Placed above the building at 0.65 of the footprint height; the scaffold
                    // later looks it up by this name.
                    updateSign.transform.localPosition = new Vector3(0, zone.height * 0.65f, 0f);
                    UpdateSign = updateSign;
                    UpdateSign.SetActive(true);
                }
                else
                {
                    UpdateSign.SetActive(true);
                }
            }

        }
        else
        {
            GameObject updateSign = Instantiate(Resources.Load("BuildOrNot"), transform) as GameObject;
            updateSign.transform.parent = transform;
            updateSign.transform.localPosition = new Vector3(0, -8f, -4f);
            // Tells the build button which type to create.
            updateSign.transform.Find("build").GetComponent<BuildPotentialBuildingHandler>().toMakeBuilding = type;
        }
    }

    /// <summary>
    /// Hides only the boost effect; the argument is not read.
    /// </summary>
    public void unsetBuff(int i)
    {
        if (BoostParticle != null)
            BoostParticle.SetActive(false);
    }

    /// <summary>
    /// Shows the upgrade scaffold, hides any update sign, refreshes this building's menu if it is
    /// selected, and for mines and drills clears the boost state and hides the boost effect.
    /// </summary>
    public void setUpdateDarbast()
    {
        if (Darbast == null)
        {
            if (transform.Find("updateSignInstance") != null)
            {
                // Scaled to zero instead of being deactivated or destroyed.
                transform.Find("updateSignInstance").localScale = Vector3.zero;
            }
            var darbast = Instantiate(Resources.Load("Darbast"), transform) as GameObject;
            Camera.main.GetComponent<soundHandler>().runEffect("construction2");
            darbast.transform.parent = transform;
            darbast.transform.localPosition = Vector3.zero;
            Darbast = darbast;
            Darbast.SetActive(true);
            // The gem-free marker appears when the remaining upgrade time is below the
            // instant-finish time for the player's VIP level. First throws if no VIP entry has
            // that level.
            if (GameManager.Instance.getBuildingUpdateTimerRemaining(type, index) < PatchManager.Instance.vipSDs.First(t => t.level == (GameManager.Instance.vipLevel)).instantFinishUpgradeTime)
            {
                Darbast.transform.Find("GemFreeParent").gameObject.SetActive(true);
            }
        }
        else
        {
            Darbast.SetActive(true);
        }

        if (GameManager.Instance.selectedBuildingName == type && GameManager.Instance.selectedBuildingIndex == index)
        {
            GameObject thmenu = getBuildingMenuObject();
            thmenu.GetComponent<ui_availibility_handler>().totalX = 0.5f;
            thmenu.GetComponent<ui_availibility_handler>().totalY = 0.12f;
        }
        if (type == BuildingTypes.goldMine)
        {
            // Both arrays are indexed by this building's slot, so the index must be within their
            // bounds.
            GameManager.Instance.goldMineBoostTimer[index] = 0;
            GameManager.Instance.MineBoosting[index] = false;
            unsetBuff(0);
        }
        if (type == BuildingTypes.oilDrill)
        {
            GameManager.Instance.DrillBoostTimer[index] = 0;
            GameManager.Instance.DrillBossting[index] = false;
            unsetBuff(0);
        }
    }

    /// <summary>
    /// Writes the countdown text into the scaffold and toggles the gem-free marker against the VIP
    /// threshold every time it is called.
    /// </summary>
    public void updateDarbastTimer(string time)
    {
        if (Darbast != null)
        {
            Darbast.GetComponentInChildren<tk2dTextMesh>(true).text = time;
            if (GameManager.Instance.getBuildingUpdateTimerRemaining(type, index) < PatchManager.Instance.vipSDs.First(t => t.level == (GameManager.Instance.vipLevel)).instantFinishUpgradeTime)
            {
                Darbast.transform.Find("GemFreeParent").gameObject.SetActive(true);
            }
            else
            {
                Darbast.transform.Find("GemFreeParent").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Flags the finished upgrade for OnDestroy; it does nothing if no scaffold was ever created.
    /// </summary>
    public void unsetUpdateDarbast()
    {
        if (Darbast != null)
        {
            justFinishedUpdate = true;
            Darbast.SetActive(false);
        }
    }

    /// <summary>
    /// Encodes the footprint's left inner edge on a 5-unit grid as x * 46 + y. For example a
    /// 44-wide building at (120, 90) gives left edge 100, so x is 20, y is 18 and the id is 938.
    /// </summary>
    private int calculatePositionDot()
    {
        var realPos = new Vector2(transform.position.x - (zone.width - 4f) / 2f, transform.position.y);
        int pos = 0;
        int x = Mathf.RoundToInt((realPos.x / 5));
        int y = Mathf.RoundToInt(realPos.y / 5);
        pos = x * 46 + y;

        return pos;
    }

    /// <summary>
    /// Rebuilds the shared building menu for this building and returns the menu's parent object. It
    /// also updates the level field, which sets the title and prices.
    /// </summary>
    private GameObject getBuildingMenuObject()
    {

        level = GameManager.Instance.GetBuildingLevel(type, index);
        var buildingMenus = GameObject.Find("BuildingMenuButtons");
        if (LanguageManager.Instance.CurrentLanguage == LanguageManager.LanguageEnum.Farsi)
            buildingMenus.transform.parent.Find("name").GetComponent<tk2dTextMesh>().text =
                PersianParser.FixedPersian(" سطح " + level + " ") + PersianParser.FixedPersian(GameManager.Instance.patchManager.getBuildingNameByType(type));
        else
            buildingMenus.transform.parent.Find("name").GetComponent<tk2dTextMesh>().text =
               GameManager.Instance.patchManager.getBuildingNameByType(type)+" Lvl "+ level;
        // Old buttons are destroyed before the new row is built.
        for (int i = 0; i < buildingMenus.transform.childCount; i++)
        {
            Destroy(buildingMenus.transform.GetChild(i).gameObject);
        }

        // Buttons are placed left to right at steps of 11.35 local units, in order; numOfMenBuild
        // counts them.
        float distanceBetween = 11.35f;
        int numOfMenBuild = 0;

        GameObject InfoObj = Instantiate(Resources.Load("UIOPrefabs/InfoButton")) as GameObject;
        InfoObj.transform.parent = buildingMenus.transform;
        InfoObj.transform.localScale = new Vector3(0.53f, 0.53f, 1);
        InfoObj.transform.localPosition = new Vector3(0, 0, 0);
        numOfMenBuild++;
        // The upgrade button appears only below the type's last level and while no upgrade is
        // running. Armory shows both a gold and an oil price, taken from the next level's stats.
        if (level < GameManager.Instance.patchManager.lastBuildingLevelByType(type))
        {
            if (!GameManager.Instance.BuildingUpdate[type][index])
            {
                GameObject updateObj = null;
                if (type == BuildingTypes.armory)
                {
                    updateObj = Instantiate(Resources.Load("UIOPrefabs/UpdateButtonArmory")) as GameObject;

                    updateObj.transform.Find("goldText").GetComponent<tk2dTextMesh>().text =
                        GameManager.Instance.patchManager.getBuildingupdatePrice(type, level) + "";
                    updateObj.transform.Find("oilText").GetComponent<tk2dTextMesh>().text =
                       GameManager.Instance.patchManager.armorySDs.First(t => t.level == level + 1).buildOilCost + "";
                }
                else
                {
                    updateObj = Instantiate(Resources.Load("UIOPrefabs/UpdateButton")) as GameObject;
                    updateObj.GetComponentInChildren<tk2dTextMesh>().text =
                      "" + GameManager.Instance.patchManager.getBuildingupdatePrice(type, level);
                }
                updateObj.transform.parent = buildingMenus.transform;
                updateObj.transform.localScale = new Vector3(0.53f, 0.53f, 1);
                updateObj.transform.localPosition = new Vector3(numOfMenBuild * distanceBetween, 0, 0);
                if (type == BuildingTypes.oilBarracks)
                {
                    updateObj.transform.FindChild("price_icon").GetComponent<tk2dSprite>().spriteId = 56;
                }
                numOfMenBuild++;
            }
        }

        if (type == BuildingTypes.armory)
        {
            var donateArmoryButton = Instantiate(Resources.Load("UIOPrefabs/ArmoryButton")) as GameObject;
            donateArmoryButton.transform.parent = buildingMenus.transform;
            donateArmoryButton.transform.localScale = new Vector3(0.53f, 0.53f, 1);
            donateArmoryButton.transform.localPosition = new Vector3(numOfMenBuild * distanceBetween, 0, 0);
            numOfMenBuild++;
        }

        // Mines, drills and both barracks get a boost button when idle; the barracks types also
        // get one during an upgrade, so they always have it.
        if (type == BuildingTypes.goldMine || type == BuildingTypes.oilDrill || type == BuildingTypes.barracks || type == BuildingTypes.oilBarracks)
        {
            if (!GameManager.Instance.BuildingUpdate[type][index])
            {
                var boostObj = Instantiate(Resources.Load("UIOPrefabs/BoostButton")) as GameObject;
                boostObj.transform.parent = buildingMenus.transform;
                boostObj.transform.localScale = new Vector3(0.53f, 0.53f, 1);
                boostObj.transform.localPosition = new Vector3(numOfMenBuild * distanceBetween, 0, 0);
                numOfMenBuild++;
            }
        }
        if (type == BuildingTypes.barracks || type == BuildingTypes.oilBarracks)
        {
            if (GameManager.Instance.BuildingUpdate[type][index])
            {
                var boostObj = Instantiate(Resources.Load("UIOPrefabs/BoostButton")) as GameObject;
                boostObj.transform.parent = buildingMenus.transform;
                boostObj.transform.localScale = new Vector3(0.53f, 0.53f, 1);
                boostObj.transform.localPosition = new Vector3(numOfMenBuild * distanceBetween, 0, 0);
                numOfMenBuild++;
            }
        }
        if (type == BuildingTypes.barracks || type == BuildingTypes.oilBarracks)
        {
            var boostObj = Instantiate(Resources.Load("UIOPrefabs/ArtilleryButton")) as GameObject;
            boostObj.transform.parent = buildingMenus.transform;
            boostObj.transform.localScale = new Vector3(0.53f, 0.53f, 1);
            boostObj.transform.localPosition = new Vector3(numOfMenBuild * distanceBetween, 0, 0);
            numOfMenBuild++;
        }
        if (type == BuildingTypes.inventory)
        {
            var usageObj = Instantiate(Resources.Load("UIOPrefabs/Inventory")) as GameObject;
            usageObj.transform.parent = buildingMenus.transform;
            usageObj.transform.localScale = new Vector3(0.53f, 0.53f, 1);
            usageObj.transform.localPosition = new Vector3(numOfMenBuild * distanceBetween, 0, 0);
            numOfMenBuild++;
        }
        if (type == BuildingTypes.lab && !GameManager.Instance.BuildingUpdate[type][index])
        {
            var SpellObj = Instantiate(Resources.Load("UIOPrefabs/SpellButton")) as GameObject;
            SpellObj.transform.parent = buildingMenus.transform;
            SpellObj.transform.localScale = new Vector3(0.53f, 0.53f, 1);
            SpellObj.transform.localPosition = new Vector3(numOfMenBuild * distanceBetween, 0, 0);
            numOfMenBuild++;
        }

        if (type == BuildingTypes.goldMine && !GameManager.Instance.BuildingUpdate[type][index])
        {
            var collectObj = Instantiate(Resources.Load("UIOPrefabs/CollectGoldButton")) as GameObject;
            collectObj.transform.parent = buildingMenus.transform;
            collectObj.transform.localScale = new Vector3(0.53f, 0.53f, 1);
            collectObj.transform.localPosition = new Vector3(numOfMenBuild * distanceBetween, 0, 0);
            collectObj.GetComponent<collect_handler>().idIfMenu = id;
            collectObj.GetComponent<collect_handler>().indexIfMenu = index;
            collectObj.GetComponent<collect_handler>().typeIfMenu = type;
            numOfMenBuild++;
        }
        if (type == BuildingTypes.oilDrill && !GameManager.Instance.BuildingUpdate[type][index])
        {
            var collectObj = Instantiate(Resources.Load("UIOPrefabs/CollectOilButton")) as GameObject;
            collectObj.transform.parent = buildingMenus.transform;
            collectObj.transform.localScale = new Vector3(0.53f, 0.53f, 1);
            collectObj.transform.localPosition = new Vector3(numOfMenBuild * distanceBetween, 0, 0);
            collectObj.GetComponent<collect_handler>().idIfMenu = id;
            collectObj.GetComponent<collect_handler>().indexIfMenu = index;
            collectObj.GetComponent<collect_handler>().typeIfMenu = type;
            numOfMenBuild++;
        }

        // A running upgrade adds a finish button, labelled free below the VIP instant-finish time,
        // and a ticket button.
        if (GameManager.Instance.BuildingUpdate[type][index])
        {
            var finishObj = Instantiate(Resources.Load("UIOPrefabs/GemToFinishButton")) as GameObject;
            finishObj.transform.parent = buildingMenus.transform;
            finishObj.transform.localScale = new Vector3(0.53f, 0.53f, 1);
            finishObj.transform.localPosition = new Vector3(numOfMenBuild * distanceBetween, 0, 0);
            if (GameManager.Instance.getBuildingUpdateTimerRemaining(type, index) < PatchManager.Instance.vipSDs.First(t => t.level == (GameManager.Instance.vipLevel)).instantFinishUpgradeTime)
            {
                finishObj.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.free, true);
                finishObj.transform.Find("freeParent").gameObject.SetActive(true);
            }
            else
            {
                finishObj.GetComponentInChildren<tk2dTextMesh>().text = LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.finish, true);
            }
            numOfMenBuild++;
        }

        if (GameManager.Instance.BuildingUpdate[type][index])
        {
            var ticketObj = Instantiate(Resources.Load("UIOPrefabs/TicketToFinish")) as GameObject;
            ticketObj.transform.parent = buildingMenus.transform;
            ticketObj.transform.localScale = new Vector3(0.53f, 0.53f, 1);
            ticketObj.transform.localPosition = new Vector3(numOfMenBuild * distanceBetween, 0, 0);
            numOfMenBuild++;
        }

        // Centres the row on the parent: with 3 buttons the offset is -11.35, so the buttons sit
        // at -11.35, 0 and 11.35.
        buildingMenus.transform.localPosition = new Vector2((numOfMenBuild - 1) * 0.5f * (-distanceBetween), 0);

        return buildingMenus.transform.parent.gameObject;
    }

    /// <summary>
    /// Handles the building's destruction in battle: tutorial counting, removal of zap effects, a
    /// particle, and a move off-screen after one second.
    /// </summary>
    public void setDamage(bool tutorial)
    {
        // tutShow makes each building count once; the fifth destroyed building moves the tutorial
        // to its finish-battle state.
        if (TutorialManager.Instance.state != TutorialManager.TutorialState.noTutorial && !tutShow)
        {
            TutorialManager.Instance.buildingsCounter++;
            tutShow = true;

            if (TutorialManager.Instance.buildingsCounter == 5)
            {
                TutorialManager.Instance.state = TutorialManager.TutorialState.finishBattle;
                TutorialManager.Instance.tutorialStateHandler();
            }
        }
        foreach (Transform child in transform)
        {
            if (child.CompareTag("zap"))
                Destroy(child.gameObject);
        }

        GetComponent<chest_health_manager>().playParticle(true);
        StartCoroutine(moveAfterAwhile());
    }

    /// <summary>
    /// Moves the building far outside the playable area instead of destroying it, and marks its
    /// position invalid.
    /// </summary>
    public IEnumerator moveAfterAwhile()
    {
        yield return new WaitForSeconds(1.0f);
        transform.position = new Vector3(1000f, -10000f, 1000f);
        validPos = false;
    }

    /// <summary>
    /// Looks up health in the stats table for this type, indexed by level; an out-of-range level
    /// throws. The type none leaves health unchanged.
    /// </summary>
    public void resetHealth()
    {
        var healthManger = GetComponent<chest_health_manager>();
        try
        {
            switch (type)
            {
                case BuildingTypes.townHall:
                    healthManger.resetHealth(GameManager.Instance.patchManager.townHallSDs[level].health);
                    break;
                case BuildingTypes.barracks:
                    healthManger.resetHealth(GameManager.Instance.patchManager.barracksSDs[level].health);
                    break;
                case BuildingTypes.oilBarracks:
                    healthManger.resetHealth(GameManager.Instance.patchManager.oilbarracksSDs[level].health);
                    break;
                case BuildingTypes.inventory:
                    healthManger.resetHealth(GameManager.Instance.patchManager.inventorySDs[level].health);
                    break;
                case BuildingTypes.lab:
                    healthManger.resetHealth(GameManager.Instance.patchManager.labSDs[level].health);
                    break;
                case BuildingTypes.goldMine:
                    healthManger.resetHealth(GameManager.Instance.patchManager.goldMineSDs[level].health);
                    break;
                case BuildingTypes.oilDrill:
                    healthManger.resetHealth(GameManager.Instance.patchManager.OilDrillSDs[level].health);
                    break;
                case BuildingTypes.goldStorage:
                    healthManger.resetHealth(GameManager.Instance.patchManager.GoldStorageSDs[level].health);
                    break;
                case BuildingTypes.oilStorage:
                    healthManger.resetHealth(GameManager.Instance.patchManager.OilStorageSDs[level].health);
                    break;
                case BuildingTypes.armory:
                    healthManger.resetHealth(GameManager.Instance.patchManager.armorySDs[level].health);
                    break;
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Marks the building selected: removes the object tagged selectionShade, turns the selector
    /// green, sets the scale to zero and fires BuildTrigger on the build_anim controller, adding an
    /// Animator when there is none.
    /// </summary>
    public void selectBuilding()
    {
        Debug.Log("BuildingSelectCalled");
        Destroy(GameObject.FindGameObjectWithTag("selectionShade"));
        GetComponentInChildren<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.green);
        if (GetComponent<Animator>() == null)
        {
            var anim = gameObject.AddComponent<Animator>();
            this.gameObject.transform.localScale = Vector3.zero;
            anim.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("build_anim");
            anim.SetTrigger("BuildTrigger");
        }
        else
        {
            var anim = gameObject.GetComponent<Animator>();
            this.gameObject.transform.localScale = Vector3.zero;
            anim.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("build_anim");
            anim.SetTrigger("BuildTrigger");
        }
    }

    /// <summary>
    /// Removes this building after 0.01 seconds; used when moveToFirstValidPos finds no free cell.
    /// </summary>
    public IEnumerator destroyAfterWhile()
    {
        yield return new WaitForSeconds(0.01f);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Plays the upgrade-complete effect, sized to 1/2.5 of the footprint width, after a finished
    /// upgrade or when this building is selected; for a selected building it also rebuilds the
    /// menu.
    /// </summary>
    private void OnDestroy()
    {
        if (justFinishedUpdate || (GameManager.Instance.selectedBuildingName == this.type && GameManager.Instance.selectedBuildingIndex == this.index))
        {
            GameObject updatecomplete = Instantiate(Resources.Load("UpgradeCompleted")) as GameObject;
            updatecomplete.GetComponent<UpdateCompHandler>().updateHandler(transform.position, zone.width / 2.5f);
            if (GameManager.Instance.selectedBuildingName == this.type && GameManager.Instance.selectedBuildingIndex == this.index)
            {
                GameObject thmenu = getBuildingMenuObject();
                thmenu.GetComponent<ui_availibility_handler>().totalX = 0.5f;
                thmenu.GetComponent<ui_availibility_handler>().totalY = 0.12f;
            }
        }
    }
}
