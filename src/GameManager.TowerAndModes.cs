/*
 * Builds the player's tower from saved tower data, switches the game between tower-edit, city,
 * attack, visit, battle and replay modes, and moves UI panels, the camera and the cloud overlay to
 * match. Each mode entry sets the shared mode flags and then slides panels by writing
 * totalPosition, totalX and totalY on their ui_availibility_handler components. prepareAttack and
 * prepareVisit bring up the matchmaking panel and then, after a half-second coroutine, aim the
 * camera at the tower and clear the clouds. prepareBattle turns on physics for the enemy tower.
 * endBattle tears down the battle objects. goToCityMode handles pending rewards and can rebuild
 * the tower with makeTower. The woods and blocks lists and the two alpha-fade coroutine handles
 * are shared between these methods.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// For each wood entry, finds its two endpoint dots by grid coordinates, spawns the material
    /// prefab with its level and wires the endpoints into woodSelfManager. For each block entry,
    /// spawns a MagicBlock only if the player still owns a forged block with that id. Entries that
    /// fail that check are dropped from tdo.blocks.
    /// </summary>
    public void makeTower(TowerDataObject tdo) {
        // With no data there is nothing to build, so the scene is left untouched.
        if (tdo == null)
            return;
        List<TowerDataObject.WoodData> list = tdo.woodsPosition;
        for (int i = 0; i < list.Count; i++) {
            TowerDataObject.WoodData w = list[i];
            int startX = w.startX;
            int startY = w.startY;
            int endX = w.endX;
            int endY = w.endY;
            int material = w.material;
            // Fixed width, stored below as 2 * 2.5 = 5 on woodSelfManager.size.
            int size = 2;
            // The dot array is fetched again for every wood entry, not once per call.
            GameObject[] dotsInScene = GameObject.FindGameObjectsWithTag("dot");
            GameObject start = null;
            GameObject end = null;
            for (int j = 0; j < dotsInScene.Length; j++) {
                GameObject t = dotsInScene[j];
                // start keeps the first matching dot because of the null guard, while end is
                // overwritten by every match and so keeps the last one. Both coordinate pairs must
                // exist among the dots, or start or end is still null when it is used below.
                if (start == null && t.GetComponent<dotTouch>().xpos == startX && t.GetComponent<dotTouch>().ypos == startY)
                    start = t;
                if (t.GetComponent<dotTouch>().xpos == endX && t.GetComponent<dotTouch>().ypos == endY)
                    end = t;
            }
            // The material number indexes both the prefab array and the level array. Values 0 to 4
            // get a level update. Any other index spawns the prefab without one.
            GameObject g = (GameObject)Instantiate(materials[material], transform.position, Quaternion.Euler(0, 0, 0));
            switch (material) {
                case 0:
                    // Example: material 2 spawns materials[2] and applies MaterialLevels[2]
                    // through metalLevelManager.
                    g.GetComponentInChildren<woodLevelManager>().updateByLevel(tdo.MaterialLevels[0]);
                    break;
                case 1:
                    g.GetComponentInChildren<stoneLevelManager>().updateByLevel(tdo.MaterialLevels[1]);
                    break;
                case 2:
                    g.GetComponentInChildren<metalLevelManager>().updateByLevel(tdo.MaterialLevels[2]);
                    break;
                case 3:
                    g.GetComponentInChildren<blueDiamondLevelManager>().updateByLevel(tdo.MaterialLevels[3]);
                    break;
                case 4:
                    g.GetComponentInChildren<redDiamondLevelManager>().updateByLevel(tdo.MaterialLevels[4]);
                    break;
            }
            g.GetComponent<woodSelfManager>().start = start.transform.position;
            g.GetComponent<woodSelfManager>().end = end.transform.position;
            g.GetComponent<woodSelfManager>().size = size * 2.5f;
            // The grid coordinates are read back from the matched dots, so they equal the
            // startX/startY/endX/endY values searched for.
            g.GetComponent<woodSelfManager>().intX1 = start.GetComponent<dotTouch>().xpos;
            g.GetComponent<woodSelfManager>().intY1 = start.GetComponent<dotTouch>().ypos;
            g.GetComponent<woodSelfManager>().intX2 = end.GetComponent<dotTouch>().xpos;
            g.GetComponent<woodSelfManager>().intY2 = end.GetComponent<dotTouch>().ypos;
            // Physics stays off while the tower is assembled. stablizeTower later switches
            // simulation on for the lists it walks.
            g.GetComponent<Rigidbody2D>().simulated = false;
            g.transform.SetParent(towerParent.transform);
            g.transform.tag = "madeWood";
        }
        // A missing list is replaced with an empty one so the loop and the RemoveAll below can
        // run.
        if (tdo.blocks == null)
            tdo.blocks = new List<TowerDataObject.BlockData>();
        for (int i = 0; i < tdo.blocks.Count; i++) {
            var block = tdo.blocks[i];
            // All returns true on an empty collection, so when the player owns no forged blocks
            // every saved block is marked for removal.
            if (BlockForgeHandler.Instance.playerBlocks.All(t => t.id != block.id))
                tdo.blocks[i].id = -1;
            else {
                var blc = Instantiate(MagicBlock, Vector3.zero, Quaternion.identity);
                var bh = blc.GetComponent<BlockHandler>();
                bh.ThisBlock = block.blockType;
                bh.id = block.id;
                bh.index = block.index;
                // The level comes from the player's forged block, not from the saved tower data.
                // It is then copied into the matching entry of playerTowerObj.blocks, and First
                // throws if that list has no block with this id.
                bh.level = BlockForgeHandler.Instance.playerBlocks.First(t => t.id == block.id).level;
                playerTowerObj.blocks.First(t => t.id == bh.id).level = bh.level;
                // Example: id 7 at level 3 produces the name "BLC_7_3".
                blc.name = "BLC_" + block.id + "_" + bh.level;
                bh.intPosition = block.position;
                bh.validPos = false;
                bh.moveToPosition();
                // Adding the block here lets stablizeTower(false) enable its collider and
                // rigidbody later.
                blocks.Add(blc);
            }
        }
        tdo.blocks.RemoveAll(t => t.id == -1);
    }

    /// <summary>
    /// Clears the town block selection and parks every "menu" and "floating_menu" panel at (0.5,
    /// -1). Only the floating menus also get totalPosition set.
    /// </summary>
    public void HideBottomMenus() {
        Instance.blockSelectedInTown = false;
        GameObject[] menus = GameObject.FindGameObjectsWithTag("menu");
        for (int i = 0; i < menus.Length; i++) {
            GameObject menu = menus[i];
            menu.GetComponent<ui_availibility_handler>().totalX = .5f;
            menu.GetComponent<ui_availibility_handler>().totalY = -1f;
        }

        menus = GameObject.FindGameObjectsWithTag("floating_menu");
        for (int i = 0; i < menus.Length; i++) {
            GameObject menu = menus[i];
            menu.GetComponent<ui_availibility_handler>().totalPosition = true;
            menu.GetComponent<ui_availibility_handler>().totalX = .5f;
            menu.GetComponent<ui_availibility_handler>().totalY = -1f;
        }
    }

    /// <summary>
    /// Runs the same "menu" loop as HideBottomMenus, but leaves blockSelectedInTown and the
    /// floating menus as they are.
    /// </summary>
    public void hideBulidingAndBlock() {
        GameObject[] menus = GameObject.FindGameObjectsWithTag("menu");
        for (int i = 0; i < menus.Length; i++) {
            GameObject menu = menus[i];
            menu.GetComponent<ui_availibility_handler>().totalX = .5f;
            menu.GetComponent<ui_availibility_handler>().totalY = -1f;
        }
    }

    /// <summary>
    /// Puts the bottom corner HUDs at the city positions (hudbr x 1, hudbl x 0). The edit panel is
    /// still set to y -1, the same value hideTowerEditUI uses.
    /// </summary>
    public void ShowBottomMenus() {
        GameObject.Find("panel").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("panel").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("panel").GetComponent<ui_availibility_handler>().totalY = -1;

        GameObject.Find("hudbr").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("hudbr").GetComponent<ui_availibility_handler>().totalX = 1f;
        GameObject.Find("hudbr").GetComponent<ui_availibility_handler>().totalY = 0;

        GameObject.Find("hudbl").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("hudbl").GetComponent<ui_availibility_handler>().totalX = 0;
        GameObject.Find("hudbl").GetComponent<ui_availibility_handler>().totalY = 0;
    }


    public void hideSplash() {
        StartCoroutine(hideSplashWithDelay());
    }

    /// <summary>
    /// After one second, starts the tutorial when playerId is negative, then destroys the splash
    /// and snaps buildings to valid spots. buildingSelectionBann is cleared only after all
    /// buildings are placed.
    /// </summary>
    public IEnumerator hideSplashWithDelay() {
        yield return new WaitForSeconds(1);
        if (instance.playerId < 0) {
            GameObject.Find("TutorialHandler").SendMessage("StartTut");
        }
        Destroy(splash.gameObject);
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
        foreach (var building in buildings) {
            // Buildings whose name contains "Town" are skipped in the loop. townHallObj is placed
            // on its own after the loop.
            if (building.name.Contains("Town")) continue;
            building.GetComponent<BuildingHandler>().moveToFirstValidPos();
        }
        townHallObj.GetComponent<BuildingHandler>().moveToFirstValidPos();
        buildingSelectionBann = false;
    }

    /// <summary>
    /// Enters attack mode with a 20-unit attack timer. revangeScout only changes the layout of the
    /// matchmaking buttons. The camera and cloud change runs half a second later through the
    /// coroutine.
    /// </summary>
    public void prepareAttack(bool revangeScout) {
        towerEditingMode = false;
        cityMode = false;
        battleMode = false;
        attackMode = true;
        attackTimer = 20;
        hideCityUI();
        ShowMatchMakingUI(revangeScout);
        HideProfileUI();
        StartCoroutine(cloudOffWithDelayToTower());
    }

    /// <summary>
    /// Like prepareAttack, but sets visitMode, leaves attackTimer alone and passes false for the
    /// button layout. ShowMatchMakingUI reads visitMode, so the flag must be set before that call.
    /// </summary>
    public void prepareVisit() {
        towerEditingMode = false;
        cityMode = false;
        battleMode = false;
        attackMode = false;
        visitMode = true;
        hideCityUI();
        ShowMatchMakingUI(false);
        HideProfileUI();
        StartCoroutine(cloudOffWithDelayToTower());
    }

    /// <summary>
    /// Records the start time and sets battleTimer to 300 and attackTimer to 20. It builds the
    /// battle weapon list, enables physics on the enemy tower and swaps the matchmaking panel for
    /// the battle panel. BattleManager.battleInitiation runs last, after all of this state is in
    /// place.
    /// </summary>
    public void prepareBattle() {
        towerEditingMode = false;
        attackMode = false;
        battleMode = true;
        cityMode = false;
        attackStartTime = Time.time;
        battleTimer = 300;
        attackTimer = 20;
        WeaponManager.Instance.makeWeaponListInBattle(false, false);
        stablizeTower(true);
        HideMatchMakingUI();
        ShowAttackUI();
        BattleManager.Instance.isLeagueUp = false;
        BattleManager.Instance.battleInitiation();
    }

    /// <summary>
    /// With isEnemy true, enables enemyWoods rigidbodies and enemyBlocks colliders and rigidbodies,
    /// then returns. With false, does the same for the player's woods and blocks.
    /// </summary>
    public void stablizeTower(bool isEnemy) {
        if (isEnemy) {
            for (int i = 0; i < enemyWoods.Count; i++) {
                enemyWoods[i].GetComponent<Rigidbody2D>().simulated = true;
            }

            for (int i = 0; i < enemyBlocks.Count; i++) {
                enemyBlocks[i].GetComponent<CircleCollider2D>().enabled = true;
                enemyBlocks[i].GetComponent<Rigidbody2D>().simulated = true;
            }
            return;
        }
        // Unity's overloaded null check also treats destroyed GameObjects as null, so destroyed
        // woods are dropped and the list is replaced before GetComponent is called. The blocks
        // list gets no such filtering.
        woods = woods.Where(t => t != null).ToList();
        for (int i = 0; i < woods.Count; ++i) {
            woods[i].GetComponent<Rigidbody2D>().simulated = true;
        }

        for (int i = 0; i < blocks.Count; i++) {
            blocks[i].GetComponent<CircleCollider2D>().enabled = true;
            blocks[i].GetComponent<Rigidbody2D>().simulated = true;
        }
    }

    /// <summary>
    /// Only writes a log line.
    /// </summary>
    public void LogPurchaseToken() {
        Debug.Log("PURCHASING TOKEN:");
    }

    /// <summary>
    /// The damage threshold picks the sound: a total of 33 plays "win", while 32 or less plays
    /// "lose". Either way the ambient track is muted, and restOfGoToCityMode raises it again to
    /// 0.525. Panning is disabled and dark is set until hideShopMenu reverses them.
    /// </summary>
    public void showEndDialog() {
        if (BattleManager.Instance.getTotalDamage(true) > 32) {
            Camera.main.GetComponent<soundHandler>().ambient.volume = 0;
            Camera.main.GetComponent<soundHandler>().runEffect("win");
        } else {
            Camera.main.GetComponent<soundHandler>().ambient.volume = 0;
            Camera.main.GetComponent<soundHandler>().runEffect("lose");
        }

        enablePan = false;
        dark = true;
        sendGetMessagesRequest("messages");
    }

    /// <summary>
    /// Resets battleTimer to 180 (prepareBattle uses 300) and attackTimer to 20, then leaves battle
    /// and attack mode. It also plays the end sound and removes throwers, bullets and zaps. Finally
    /// it resets the gold and star displays and empties shootingData.
    /// </summary>
    public void endBattle(int gold, int rating, int bonusGold, int league) {
        battleTimer = 180;
        attackTimer = 20;
        attackMode = false;
        battleMode = false;
        HideAttackUI();
        showEndDialog();
        removeAllBulletsAndThrowers();
        resetBattleUi();
        shootingData.Clear();
    }

    /// <summary>
    /// Only Y is set, so the battle panel keeps whatever X it had.
    /// </summary>
    public void ShowAttackUI() {
        GameObject.Find("BattlePanel").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("BattlePanel").GetComponent<ui_availibility_handler>().totalY = 0f;
    }

    public void HideAttackUI() {
        GameObject.Find("BattlePanel").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("BattlePanel").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("BattlePanel").GetComponent<ui_availibility_handler>().totalY = -1;
    }

    /// <summary>
    /// Waits half a second before aiming the camera at the tower and sending the clouds out.
    /// </summary>
    private IEnumerator cloudOffWithDelayToTower() {
        yield return new WaitForSeconds(.5f);
        targetToTower();
        cloudOff();
    }

    private IEnumerator cloudOffWithDelayToCity() {
        yield return new WaitForSeconds(.5f);
        goToCityMode();
        cloudOff();
    }

    /// <summary>
    /// Android only, because it goes through the Java bridge. Builds an ACTION_SEND text/plain
    /// intent that uses body as both subject and text, and starts it from the current Unity
    /// activity.
    /// </summary>
    public void share(string body) {
        string subject = body;
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    /// <summary>
    /// Returns an empty string on any other platform, or when the Java call throws; in that case
    /// the exception message is logged as a warning. The using blocks release the Java references
    /// for the Unity class and the activity.
    /// </summary>
    public static string GetAndroidContextExternalFilesDir() {
        string path = string.Empty;
        if (Application.platform == RuntimePlatform.Android) {
            try {
                using (AndroidJavaClass unityActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                    using (AndroidJavaObject unityActivity = unityActivityClass.GetStatic<AndroidJavaObject>("currentActivity")) {
                        
                        path = unityActivity.Call<AndroidJavaObject>("getExternalFilesDir", (object[])null).Call<string>("getAbsolutePath");
                    }
                }
            } catch (System.Exception ex) {
                Debug.LogWarning("Error fetching native Android external storage dir: " + ex.Message);
            }
        }

        return path;
    }

    /// <summary>
    /// Works as a toggle. If editing is already on and testMode is off, it hands control back to
    /// the city through matchMakingButtonHandler, closes the edit bar and stops. Otherwise it opens
    /// the bar, sets the grid to townHallLevel, tints the selectors green, shows the edit panel and
    /// fades the dot grid in.
    /// </summary>
    public void goToTowerEditMode() {
        if (towerEditingMode && !testMode) {
            matchMakingButtonHandler.goToCityModeAfterEdit();
            GameObject.Find("EditBar").SendMessage("CloseBar");
            return;
        }
        GameObject.Find("EditBar").SendMessage("OpenBar");
        grid.GetComponent<gridHandler>().SetLevel(townHallLevel);
        GameObject[] selects = GameObject.FindGameObjectsWithTag("selectorator");
        foreach (var select in selects) {
            select.GetComponent<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.green);
        }
        towerEditingMode = true;
        cityMode = false;
        battleMode = false;
        attackMode = false;
        showTowerEditUI();
        setDotsVisible(true);
    }

    /// <summary>
    /// Enters replay mode. It swaps the city and profile HUDs for the history dialog, aims the
    /// camera at the tower and fades the dot grid out.
    /// </summary>
    public void goToReplayMode() {
        towerEditingMode = false;
        cityMode = false;
        battleMode = false;
        attackMode = false;
        replayMode = true;
        hideCityUI();
        HideProfileUI();
        showHistoryUI();
        targetToTower();
        setDotsVisible(false);
    }

    /// <summary>
    /// Running fades are stopped first so two coroutines never write alpha to the same sprite at
    /// once. The main grid fades to 0.7 and its first child to 0.2. The start values passed in are
    /// replaced inside LerpAlpha by the sprite's current alpha.
    /// </summary>
    public void setDotsVisible(bool vis) {
        if (vis) {
            StopAlphaLerpers();
            Alpha1Lerper = LerpAlpha(0f, 0.7f, dotGrid.GetComponent<tk2dTiledSprite>());
            StartCoroutine(Alpha1Lerper);
            Alpha2Lerper = LerpAlpha(0f, 0.2f, dotGrid.transform.GetChild(0).GetComponent<tk2dTiledSprite>());
            StartCoroutine(Alpha2Lerper);
        }

        else if (!vis) {
            StopAlphaLerpers();
            Alpha1Lerper = LerpAlpha(0.7f, 0f, dotGrid.GetComponent<tk2dTiledSprite>());
            StartCoroutine(Alpha1Lerper);
            Alpha2Lerper = LerpAlpha(0.2f, 0f, dotGrid.transform.GetChild(0).GetComponent<tk2dTiledSprite>());
            StartCoroutine(Alpha2Lerper);
        }
    }

    private void StopAlphaLerpers() {
        if (Alpha1Lerper != null) StopCoroutine(Alpha1Lerper);
        if (Alpha2Lerper != null) StopCoroutine(Alpha2Lerper);
    }

    /// <summary>
    /// The start alpha is replaced with the sprite's current alpha, so a reversed fade continues
    /// from wherever the interrupted one stopped. Progress is counted in frames, not time: t =
    /// elapsed * 0.1. Example: fading 0 to 0.7 gives 0, 0.07, 0.14 and so on, reaching 0.7 on the
    /// eleventh frame, and the loop then ends because the gap is within 0.012. A sprite already
    /// within 0.012 of the target is left unchanged.
    /// </summary>
    public IEnumerator LerpAlpha(float startAlpha, float targetAlpha, tk2dTiledSprite s) {
        float elapsed = 0.0f;
        startAlpha = s.color.a;

        while (System.Math.Abs(s.color.a - targetAlpha) > 0.012f) {
            s.color = new Color(s.color.r, s.color.g, s.color.b, Mathf.Lerp(startAlpha, targetAlpha, elapsed * 0.1f));
            elapsed++;
            yield return null;
        }
    }

    /// <summary>
    /// Refreshes every build-text label and turns on the push subscription. It tags the market
    /// according to isGooglePlay and stores the push user id. The nickname request is sent with
    /// "notif" at most once, guarded by sentNotif. Pending shard rewards are turned into reward
    /// entries, the queue is cleared and the rewards are shown from index 0. Both branches then
    /// finish through restOfGoToCityMode.
    /// </summary>
    public void goToCityMode(bool fromBattle = false) {
        
        GameObject[] refreshables = GameObject.FindGameObjectsWithTag("refreshableBuildText");
        for (int j = 0; j < refreshables.Length; j++) {
            refreshables[j].GetComponent<BuildingMakeTextUpdater>().refreshText();
        }
        OneSignal.SetSubscription(true);
        OneSignal.SendTag("market", LanguageManager.Instance.isGooglePlay() ? "googleplay" : "cafebazaar");
        instance.notificationToken = OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId;
        if (!string.IsNullOrEmpty(instance.notificationToken) && !sentNotif) {
            sentNotif = true;
            sendSetNickNameRequest("notif");
        }
        if (RewardManager.Instance.ShardsToReward.Count > 0) {
            var rs = new List<RewardManager.Reward>();
            for (var i = 0; i < RewardManager.Instance.ShardsToReward.Count; i++) {
                var shardReward = RewardManager.Instance.ShardsToReward[i];
                // value is 0 for a shard whose added flag is set and -1 otherwise.
                var reward = new RewardManager.Reward {rType = RewardManager.RewardType.rewardShared, shardName = shardReward.type, value = shardReward.added ? 0 : -1};
                rs.Add(reward);
            }
            RewardManager.Instance.ShardsToReward.Clear();
            RewardManager.Instance.showRewardInUi(rs, 0);
            restOfGoToCityMode(fromBattle);
            return;
        }
        restOfGoToCityMode(fromBattle);
    }

    /// <summary>
    /// Clears the selector highlight and resumes tutorial step 6 when the tutorial is there. It
    /// switches to city mode and shows the city and profile HUDs. It stops the effect sound and
    /// restores the ambient volume muted by showEndDialog. It then rebuilds the tower if needed,
    /// shows the comment dialog when the "comment" pref equals 3, refreshes the woods and fades the
    /// dot grid out.
    /// </summary>
    void restOfGoToCityMode(bool fromBattle) {
        GameObject[] selects = GameObject.FindGameObjectsWithTag("selectorator");
        foreach (var select in selects) {
            select.GetComponent<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.clear);
        }
        if (toutorialMode && toutorialState == 6) {
            toth.startState(6);
        }
        towerEditingMode = false;
        cityMode = true;
        battleMode = false;
        attackMode = false;
        HideMatchMakingUI();
        ShowProfileUI();
        hideTowerEditUI();
        showCityUI();
        ShowProfileUI();
        Camera.main.GetComponent<soundHandler>().effect.Stop();
        Camera.main.GetComponent<soundHandler>().ambient.volume = 0.525f;
        // The tower is rebuilt only when not returning from battle and the woods list is empty.
        // destroyTower runs before makeTower so the old pieces are gone before new ones are
        // spawned.
        if (!fromBattle && instance.woods.Count == 0) {
            destroyTower();
            makeTower(playerTowerObj);
        }
        if (PlayerPrefs.GetInt("comment", 0) == 3) {
            ShowBazaarDialog();
        }
        refreshwoods(false);
        setDotsVisible(false);
    }

    #region clouds

    /// <summary>
    /// Both cloud methods forward to the cloudHandler on the "AbbrDelimator" object.
    /// </summary>
    public void cloudOn() {
        GameObject.Find("AbbrDelimator").GetComponent<cloudHandler>().cloudsIn();
    }

    public void cloudOff() {
        GameObject.Find("AbbrDelimator").GetComponent<cloudHandler>().cloudsOut();
    }

    #endregion


    #region camera

    /// <summary>
    /// Does nothing in tutorial mode. Otherwise it moves the camera to the fixed point (140, 80,
    /// -300).
    /// </summary>
    public void targetToTower() {
        if (toutorialMode) {
            return;
        }
        float throwerPosX = GameObject.Find("throwerPos").transform.position.x;
        Camera.main.transform.GetComponent<panCamera>().setPositionForCamera(new Vector3(140, 80, -300), .1f, false);
    }

    /// <summary>
    /// Shifts the thrower x by 25 toward the positive side when it is negative and toward the
    /// negative side otherwise. For example, -60 becomes -35 and 40 becomes 15. The camera y comes
    /// from cameraSetting's center, with z at -400.
    /// </summary>
    public void targetToThrowerPos() {
        float throwerPosX = GameObject.Find("throwerPos").transform.position.x;
        if (throwerPosX < 0)
            throwerPosX += 25;
        else
            throwerPosX -= 25;
        Camera.main.transform.GetComponent<panCamera>().setPositionForCamera(new Vector3(throwerPosX, cameraSetting.centerTransform.position.y, -400), .1f, false);
    }



    public void targetToTowerSky() {
    }

    public void targetToThrower() {
    }

    /// <summary>
    /// The flag is cleared before the dialog opens, so a pending league change is shown only once.
    /// </summary>
    public void targetToHouse() {
        if (leagueShouldChange) {
            leagueShouldChange = false;
            GameObject.Find("leagueChangeDialog").GetComponent<leagueChangeDialogHandler>().showDialog(leagueLevel, leagueUp);
        }
    }

    #endregion


    #region UI hideshow

    /// <summary>
    /// Pushes the bottom corner HUDs outward to hudbr x 2 and hudbl x -1. showCityUI returns them
    /// to 1 and 0.
    /// </summary>
    public void hideCityUI() {
        GameObject.Find("hudbr").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("hudbr").GetComponent<ui_availibility_handler>().totalX = 2;
        GameObject.Find("hudbr").GetComponent<ui_availibility_handler>().totalY = 0;

        GameObject.Find("hudbl").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("hudbl").GetComponent<ui_availibility_handler>().totalX = -1;
        GameObject.Find("hudbl").GetComponent<ui_availibility_handler>().totalY = 0;
    }

    public void showCityUI() {
        // The reward chest sits in view only when attackChestNumber is exactly 20. Any other value
        // moves it far below the screen to y -3000.8.
        if (RewardManager.Instance.attackChestNumber == 20) {
            GameObject.Find("shardsToRewardChest").transform.localPosition = new Vector3(-32.4f, -30.8f, 0);
        }
        else {
            GameObject.Find("shardsToRewardChest").transform.localPosition = new Vector3(-32.4f, -3000.8f, 0);
        }
        GameObject.Find("hudbr").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("hudbr").GetComponent<ui_availibility_handler>().totalX = 1;
        GameObject.Find("hudbr").GetComponent<ui_availibility_handler>().totalY = 0;

        GameObject.Find("hudbl").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("hudbl").GetComponent<ui_availibility_handler>().totalX = 0;
        GameObject.Find("hudbl").GetComponent<ui_availibility_handler>().totalY = 0;
    }

    /// <summary>
    /// The edit panel is hidden at y -1, and showTowerEditUI raises it to y 0.
    /// </summary>
    public void hideTowerEditUI() {
        GameObject.Find("panel").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("panel").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("panel").GetComponent<ui_availibility_handler>().totalY = -1;
    }

    public void showTowerEditUI() {
        GameObject.Find("panel").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("panel").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("panel").GetComponent<ui_availibility_handler>().totalY = 0;
    }

    public void showHistoryUI() {
        GameObject.Find("historyDialog").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("historyDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("historyDialog").GetComponent<ui_availibility_handler>().totalY = 0;
    }


    /// <summary>
    /// The revenge layout moves the next-opponent button down to y -50 and puts cancel at y 6.8.
    /// The normal layout uses 6.8 and 18.57. The weapon list is built only outside visit mode. A
    /// visit also lowers the panel to y -0.128 instead of 0.
    /// </summary>
    public void ShowMatchMakingUI(bool revangeScout) {
        GameObject.Find("AttackPanel").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("AttackPanel").GetComponent<ui_availibility_handler>().totalX = 0.5f;


        if (revangeScout) {
            GameObject.Find("nextOpButton").transform.localPosition = new Vector3(60f, -50f, 0f);
            GameObject.Find("cancelButton").transform.localPosition = new Vector3(60f, 6.8f, 0f);
        }
        else {
            GameObject.Find("nextOpButton").transform.localPosition = new Vector3(60f, 6.8f, 0f);
            GameObject.Find("cancelButton").transform.localPosition = new Vector3(60f, 18.57f, 0f);
        }

        if (!visitMode) { 
            WeaponManager.Instance.makeWeaponListInBattle(false, true);
        }
            
        if (visitMode) {
            GameObject.Find("AttackPanel").GetComponent<ui_availibility_handler>().totalY = -0.128f;
        } else {
            GameObject.Find("AttackPanel").GetComponent<ui_availibility_handler>().totalY = 0;
        }
    }

    /// <summary>
    /// Besides hiding the matchmaking panel at y -1.5, this destroys every object tagged "thrower".
    /// </summary>
    public void HideMatchMakingUI() {
        GameObject.Find("AttackPanel").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("AttackPanel").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("AttackPanel").GetComponent<ui_availibility_handler>().totalY = -1.5f;
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("thrower")) {
            Destroy(g);
        }
    }

    /// <summary>
    /// The profile HUDs are hidden by moving them sideways to x -1 and 2. ShowProfileUI returns
    /// them to 0 and 1, keeping y at 1.
    /// </summary>
    public void HideProfileUI() {
        GameObject.Find("hudtl").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("hudtl").GetComponent<ui_availibility_handler>().totalX = -1;
        GameObject.Find("hudtl").GetComponent<ui_availibility_handler>().totalY = 1;

        GameObject.Find("hudtr").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("hudtr").GetComponent<ui_availibility_handler>().totalX = 2;
        GameObject.Find("hudtr").GetComponent<ui_availibility_handler>().totalY = 1;
    }

    public void ShowProfileUI() {
        GameObject.Find("hudtl").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("hudtl").GetComponent<ui_availibility_handler>().totalX = 0;
        GameObject.Find("hudtl").GetComponent<ui_availibility_handler>().totalY = 1;

        GameObject.Find("hudtr").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("hudtr").GetComponent<ui_availibility_handler>().totalX = 1;
        GameObject.Find("hudtr").GetComponent<ui_availibility_handler>().totalY = 1;
    }

    /// <summary>
    /// The castle arrow shows at x 0 and is hidden at x -1 by HideCastleEditorButton1. The city
    /// arrow shows at x 1, and all three keep y at 0.5.
    /// </summary>
    public void ShowCastleEditorButton() {
        GameObject.Find("CastleArrow").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("CastleArrow").GetComponent<ui_availibility_handler>().totalX = 0;
        GameObject.Find("CastleArrow").GetComponent<ui_availibility_handler>().totalY = 0.5f;
    }

    public void HideCastleEditorButton1() {
        GameObject.Find("CastleArrow").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("CastleArrow").GetComponent<ui_availibility_handler>().totalX = -1;
        GameObject.Find("CastleArrow").GetComponent<ui_availibility_handler>().totalY = 0.5f;
    }

    public void ShowCityButton() {
        GameObject.Find("CityArrow").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("CityArrow").GetComponent<ui_availibility_handler>().totalX = 1;
        GameObject.Find("CityArrow").GetComponent<ui_availibility_handler>().totalY = 0.5f;
    }
    #endregion

    #region shootings


    /// <summary>
    /// Destroy takes effect at the end of the frame, so the destroyed objects still exist for the
    /// rest of this one. Both Kesh line renderers have their two points set to the GameManager's
    /// position, so each line ends up with zero length.
    /// </summary>
    public void removeAllBulletsAndThrowers() {
        GameObject[] throwers = GameObject.FindGameObjectsWithTag("thrower");
        foreach (GameObject g in throwers)
            Destroy(g);
        GameObject[] bullets = GameObject.FindGameObjectsWithTag("bullet");
        foreach (GameObject g in bullets)
            Destroy(g.gameObject);
        GameObject[] zeps = GameObject.FindGameObjectsWithTag("zap");
        foreach (GameObject g in zeps)
            Destroy(g.gameObject);
        var kesh = GameObject.Find("Kesh1").GetComponent<LineRenderer>();
        var kesh2 = GameObject.Find("Kesh2").GetComponent<LineRenderer>();
        kesh.SetPosition(0, transform.position);
        kesh.SetPosition(1, transform.position);
        kesh2.SetPosition(0, transform.position);
        kesh2.SetPosition(1, transform.position);
    }

    #endregion

    public attackDataUiHandler getAttackDataObj() {
        return atdata;
    }

    /// <summary>
    /// Resets the gold text to "0/", empties the available-gold text and sets three stars back to
    /// the "star" sprite. starsInBattle must hold at least three entries.
    /// </summary>
    public void resetBattleUi() {
        GameObject.Find("battleGoldText").GetComponent<tk2dTextMesh>().text = 0 + "/";
        GameObject.Find("battleGoldAvailableText").GetComponent<tk2dTextMesh>().text = string.Empty;
        starsInBattle[0].GetComponent<tk2dSprite>().spriteId = starsInBattle[0].GetComponent<tk2dSprite>().GetSpriteIdByName("star");
        starsInBattle[1].GetComponent<tk2dSprite>().spriteId = starsInBattle[1].GetComponent<tk2dSprite>().GetSpriteIdByName("star");
        starsInBattle[2].GetComponent<tk2dSprite>().spriteId = starsInBattle[2].GetComponent<tk2dSprite>().GetSpriteIdByName("star");
    }

    /// <summary>
    /// Moves the shop up to y 2, re-enables panning and clears dark, reversing what showEndDialog
    /// sets.
    /// </summary>
    public void hideShopMenu() {
        GameObject.Find("shop").GetComponent<ui_availibility_handler>().totalX = .5f;
        GameObject.Find("shop").GetComponent<ui_availibility_handler>().totalY = 2;
        enablePan = true;
        dark = false;

        
    }
}
