/*
 * Runs a step-by-step tutorial: the states array holds its panels, and most goState methods hide
 * one entry and show another through goForward, so they expect to be called in tutorial order with
 * the matching panel on screen. Alongside each switch, steps glide the camera with the camSmooth
 * coroutine kept in smoothCamera, lock or unlock panning and dot input through the wood-creation
 * helpers, and turn building colliders off or on. Progress is written to
 * GameManager.singlePlayerData as markers such as "#3", each followed by
 * sendSetNickNameRequest("tutorial"). Server replies for the first barrack are faked by
 * serializing prepared responses with MsgPack into WebSocketManager.logMessage. The last steps
 * stage a scripted battle with a fire-bomb thrower and check building health after each shot.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.IO;

public class phaseOneHandler : MonoBehaviour
{
    /// <summary>
    /// Tutorial panels in step order; the goState methods address them by fixed index, so
    /// reordering or removing entries shifts every step after the change.
    /// </summary>
    public GameObject[] states;
    public GameObject myThrower;
    /// <summary>
    /// Only the most recently started camera glide is held here, so only that one can be stopped
    /// through this field; a glide replaced without StopCoroutine runs on until it reaches its
    /// target.
    /// </summary>
    IEnumerator smoothCamera;
    /// <summary>
    /// Cleared by checkForBattleFinish when a shot leaves a building standing, which lets the
    /// player throw again.
    /// </summary>
    public bool bulletOnAir;
    GameObject windialog;

    /// <summary>
    /// One-shot guard for goState6_1: it starts true and goState6_1 sets it false, so later calls
    /// return at once.
    /// </summary>
    public bool goState6_1_e = true;

    /// <summary>
    /// Shared by nearly every step: the old panel is hidden before the new one is shown, so each
    /// switch leaves one of the two active.
    /// </summary>
    public void goForward (GameObject pre, GameObject next)
    {
        pre.SetActive(false);
        next.SetActive(true);
    }

    public void goState1_2 ()
    {
        goForward(states[0], states[1]);
        // Marker "#0" records that the first step was passed; later steps overwrite it with higher
        // markers.
        GameManager.Instance.singlePlayerData = "#0";
    }

    public void goState2 ()
    {
        goForward(states[1], states[2]);
        smoothCamera = camSmooth(new Vector3(10f, 38f, -94f));
        StartCoroutine(smoothCamera);
        // Panning and dot input are locked, and every building collider is turned off, so clicks
        // during this step cannot select or move buildings.
        disableWoodCreation();
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
        foreach (GameObject item in buildings)
        {
            item.GetComponent<PolygonCollider2D>().enabled = false;

        }
        GameManager.Instance.singlePlayerData = "#1";
    }

    public void goState2_1 ()
    {
        // A glide still running from goState2 is stopped first, so two coroutines do not write the
        // camera position in the same frame.
        if (smoothCamera != null) {
            StopCoroutine(smoothCamera);
        }
        smoothCamera = camSmooth(new Vector3(140f, 75f, -300f));
        StartCoroutine(smoothCamera);
        goForward(states[2], states[3]);
    }

    public void goState2_2 ()
    {
        goForward(states[3], states[4]);
    }

    public void goState3 ()
    {
        goForward(states[4], states[5]);
    }

    public void goState3_1 ()
    {
        // Tower edit mode turns panning on here, but enablePan is set false and then back to true
        // by enableWoodCreation a few lines later.
        GameManager.Instance.goToTowerEditMode();
        GameManager.Instance.enablePan = false;
        // The previous smoothCamera is stopped here, so a move still running from goState2_1
        // does not compete with this one.
        if (smoothCamera != null)
            StopCoroutine(smoothCamera);
        smoothCamera = camSmooth(new Vector3(164f, 10f, -95f));
        StartCoroutine(smoothCamera);
        enableWoodCreation();
        goForward(states[4], states[6]);
    }

    public void goState3_2 ()
    {
        enableWoodCreation();
        if (smoothCamera != null)
            StopCoroutine(smoothCamera);
        smoothCamera = camSmooth(new Vector3(164f, 32f, -76f));
        StartCoroutine(smoothCamera);
        goForward(states[6], states[7]);
    }

    public void goState3_2_2 ()
    {
        enableWoodCreation();
        if (smoothCamera != null)
            StopCoroutine(smoothCamera);
        goForward(states[7], states[8]);
    }

    public void goState3_3 ()
    {
        enableWoodCreation();
        // No StopCoroutine here: goState3_2_2 already stopped the previous glide before this step.
        smoothCamera = camSmooth(new Vector3(209f, 32f, -76f));
        StartCoroutine(smoothCamera);
        goForward(states[8], states[9]);
    }

    public void goState3_4 ()
    {
        enableWoodCreation();
        if (smoothCamera != null)
            StopCoroutine(smoothCamera);
        goForward(states[9], states[10]);
    }

    public void goState3_4_1 ()
    {
        enableWoodCreation();
        smoothCamera = camSmooth(new Vector3(209f, 10f, -76f));
        StartCoroutine(smoothCamera);
        goForward(states[10], states[11]);
    }

    /// <summary>
    /// Returns the camera to the wide view used in goState2_1 and locks input again before the next
    /// panel.
    /// </summary>
    public void goState3_5 ()
    {
        if (smoothCamera != null)
            StopCoroutine(smoothCamera);
        disableWoodCreation();
        smoothCamera = camSmooth(new Vector3(141f, 73f, -295f));
        StartCoroutine(smoothCamera);
        goForward(states[11], states[12]);
    }

    public void goState3_6 ()
    {
        if (smoothCamera != null)
            StopCoroutine(smoothCamera);
        goForward(states[12], states[13]);
        GameManager.Instance.singlePlayerData = "#3";
        // Each progress marker is sent along with a nickname request, which keeps the stored
        // progress in step with the marker.
        GameManager.Instance.sendSetNickNameRequest("tutorial");
    }

    public void goState4 ()
    {
        // The flag is set before goToTowerEditMode is called, so that call sees the editing mode
        // already on.
        GameManager.Instance.towerEditingMode = true;
        GameManager.Instance.goToTowerEditMode();
        goForward(states[11], states[14]);
    }

    public void goState4_1 ()
    {
        // The child named shahrbanoo is shown here and stays visible until goState5_1 hides it.
        transform.Find("shahrbanoo").gameObject.SetActive(true);
        goForward(states[14], states[15]);
    }

    public void goState4_2 ()
    {
        // Every building with the goldMine type starts its own glide to a point 7 left of and 14
        // above it at z -62.4; with two matches, two glides run and only the second is kept in
        // smoothCamera.
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
        foreach (GameObject item in buildings)
        {
            if (item.GetComponent<BuildingHandler>().type == BuildingHandler.BuildingTypes.goldMine) {
                Vector3 pos = item.transform.position;
                smoothCamera = camSmooth(new Vector3(pos.x - 7f, pos.y + 14f, -62.4f));
                StartCoroutine(smoothCamera);
            }
        }
        goForward(states[15], states[16]);
    }

    public void goState4_2_1 ()
    {
        if (smoothCamera != null)
            StopCoroutine(smoothCamera);
        goForward(states[16], states[17]);
    }

    public void goState4_3 ()
    {
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
        foreach (GameObject item in buildings)
        {
            if (item.GetComponent<BuildingHandler>().type == BuildingHandler.BuildingTypes.goldStorage) {
                Vector3 pos = item.transform.position;
                smoothCamera = camSmooth(new Vector3(pos.x - 7f, pos.y + 14f, -62.4f));
                StartCoroutine(smoothCamera);
            }
        }
        goForward(states[17], states[18]);
    }

    public void goState4_3_1 ()
    {
        if (smoothCamera != null)
            StopCoroutine(smoothCamera);
        goForward(states[18], states[19]);
    }

    public void goState4_4 ()
    {
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
        foreach (GameObject item in buildings)
        {
            if (item.GetComponent<BuildingHandler>().type == BuildingHandler.BuildingTypes.inventory) {
                Vector3 pos = item.transform.position;
                smoothCamera = camSmooth(new Vector3(pos.x - 7f, pos.y + 14f, -62.4f));
                StartCoroutine(smoothCamera);
            }
        }
        goForward(states[19], states[20]);
    }

    public void goState4_4_1 ()
    {
        if (smoothCamera != null)
            StopCoroutine(smoothCamera);
        goForward(states[20], states[21]);
    }

    public void goState5 ()
    {
        smoothCamera = camSmooth(new Vector3(141f, 73f, -295f));
        StartCoroutine(smoothCamera);
        goForward(states[21], states[22]);
        GameManager.Instance.singlePlayerData = "#4";
        GameManager.Instance.sendSetNickNameRequest("tutorial");
    }

    public void goState5_1 ()
    {
        if (smoothCamera != null)
            StopCoroutine(smoothCamera);
        // Hides the character shown in goState4_1 before the barrack-building steps.
        transform.Find("shahrbanoo").gameObject.SetActive(false); ;
        goForward(states[22], states[23]);
    }

    public void goState5_2 ()
    {
        GameManager.Instance.goToTowerEditMode();
        // Same lockdown as goState2: input locked and all building colliders off while the barrack
        // is placed.
        disableWoodCreation();
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
        foreach (GameObject item in buildings)
        {
            item.GetComponent<PolygonCollider2D>().enabled = false;

        }
        goForward(states[23], states[24]);
    }

    public void goState5_3 ()
    {
        goForward(states[24], states[25]);
    }

    public void goState5_4 ()
    {
        // The token is advanced by 2 before it is used as the fake reply's message id, so the
        // reply carries the new value.
        WebSocketManager.Instance.messageToken += 2;
        // A prepared position reply is serialized and queued as if the server had sent it, so the
        // placement flow proceeds without a server round trip.
        FindAvailablePositionResponse res = TutorialHandler.PrepareFakeValidPosition();
        res.wsMessageId = WebSocketManager.Instance.messageToken;
        // The command code marks the queued bytes as a first-valid-position reply for whatever
        // reads logMessage.
        res.command = (int)WebSocketCommand.Command.FIRST_VALID_POS;
        MemoryStream stream = new MemoryStream();
        stream.Position = 0;
        GameDevWare.Serialization.MsgPack.Serialize(res, stream, false);
        stream.Position = 0;
        WebSocketManager.Instance.logMessage.Enqueue(stream.GetBuffer());

        // Instantiate barrack
        GameObject.Find("BuildingPositionManager").GetComponent<buildingPositionHandler>().makeBarracks(false);
        // The next panel is shown only from the coroutine, after its delay.
        StartCoroutine(state5_4CEnumerator());
        
    }
    IEnumerator state5_4CEnumerator()
    {
        // Waits half a second before searching by tag; the panel switch at the end runs whether or
        // not a barrack was found.
        yield return new WaitForSeconds (0.5f);
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
        foreach (GameObject item in buildings)
        {
            if (item.GetComponent<BuildingHandler>().type == BuildingHandler.BuildingTypes.barracks) {
                Vector3 pos = item.transform.position;
                // Frames the barrack from 41 units to its right and 7.6 above, at z -112.
                smoothCamera = camSmooth(new Vector3(pos.x + 41f, pos.y + 7.6f, -112));
                StartCoroutine(smoothCamera);
            }
        }
        goForward(states[25], states[26]);
    }

    public void goState5_5 ()
    {
        if (smoothCamera != null)
            StopCoroutine(smoothCamera);
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
        foreach (GameObject item in buildings)
        {
            if (item.GetComponent<BuildingHandler>().type == BuildingHandler.BuildingTypes.barracks) {
                // Sends OnMouseDown to the build button under the barrack's BuildOrNot(Clone)
                // child, as if the player had pressed it.
                item.transform.Find("BuildOrNot(Clone)/build").SendMessage("OnMouseDown");
            }
        }
        smoothCamera = camSmooth(new Vector3(141f, 73f, -295f));
        StartCoroutine(smoothCamera);
        goForward(states[26], states[27]);
        GameManager.Instance.singlePlayerData = "#5";
        GameManager.Instance.sendSetNickNameRequest("tutorial");
    }

    public void goState6 ()
    {
        if (smoothCamera != null)
            StopCoroutine(smoothCamera);
        smoothCamera = camSmooth(new Vector3(140f, 75f, -300f));
        StartCoroutine(smoothCamera);
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
        foreach (GameObject item in buildings)
        {
            if (item.GetComponent<BuildingHandler>().type == BuildingHandler.BuildingTypes.barracks) {
                item.transform.Find("BuildOrNot(Clone)/build").SendMessage("OnMouseDown");
                // For each barrack, a fake create-barrack reply is queued with the current token,
                // and only then is the token advanced by 2, the reverse order from goState5_4.
                CreateBarrackResponse res = TutorialHandler.PrepareFakeCreateBarracks();
                res.wsMessageId = WebSocketManager.Instance.messageToken;
                res.command = (int)WebSocketCommand.Command.CREATE_BARRACK;
                MemoryStream stream = new MemoryStream();
                stream.Position = 0;
                GameDevWare.Serialization.MsgPack.Serialize(res, stream, false);
                stream.Position = 0;
                WebSocketManager.Instance.logMessage.Enqueue(stream.GetBuffer());
                WebSocketManager.Instance.messageToken += 2;
            }
        }
        // states[27] is hidden here; CourotineState6 later calls goForward from 26 to 28,
        // which shows the next panel.
        states[27].SetActive(false);
        // The coroutine finishes this step once the barrack has reached level 1.
        StartCoroutine(CourotineState6());
    }
    IEnumerator CourotineState6()
    {
        // Polls once per frame; if BarracksLevel[0] never reaches 1, the coroutine keeps waiting
        // and the panel never changes.
        while (GameManager.Instance.BarracksLevel[0] < 1)
        {
            yield return null;
        }

        if (smoothCamera != null)
            StopCoroutine(smoothCamera);
        GameManager gm = GameManager.Instance;
        // Colliders switched off in goState5_2 are turned back on here after the switch to city
        // mode.
        GameManager.Instance.goToCityMode(false);
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
		foreach (GameObject item in buildings)
		{
		    item.GetComponent<PolygonCollider2D>().enabled = true;
		}
		goForward(states[26], states[28]);
    }

    public void goState6_1 ()
    {
        // Returns without doing anything once the step has run, so repeated triggers neither
        // restart the glide nor queue another panel switch.
        if (!goState6_1_e)
            return;
        WeaponManager.Instance.setWeaponLevel(WeaponManager.WeaponType.granite, 1);
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
        // Stays at the zero vector when no barrack exists, in which case the camera heads to (0,
        // 12, -79); with several barracks the last one found wins.
        Vector3 tempBarrackPosition = new Vector3();
        foreach (GameObject item in buildings)
        {
            item.GetComponent<PolygonCollider2D>().enabled = false;

            if (item.GetComponent<BuildingHandler>().type == BuildingHandler.BuildingTypes.barracks) {
                tempBarrackPosition = item.transform.position;
            }
        }
        smoothCamera = camSmooth(new Vector3(tempBarrackPosition.x, tempBarrackPosition.y + 12f, -79f));
        StartCoroutine(smoothCamera);
        StartCoroutine(Go29AfterDelay());
        goState6_1_e = false;
    }
    IEnumerator Go29AfterDelay()
    {
        Debug.Log("StartOfCourutineGo29");
        // Building selection is banned for the 1.5 s glide and lifted just before panel 29
        // appears.
        GameManager.buildingSelectionBann = true;
        yield return new WaitForSeconds (1.5f);
        Debug.Log("AfterCourutineGo29-1.5-secends");
        GameManager.buildingSelectionBann = false;
        goForward(states[28], states[29]);
    }

    public void goState6_2 ()
    {
        // The coroutine simulates a tap on each barrack, pressing and releasing 0.1 s apart, and
        // then shows panel 30.
        StartCoroutine(state6_2CEnumerator());
    }

    public void goState6_3 ()
    {
        (GameObject.Find("BuildingMenu").transform.Find("BuildingMenuButtons/ArtilleryButton(Clone)")).gameObject.SendMessage("showBarracksDialog");
        // Index 0 selects the first barracks dialog; the panel advances one second later.
        GameManager.Instance.activeBarracksDialog = 0;
        StartCoroutine(goToStateAfterDelay());
        WeaponManager.Instance.setWeaponLevel(WeaponManager.WeaponType.granite, 1);
    }
    IEnumerator goToStateAfterDelay()
    {
        yield return new WaitForSeconds (1f);
        goForward(states[30], states[31]);
    }

    public void goState6_4 ()
    {
        // The weapon list is built before the hold message, since the message goes to the list's
        // first child button.
        WeaponManager.Instance.makeWeaponListForBuild(0);
        ((GameObject.Find("BarracksDialog").transform.Find("Barracks/ScrollableArea_Vertical/weaponBuildingButtonsPosition").transform.GetChild(0))).gameObject.SendMessage("hold");
        StartCoroutine(unholdafterawhile());
        // Goes from 31 straight to 33; panel 32 belongs to goState6_5.
        goForward(states[31], states[33]);
    }
    public IEnumerator unholdafterawhile()
    {
        yield return new WaitForSeconds(0.2f);
        ((GameObject.Find("BarracksDialog").transform.Find("Barracks/ScrollableArea_Vertical/weaponBuildingButtonsPosition").transform.GetChild(0))).gameObject.SendMessage("unHold");
        // Released 0.2 s after the hold, and the first build timer is then set to 30.
        WeaponManager.Instance.buildTimers[0] = 30;
    }
    public void goState6_5 ()
    {
        (GameObject.Find("BarracksDialog").transform.Find("startMakeWeponsButton")).gameObject.SendMessage("MakeWeaponsList");
        goForward(states[32], states[33]);
    }

    public void goState6_6 ()
    {
        // Zeroing the first build timer stands in for waiting out the build.
        WeaponManager.Instance.buildTimers[0] = 0;
        goForward(states[33], states[34]);
        // Two switches in a row: panel 34 is shown and hidden again at once, so the net effect is
        // 33 hidden and 35 shown.
        goForward(states[34], states[35]);
    }

    public void goState6_7 ()
    {
        (GameObject.Find("GemDialog")).gameObject.SendMessage("onGemClicked");
        goForward(states[34], states[35]);
        GameManager.Instance.singlePlayerData = "#6";
        GameManager.Instance.sendSetNickNameRequest("tutorial");
    }

    public void goState7 ()
    {
        GameManager gm = GameManager.Instance;
        // Clears the building selection with -1 indices and type none before the bottom menus are
        // hidden and shown again.
        gm.selectedBuildingId = -1;
        gm.selectedBuildingIndex = -1;
        gm.selectedBuildingName = BuildingHandler.BuildingTypes.none;
        gm.HideBottomMenus();
        gm.ShowBottomMenus();

        // Removes one object tagged selectionShade, then hides the barracks dialog.
        UnityEngine.Object.Destroy(GameObject.FindGameObjectWithTag("selectionShade"));
        GameObject.Find("InterfaceManager").gameObject.SendMessage("hideBarracksDialog");
        goForward(states[35], states[36]);
    }

    public void goStateFireBombGift ()
    {
        goForward(states[36], states[37]);
    }

    public void goState8 ()
    {
        goForward(states[37], states[38]);
        GameManager.Instance.singlePlayerData = "#7";
        GameManager.Instance.sendSetNickNameRequest("tutorial");
    }

    public void goState8_1 ()
    {
        goForward(states[38], states[39]);
    }

    public void goState8_2 ()
    {
        // The battle is initiated before the dummy battle is staged, and building colliders are
        // turned on so shots can hit them.
        BattleManager.Instance.battleInitiation();
        goToDummyBattle();
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
        foreach (GameObject item in buildings)
        {
            item.GetComponent<PolygonCollider2D>().enabled = true;

        }
        // Places the camera right away at (-200, 90, -400) instead of gliding there.
        Camera.main.transform.GetComponent<panCamera>().setPositionForCamera(new Vector3(-200f, 90f, -400f), 0.1f, true);
        goForward(states[39], states[40]);
    }

    public void goState8_3 ()
    {
        // The half-second coroutine links the thrower's Bow to the aiming panel on states[41]
        // while the camera glides to the throwing spot.
        StartCoroutine(proccess8_4());
        smoothCamera = camSmooth(new Vector3(-344f, 90f, -195f));
        StartCoroutine(smoothCamera);
        goForward(states[40], states[41]);
    }

    public void goState8_4 ()
    {
        if (smoothCamera != null)
            StopCoroutine(smoothCamera);
        // Leaves panel 41 up and only hides its pointer holder and scale children; no panel switch
        // happens here.
        states[41].transform.Find("pointer holder").gameObject.SetActive(false);
        states[41].transform.Find("scale").gameObject.SetActive(false);
    }

    public void goState8_5 ()
    {
        GameManager gm = GameManager.Instance;
        dotSystemMaker dotmd = GameObject.Find("InterfaceManager").GetComponent<dotSystemMaker>();

        Debug.Log("resetTower");
        // In tutorial mode the whole reset is skipped, including the switch to panel 43 and the
        // progress marker.
        if (gm.toutorialMode){
            return;
        }

        gm.resetBattleUi();
        gm.destroyTower();

        // The tower is rebuilt from playerTowerObj after the battle's tower is destroyed.
        gm.makeTower(gm.playerTowerObj);

        gm.UpdateBuildingStates();
        gm.updateUiNumbers(false);
        dotmd.unselectAll();

        // Woods are refreshed and the tower stabilized only in test mode.
        if (gm.testMode)
        {
            gm.refreshwoods(false);
            gm.stablizeTower(false);
        }

        gm.unsavedCastle = true;
        gm.goToCityMode(false);
        goForward(states[42], states[43]);
        // Removes the win dialog left by the battle's end-battle call.
        Destroy(GameObject.Find("WinDialog(Clone)"));
        GameManager.Instance.singlePlayerData = "#8";
        GameManager.Instance.sendSetNickNameRequest("tutorial");
    }

    public void goState8_6 ()
    {
        goForward(states[43], states[44]);
    }

    public void goStateEnd ()
    {
        goForward(states[44], states[45]);
    }

    public void finishTutorial ()
    {
        // Writes the same "#8" marker as goState8_5 before the game is reset.
        GameManager.Instance.singlePlayerData = "#8";
        GameManager.Instance.sendSetNickNameRequest("tutorial");
        GameManager.Instance.ResetGame();
    }

    IEnumerator state6_2CEnumerator()
    {
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
        foreach (GameObject item in buildings)
        {
            if (item.GetComponent<BuildingHandler>().type == BuildingHandler.BuildingTypes.barracks) {
                item.SendMessage("OnMouseDown");
                // Each barrack gets a press and, 0.1 s later, a release, so with several barracks
                // the panel waits 0.1 s per barrack.
                yield return new WaitForSeconds(0.1f);
                item.SendMessage("OnMouseUp");
            }
        }
        goForward(states[29], states[30]);
    }

    IEnumerator proccess8_4()
    {
        yield return new WaitForSeconds (0.5f);
        // Looks up the first object tagged thrower and hands its Bow child to the aiming panel's
        // subMethods component.
        states[41].transform.Find("bg").GetComponent<subMethods>().thrower = GameObject.FindGameObjectWithTag("thrower").transform.Find("Bow").gameObject;
    }

    void disableWoodCreation()
    {
        // Both helpers set dot input and panning together, one locking and one unlocking, which is
        // why steps call them in pairs.
        GameObject.Find("TutorialHandler").GetComponent<TutorialHandler>().dotDeactive = true;
        GameManager.Instance.enablePan = false;
    }

    void enableWoodCreation()
    {
        GameObject.Find("TutorialHandler").GetComponent<TutorialHandler>().dotDeactive = false;
        GameManager.Instance.enablePan = true;
    }

    IEnumerator camSmooth(Vector3 newPos)
    {
        // Used as the Lerp factor: it starts at 0, so the first frame does not move the camera.
        float elapsed = 0f;

        while (Vector3.Distance(Camera.main.transform.position, newPos) > 0.001)
        {
            // Each frame moves a fraction elapsed of the remaining distance; at 0.5 s that is half
            // the gap. Lerp clamps the factor at 1, so once about a second has passed the camera
            // lands on newPos, the distance becomes 0 and the loop ends.
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, newPos, elapsed);
            elapsed += Time.deltaTime;
            yield return null;
        }
    }

    void goToDummyBattle()
    {
        GameManager.Instance.hideCityUI();
        GameManager.Instance.HideProfileUI();
        GameManager.Instance.HideMatchMakingUI();
        GameManager.Instance.enablePan = true;
        GameManager gm = GameManager.Instance;

        for (int i = 0; i < gm.woods.Count; i++)
            gm.woods[i].SetActive(false);

        GameObject pos = GameObject.Find("throwerPos");
        // The throw spot is moved to a fixed point before the thrower is created there.
        pos.transform.position = new Vector3(-327.0f, 90.0f, 0.0f);

        myThrower = (GameObject)UnityEngine.Object.Instantiate(WeaponManager.Instance.throwers[0], pos.transform.position, new Quaternion());

        DragAndShootKesh thr = myThrower.GetComponentInChildren<DragAndShootKesh>();

        // The thrower is set to shooting object 12, FIRE_BOMB, at level 6; towerResetting repeats
        // this same setup.
        thr.shootingObject = WeaponManager.Instance.ShootingObjects[12];
        thr.weaponIndex = 12;
        thr.weaponName = "FIRE_BOMB";
        thr.level = 6;

        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
        foreach (GameObject item in buildings)
        {
            // Buildings whose names contain Hall or Gold get health 0 and all others get 500, for
            // example a Hall at 0 and any other building at 500.
            if (item.name.Contains ("Hall") || item.name.Contains ("Gold")) {
                item.GetComponent<chest_health_manager>().health = 0;
                continue;
            }
            item.GetComponent<chest_health_manager>().health = 500;
        }
    }

    void startBattleCheck()
    {
        // Starts the per-shot check that decides between another throw and the end of the battle.
        StartCoroutine(checkForBattleFinish());    
    }

    IEnumerator checkForBattleFinish()
    {
        // The aiming panel is hidden while a shot is in flight.
        states[41].transform.Find("bg").gameObject.SetActive(false);
        bool battleFinished = false;

        // The bullet is looked up once; if none exists yet, the wait below is skipped.
        GameObject bullet = GameObject.FindGameObjectWithTag("bullet");
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");

        // Waits on that same object; Unity's overloaded null check turns true once it is
        // destroyed, which ends the loop.
        while (bullet != null)
        {
            yield return null;
        }
        Camera.main.GetComponent<panCamera>().enabled = false;
        Camera.main.GetComponent<soundHandler>().runEffect("explosion");

        foreach (GameObject item in buildings)
        {
            Debug.Log(item.GetComponent<chest_health_manager>().health + "Building Health");
            // Health is read from the building list taken before the shot. The first building
            // above 1 ends the check and offers another throw, so the battle only ends when every
            // building is at 1 or below.
            if (item.GetComponent<chest_health_manager>().health > 1)
            {
                Debug.Log(item.GetComponent<chest_health_manager>().health + "we are in IF Statement");
                // After a one-second pause the camera glides back to the throw spot and the aiming
                // panel returns.
                yield return new WaitForSeconds (1f);
                smoothCamera = camSmooth(new Vector3(-344f, 90f, -195f));
                StartCoroutine(smoothCamera);
                states[41].transform.Find("bg").gameObject.SetActive(true);
                bulletOnAir = false;
                yield break;
            }
        }

        yield return new WaitForSeconds (1f);
        goForward(states[41], states[42]);
        // The end-battle dialog is called with fixed arguments instead of values from the actual
        // battle.
        BattleManager.Instance.callEndBattleDialog(false, 100, 0, 15, 0, 0, 0, 100, false, true);
    }

    void resetThrower()
    {
        StartCoroutine(towerResetting());
    }

    IEnumerator towerResetting()
    {
        // A new thrower is created at throwerPos after one second, with the same configuration as
        // in goToDummyBattle.
        yield return new WaitForSeconds (1f);
        GameObject pos = GameObject.Find("throwerPos");
        myThrower = (GameObject)UnityEngine.Object.Instantiate(WeaponManager.Instance.throwers[0], pos.transform.position, new Quaternion());

        DragAndShootKesh thr = myThrower.GetComponentInChildren<DragAndShootKesh>();
        thr.shootingObject = WeaponManager.Instance.ShootingObjects[12];
        thr.weaponIndex = 12;
        thr.weaponName = "FIRE_BOMB";
        thr.level = 6;

        // The new thrower's Bow replaces the aiming panel's old reference.
        states[41].transform.Find("bg").GetComponent<subMethods>().thrower = myThrower.transform.Find("Bow").gameObject;
    }

    void Update()
    {
        if (Input.GetKeyDown("m")) {
            // Pressing M logs the town hall's stored position; First throws if the tower has no
            // townHall entry.
            Debug.Log(GameManager.Instance.playerTowerObj.Buildings.First(t => t.buildingType == BuildingHandler.BuildingTypes.townHall).position);
        }
        
    }

    public IEnumerator finishBattle()
    {
        
        // Panning is turned back on and every remaining bullet is destroyed before the
        // three-second pause.
        Camera.main.GetComponent<panCamera>().enabled = true;

        GameObject[] objs = GameObject.FindGameObjectsWithTag("bullet");
        for (var i = 0; i < objs.Length; i++) {
            Destroy(objs[i]);
        }

        yield return new WaitForSeconds(3f);
        GameManager gm = GameManager.Instance;

        for (int i = 0; i < gm.woods.Count; i++)
            gm.woods[i].SetActive(true);

        BattleManager.Instance.callEndBattleDialog(false, 0, 0, 0, 0, 0, 0, 0, false, true);
        int counter = 0;

        // The buildings list is copied to an array before the loop, and each building is
        // activated, marked as not yet in a valid position, and sent back to its position.
        GameObject[] buildings = GameManager.Instance.buildings.ToArray();
        for (int i = 0; i < buildings.Length; i++) {
            buildings[i].SetActive(true);
            buildings[i].GetComponent<BuildingHandler>().validPos = false;
            buildings[i].GetComponent<BuildingHandler>().moveToPosition();
        }
    }

}
