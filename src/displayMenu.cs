/*
 * Drives the game's dialogs and menus by writing target coordinates into each dialog's
 * ui_availibility_handler (or positionHandler) and toggling the GameManager flags dark and
 * enablePan. Each show method first calls hideAllDialogs, which parks every dialog it covers and
 * sets dark false and enablePan true. The show method then sets dark true and enablePan false, so
 * those flag writes must come after hideAllDialogs. Some show methods also ask GameManager or
 * WeaponManager to fetch or rebuild content. Dialogs are only repositioned here and never
 * deactivated, which keeps them reachable by GameObject.Find, since Find skips inactive objects.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class displayMenu : MonoBehaviour
{
    /// <summary>
    /// Looked up in Start by the "GameManager" tag, which overwrites any value assigned in the
    /// inspector; methods that use gm need Start to have run, while others reach the same manager
    /// through GameManager.Instance.
    /// </summary>
    public GameManager gm;

    private void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        // nEnablePan starts false; only showLabMenu sets it true, and hideBarracksDialog and
        // hideLabDialog clear it again.
        gm.nEnablePan = false;
    }

    public void showBuildingMenu()
    {
        // Runs before the flag writes at the end, because hideAllDialogs leaves dark false and
        // enablePan true.
        hideAllDialogs();
        // Only in tutorial states 3 and 7 is the "neshangar2" element moved, to x 0.5 or 0.7 at y
        // 0.85; in any other state it is left where it is.
        if (gm.toutorialMode && gm.toutorialState == 3)
        {
            GameObject.Find("neshangar2").GetComponent<positionHandler>().x = 0.5f;
            GameObject.Find("neshangar2").GetComponent<positionHandler>().y = 0.85f;
        }
        else if (gm.toutorialMode && gm.toutorialState == 7)
        {
            GameObject.Find("neshangar2").GetComponent<positionHandler>().x = 0.7f;
            GameObject.Find("neshangar2").GetComponent<positionHandler>().y = 0.85f;
        }
        GameObject.Find("building").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("building").GetComponent<ui_availibility_handler>().totalY = 0.5f;
        // Scaling the badges to zero hides every "newBuildingBadge" once the menu is opened;
        // removeBlockFromCastle restores scale one on the separate "newBlockBadge" tag.
        GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag("newBuildingBadge");
        foreach (GameObject o in taggedObjects)
        {
            o.transform.localScale = Vector3.zero;
        }
        // Each object tagged "refreshableBuildText" must carry a BuildingMakeTextUpdater, or
        // GetComponent returns null and the call throws.
        taggedObjects = GameObject.FindGameObjectsWithTag("refreshableBuildText");
        for (int j = 0; j < taggedObjects.Length; j++)
        {
            taggedObjects[j].GetComponent<BuildingMakeTextUpdater>().refreshText();
        }
        gm.dark = true;
        gm.enablePan = false;
    }

    /// <summary>
    /// Parks the building menu at totalY 10 while show methods place it at 0.5, and gives panning
    /// back to the player.
    /// </summary>
    public void hideBuildingMenu()
    {
        GameObject.Find("building").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("building").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    /// <summary>
    /// Same as hideBuildingMenu, except that it does nothing at all while tutorial mode is on, so
    /// the tutorial keeps the building menu open.
    /// </summary>
    public void hideBuildingMenuAbs()
    {
        if (gm.toutorialMode)
            return;
        GameObject.Find("building").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("building").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    /// <summary>
    /// Identical to showShopMenuAvatars except for the shopIsGem flag, which is written before the
    /// shared shop item and avatar requests are sent.
    /// </summary>
    public void showShopMenuGems()
    {
        GameManager.Instance.shopIsGem = true;
        hideAllDialogs();
        GameObject.Find("shop").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("shop").GetComponent<ui_availibility_handler>().totalY = 0.5f;

        GameManager.Instance.sendGetShopItemsRequest();
        GameManager.Instance.sendGetShopSalableAvatarsRequest();
        gm.dark = true;
        gm.enablePan = false;
    }

    public void showShopMenuAvatars()
    {
        GameManager.Instance.shopIsGem = false;
        hideAllDialogs();
        GameObject.Find("shop").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("shop").GetComponent<ui_availibility_handler>().totalY = 0.5f;

        GameManager.Instance.sendGetShopItemsRequest();
        GameManager.Instance.sendGetShopSalableAvatarsRequest();
        gm.dark = true;
        gm.enablePan = false;
    }

    public void showCreditsMenu()
    {
        hideAllDialogs();
        GameObject.Find("creditsDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("creditsDialog").GetComponent<ui_availibility_handler>().totalY = 0.5f;
        gm.dark = true;
        gm.enablePan = false;
    }

    /// <summary>
    /// Parks at totalY 3.5, a smaller offset than the 10 used by most other dialogs.
    /// </summary>
    public void hideCreditsMenu()
    {
        GameObject.Find("creditsDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("creditsDialog").GetComponent<ui_availibility_handler>().totalY = 3.5f;
        gm.dark = false;
        gm.enablePan = true;
    }

    public void showAchievmentsMenu()
    {
        // Prepares the league content before hideAllDialogs runs and the dialog is moved into
        // place.
        RewardManager.Instance.setLeagueDialog();
        hideAllDialogs();
        GameObject.Find("achievmentDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("achievmentDialog").GetComponent<ui_availibility_handler>().totalY = 0.5f;
        gm.dark = true;
        gm.enablePan = false;
    }

    public void showVipMenu()
    {
        // Remaining gems are purchased minus used, capped at 68300; for example 70000 purchased
        // and 1000 used gives 69000, which is reduced to 68300.
        int total = Mathf.Min(GameManager.Instance.gemsPurchased - GameManager.Instance.gemsUsed, 68300);
        hideAllDialogs();
        try
        {
            // Passes the cost of the next VIP level, found as the vipSDs entry whose level is one
            // above the current one.
            VIPDialogHandler.Instance.initVipDialog(total,GameManager.Instance.vipLevel,
                (PatchManager.Instance.vipSDs.First(t => t.level == GameManager.Instance.vipLevel + 1).cost),
                GameManager.Instance.vipGemUsed, false);
        }
        catch (InvalidOperationException)
        {
            // Enumerable.First throws InvalidOperationException when no entry for the next level
            // exists; the dialog is then set up with 0 gems, cost -1, 0 used and a true final
            // flag.
            VIPDialogHandler.Instance.initVipDialog(0, GameManager.Instance.vipLevel, -1, 0, true);
        }
        GameObject.Find("vipDialogHolder").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("vipDialogHolder").GetComponent<ui_availibility_handler>().totalY = 0.5f;
        
        gm.dark = true;
        gm.enablePan = false;
    }

    public void hideVipMenu()
    {
        GameObject.Find("vipDialogHolder").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("vipDialogHolder").GetComponent<ui_availibility_handler>().totalY = 5.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    public void hideAchievmentsMenu()
    {
        GameObject.Find("achievmentDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("achievmentDialog").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    public void hideShopMenu()
    {
        GameObject.Find("shop").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("shop").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    public void hideYesNo()
    {
        GameObject.Find("yesNo").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("yesNo").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    public void hideNameMenu()
    {
        GameObject.Find("inputDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("inputDialog").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    public void hideBarracksDialog()
    {
        // Clears nEnablePan even on the early-return path below.
        gm.nEnablePan = false;

        // While any tutorial state is active, the barracks dialog stays where it is and dark and
        // enablePan are left untouched, including when hideAllDialogs calls this method.
        if (TutorialManager.Instance.state != TutorialManager.TutorialState.noTutorial)
        {
            return;
        }
        GameObject.Find("BarracksDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("BarracksDialog").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    /// <summary>
    /// Parks the menus tagged "menu" and "floating_menu" at totalY -1; floating menus also get
    /// totalPosition set true before their coordinates are written.
    /// </summary>
    public void HideBottomMenus()
    {
        GameObject[] menus = GameObject.FindGameObjectsWithTag("menu");
        for (int i = 0; i < menus.Length; i++)
        {
            menus[i].GetComponent<ui_availibility_handler>().totalX = 0.5f;
            menus[i].GetComponent<ui_availibility_handler>().totalY = -1.0f;
        }
        menus = GameObject.FindGameObjectsWithTag("floating_menu");
        for (int i = 0; i < menus.Length; i++)
        {
            menus[i].GetComponent<ui_availibility_handler>().totalPosition = true;
            menus[i].GetComponent<ui_availibility_handler>().totalX = 0.5f;
            menus[i].GetComponent<ui_availibility_handler>().totalY = -1.0f;
        }
    }

    void showProfileDialog()
    {
        // Hides other dialogs and refreshes the UI numbers with false before the profile content
        // is updated, so the dialog reads fresh values.
        hideAllDialogs();
        GameManager.Instance.updateUiNumbers(false);
        // The profile dialog is placed at 0.522, 0.4 rather than the 0.5, 0.5 used by most
        // dialogs.
        GameObject.Find("profileDialog").GetComponent<ui_availibility_handler>().totalX = 0.522f;
        GameObject.Find("profileDialog").GetComponent<ui_availibility_handler>().totalY = 0.4f;
        GameObject.Find("profileDialog").GetComponent<profileDialogHandler>().UpdateProfileDialog();
        gm.dark = true;
        gm.enablePan = false;
    }

    void hideProfileDialog()
    {
        GameObject.Find("profileDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("profileDialog").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    void showSetEmail()
    {
        gm.ShowEmailDialog();
    }
    void showSetAdv()
    {
        gm.ShowAdvisingCodeDialog();
    }
    /// <summary>
    /// Chooses between the block info view and the building info view based on the current
    /// selection.
    /// </summary>
    void showInfoDialog()
    {
        hideAllDialogs();
        HideBottomMenus();
        // A selection with building type none and index -1 is treated as a castle block,
        // identified by selectedBuildingId.
        if(GameManager.Instance.selectedBuildingName == BuildingHandler.BuildingTypes.none && GameManager.Instance.selectedBuildingIndex == -1)
        {
            // Enumerable.First throws InvalidOperationException if no block in the player's tower
            // has the selected id, so a block selection must match an existing block.
            TowerDataObject.BlockData block = GameManager.Instance.playerTowerObj.blocks.First(t => t.id == GameManager.Instance.selectedBuildingId);
            // The block path uses the shared WeaponInfoDialog through showBlockInfoDialogByIndex,
            // which sets blockInfoShowing and the dark and pan flags itself.
            showBlockInfoDialogByIndex(block.blockType, block.level);
        }
        else
        {
            GameObject.Find("thInfoDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
            GameObject.Find("thInfoDialog").GetComponent<ui_availibility_handler>().totalY = 0.5f;
            // Passes the building type, its level as reported by GameManager for that type and
            // index, and the index.
            GameObject.Find("thInfoDialog").GetComponent<infoDialogHandler>().UpdateInfoDialog(gm.selectedBuildingName, gm.GetBuildingLevel(gm.selectedBuildingName, gm.selectedBuildingIndex), gm.selectedBuildingIndex);
            gm.dark = true;
            gm.enablePan = false;
        }

    }

    public void hideInfoDialog()
    {
        GameObject.Find("thInfoDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("thInfoDialog").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    /// <summary>
    /// Besides parking the lab dialog, turns off the showing flag of the "videoForFinishLab" button
    /// and clears nEnablePan.
    /// </summary>
    public void hideLabDialog()
    {
        gm.nEnablePan = false;
        GameObject.Find("LabDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("LabDialog").GetComponent<ui_availibility_handler>().totalY = 5.0f;
        GameObject.Find("videoForFinishLab").GetComponent<gemToFinishButtonHandler>().showing = false;
        gm.dark = false;
        gm.enablePan = true;
    }

    public void showBarracksDialog()
    {
        hideAllDialogs();

        // Always opens on barracks tab 0; the weapon list and queue UI below are rebuilt for that
        // same index.
        gm.activeBarracksDialog = 0;
        WeaponManager.Instance.makeWeaponListForBuild(gm.activeBarracksDialog);
        WeaponManager.Instance.makeWeaponQueueUi(gm.activeBarracksDialog);
        gm.dark = true;
        gm.enablePan = false;
        // The "menu"-tagged bottom menus are parked at -1 in the same way as HideBottomMenus, but
        // floating menus are left alone.
        GameObject[] menus = GameObject.FindGameObjectsWithTag("menu");
        for (int i = 0; i < menus.Length; i++)
        {
            menus[i].GetComponent<ui_availibility_handler>().totalX = 0.5f;
            menus[i].GetComponent<ui_availibility_handler>().totalY = -1.0f;
        }
        GameObject BarracksDialog = GameObject.Find("BarracksDialog");
        BarracksDialog.GetComponent<ui_availibility_handler>().totalX = 0.5f;
        BarracksDialog.GetComponent<ui_availibility_handler>().totalY = 0.5f;
    }

    public void displayLeagueInfo()
    {
        GameObject.Find("leagueInfoPage").transform.localPosition = new Vector3(0, 0, 0);
    }

    public void unDisplayLeagueInfo()
    {
        // Moves the league page up by 250.11 local units; displayLeagueInfo returns it to the
        // origin.
        GameObject.Find("leagueInfoPage").transform.localPosition = new Vector3(0, 250.11f, 0);
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so the first toggle on a fresh install
    /// writes 1 and turns effects on; the badge child moves to 1050, 0 for on and -9, -1 for off.
    /// </summary>
    public void switchSound()
    {
        if (PlayerPrefs.GetInt("sfxState") == 0)
        {
            PlayerPrefs.SetInt("sfxState", 1);
            Camera.main.GetComponent<soundHandler>().sfxState(true);
            transform.FindChild("badge").localPosition = new Vector2(1050, 0);
        }
        else
        {
            PlayerPrefs.SetInt("sfxState", 0);
            Camera.main.GetComponent<soundHandler>().sfxState(false);
            transform.FindChild("badge").localPosition = new Vector2(-9, -1);
        }
    }

    /// <summary>
    /// Follows the same toggle pattern as switchSound on the "musicState" key, but also calls
    /// PlayerPrefs.Save so the choice is written to storage at once.
    /// </summary>
    public void switchMusic()
    {
        if (PlayerPrefs.GetInt("musicState") == 0)
        {
            PlayerPrefs.SetInt("musicState", 1);
            PlayerPrefs.Save();
            Camera.main.GetComponent<soundHandler>().MusicState(true);
            transform.FindChild("badge").localPosition = new Vector2(1050, 0);
        }
        else
        {
            PlayerPrefs.SetInt("musicState", 0);
            PlayerPrefs.Save();
            Camera.main.GetComponent<soundHandler>().MusicState(false);
            transform.FindChild("badge").localPosition = new Vector2(-9, -1);
        }
    }

    public void showSettingsMenu()
    {
        hideAllDialogs();
        gm.dark = true;
        gm.enablePan = false;
        // Despite the variable name, this is the settings dialog, placed at totalY 0.4.
        var deleteDialog = GameObject.Find("settingsDialog");
        deleteDialog.GetComponent<ui_availibility_handler>().totalX = 0.5f;
        deleteDialog.GetComponent<ui_availibility_handler>().totalY = 0.4f;
    }

    public void hideSettingsMenu()
    {
        gm.dark = false;
        gm.enablePan = true;
        var deleteDialog = GameObject.Find("settingsDialog");
        deleteDialog.GetComponent<ui_availibility_handler>().totalX = 0.5f;
        deleteDialog.GetComponent<ui_availibility_handler>().totalY = 3.5f;
    }

    /// <summary>
    /// Hides other dialogs, darkens the screen, parks the bottom menus and brings in the lab
    /// dialog.
    /// </summary>
    public void showLabMenu()
    {
        hideAllDialogs();
        gm.dark = true;
        gm.enablePan = false;
        GameObject[] menus = GameObject.FindGameObjectsWithTag("menu");
        for (int i = 0; i < menus.Length; i++)
        {
            menus[i].GetComponent<ui_availibility_handler>().totalX = 0.5f;
            menus[i].GetComponent<ui_availibility_handler>().totalY = -1.0f;
        }
        GameObject LabDialog = GameObject.Find("LabDialog");
        LabDialog.GetComponent<ui_availibility_handler>().totalX = 0.5f;
        LabDialog.GetComponent<ui_availibility_handler>().totalY = 0.5f;
        // Must stay after hideAllDialogs, because hideBarracksDialog and hideLabDialog inside it
        // clear nEnablePan.
        gm.nEnablePan = true;
    }

    /// <summary>
    /// Parks the "parchamCleaner" button at totalY -1 and leaves building mode.
    /// </summary>
    public void hideGhalatKardamButton()
    {
        GameObject.Find("parchamCleaner").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("parchamCleaner").GetComponent<ui_availibility_handler>().totalY = -1;
        gm.buildingMode = false;
    }

    /// <summary>
    /// Leaves building mode, restores the city UI and destroys every object tagged "buildParcham";
    /// Destroy takes effect at the end of the frame, so the objects still exist for the rest of
    /// this frame.
    /// </summary>
    void clearParchams()
    {
        hideGhalatKardamButton();
        gm.showCityUI();
        GameObject[] parchams = GameObject.FindGameObjectsWithTag("buildParcham");
        foreach (GameObject go in parchams)
        {
            Destroy(go.gameObject);
        }
    }

    void ExitGame()
    {
        gm.exit();
    }

    /// <summary>
    /// In maintenance mode this exits the game instead of opening the external store page in the
    /// browser.
    /// </summary>
    void GoCafe()
    {
        if (GameManager.Instance.maintenace)
        {
            GameManager.Instance.exit();
        }
        else
        {
            Application.OpenURL("https://cafebazaar.ir/app/ir.example.castlesbattle/?l=fa");
        }
    }

    public void showLeaderBoardDialog()
    {
        hideAllDialogs();
        gm.enablePan = false;
        gm.dark = true;
        // Sets totalPosition before the coordinates, as the other dialogs brought in here do.
        GameObject.Find("leaderDialog").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("leaderDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("leaderDialog").GetComponent<ui_availibility_handler>().totalY = 0.5f;
    }

    public void showMissionsDialog()
    {
        hideAllDialogs();
        // Requests chests and daily missions each time the dialog opens, so its content comes from
        // the server rather than a cached copy.
        GameManager.Instance.sendGetChestsRequest();
        GameManager.Instance.sendGetDailyMissionsRequest();
        gm.enablePan = false;
        gm.dark = true;
        GameObject.Find("MissionsDialog").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("MissionsDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("MissionsDialog").GetComponent<ui_availibility_handler>().totalY = 0.5f;
    }

    public void showInventory()
    {
        hideAllDialogs();
        gm.enablePan = false;
        gm.dark = true;
        RewardManager.Instance.showRewardsInventory();
        GameObject.Find("InventoryDialog").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("InventoryDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("InventoryDialog").GetComponent<ui_availibility_handler>().totalY = 0.5f;
    }

    public void showQuestDialog()
    {
        hideAllDialogs();
        gm.enablePan = false;
        gm.dark = true;
        GameObject.Find("Quest Handler").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("Quest Handler").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("Quest Handler").GetComponent<ui_availibility_handler>().totalY = 0.5f;
        // Calls Started on the QuestHandler only after the dialog has been moved into place.
        GameObject.Find("Quest Handler").GetComponent<QuestHandler>().Started();
    }
    public void hideQuestDialog()
    {
        gm.dark = false;
        gm.enablePan = true;
        GameObject.Find("Quest Handler").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("Quest Handler").GetComponent<ui_availibility_handler>().totalY = 10;
    }

    public void showAvatarsForSelect()
    {
        hideAllDialogs();
        gm.enablePan = false;
        gm.dark = true;
        // The selectable avatars are requested while the dialog moves in, and the dialog is filled
        // when the response arrives.
        GameManager.Instance.sendGetSelectableAvatars();
        GameObject.Find("avatarSelection").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("avatarSelection").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("avatarSelection").GetComponent<ui_availibility_handler>().totalY = 0.5f;
    }

    public void hideAvatarsForSelect()
    {
        GameObject.Find("avatarSelection").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("avatarSelection").GetComponent<ui_availibility_handler>().totalY = 10.0f;

        gm.dark = false;
        gm.enablePan = true;
    }

    public void hideInventory()
    {
        GameObject.Find("InventoryDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("InventoryDialog").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    /// <summary>
    /// Calls hideAllDialogs and sets the flags, sends the "ShowInventory" message to the barracks
    /// tabs, then opens the barracks dialog. showBarracksDialog repeats hideAllDialogs, resets the
    /// tab to 0 and rebuilds the lists.
    /// </summary>
    public void showWeaponInventory()
    {
        hideAllDialogs();
        gm.enablePan = false;
        gm.dark = true;
        WeaponManager.Instance.setInventoryWeapons();
        // SendMessage requires some component on "BarracksDialog/tabs" to have a ShowInventory
        // method; Unity logs an error if no receiver exists.
        GameObject.Find("BarracksDialog/tabs").SendMessage("ShowInventory");
        showBarracksDialog();
    }

    public void hideWeaponInventory()
    {
        GameObject.Find("WeaponInventoryDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("WeaponInventoryDialog").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }


    public void showMonthlyRewardsList()
    {
        hideAllDialogs();
        gm.enablePan = false;
        gm.dark = true;
        GameObject.Find("ThirtyDaysLoginGifts").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("ThirtyDaysLoginGifts").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("ThirtyDaysLoginGifts").GetComponent<ui_availibility_handler>().totalY = 0.5f;
    }

    public void hideMonthlyRewardsList()
    {
        GameObject.Find("ThirtyDaysLoginGifts").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("ThirtyDaysLoginGifts").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    /// <summary>
    /// Shows the seven-day login gift dialog and sets up the day strip from the login counter.
    /// </summary>
    public void show7DaysLoginDialog()
    {
        hideAllDialogs();
        gm.enablePan = false;
        gm.dark = true;
        GameObject.Find("SevenDaysLoginGifts").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("SevenDaysLoginGifts").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("SevenDaysLoginGifts").GetComponent<ui_availibility_handler>().totalY = 0.5f;
        // When a login reward can be claimed the counter is passed minus one; for example
        // loginAvailableInt 3 passes 2 if available and 3 if not.
        if (RewardManager.Instance.loginAvailabe)
        {
            GameObject.Find("WeekDailyLoginGifts").GetComponent<FirstWeekLoginHandler>().initantiation(RewardManager.Instance.loginAvailableInt - 1);
        }
        else
        {
            GameObject.Find("WeekDailyLoginGifts").GetComponent<FirstWeekLoginHandler>().initantiation(RewardManager.Instance.loginAvailableInt);
        }
    }

    public void hide7DaysLoginDialog()
    {
        GameObject.Find("SevenDaysLoginGifts").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("SevenDaysLoginGifts").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    public void showTicketsList(bool boost = false)
    {
        hideAllDialogs();
        gm.enablePan = false;
        gm.dark = true;
        GameObject.Find("BoostSpeedUp").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("BoostSpeedUp").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("BoostSpeedUp").GetComponent<ui_availibility_handler>().totalY = 0.5f;
        // The boost flag chooses whether boost tickets or time tickets fill the list; by default
        // it is time tickets.
        if (boost)
            RewardManager.Instance.makeBoostTicketsForUseTicketDialog();
        else
            RewardManager.Instance.makeTimeTicketsForUseTicketDialog();
    }

    public void hideTicketsList()
    {
        GameObject.Find("BoostSpeedUp").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("BoostSpeedUp").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    /// <summary>
    /// Shows a pop-up over whatever is open, without calling hideAllDialogs, and stores the current
    /// enablePan so hidePopUpDialog can restore it.
    /// </summary>
    public void showPopUpDialog(int type, Action act = null)
    {
        GameManager.Instance.tempEnablePan = GameManager.Instance.enablePan;
        gm.enablePan = false;
        gm.dark = true;

        // GameObject.Find only finds active objects, so the panel must be active on entry;
        // deactivating and reactivating it runs its OnDisable and OnEnable again before it is set
        // up.
        var panel = GameObject.Find("DisplayPopUp");
        panel.SetActive(false);
        panel.SetActive(true);

        GameObject.Find("DisplayPopUp").GetComponent<positionHandler>().y = 0.5f;
        // The type and the optional callback are handed to RewardDisplayHandler, which starts the
        // display.
        GameObject.Find("DisplayPopUp").GetComponent<RewardDisplayHandler>().desplayStart(type, act);
    }

    /// <summary>
    /// Restores enablePan to the value saved by showPopUpDialog but always sets dark false,
    /// whatever it was before the pop-up.
    /// </summary>
    public void hidePopUpDialog()
    {
        GameObject.Find("DisplayPopUp").GetComponent<positionHandler>().y = 2.0f;
        gm.dark = false;
        GameManager.Instance.enablePan = GameManager.Instance.tempEnablePan;
    }

    /// <summary>
    /// Only hides dialogs and sends the leaderboard request; showLeaderBoardDialog is the method
    /// that moves the leader dialog into view.
    /// </summary>
    public void showLeaderBoard()
    {
        hideAllDialogs();
        gm.SendgetLeaderBoardRequest();
    }

    public void hideMissionsDialog()
    {
        GameObject.Find("MissionsDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("MissionsDialog").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    public void hideExitDialog()
    {
        GameObject.Find("exitDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("exitDialog").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    public void hideShieldShopDialog()
    {
        GameObject.Find("shieldShop").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("shieldShop").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    public void showShieldShopDialog()
    {
        hideAllDialogs();
        GameObject.Find("shieldShop").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("shieldShop").GetComponent<ui_availibility_handler>().totalY = 0.5f;
        gm.dark = true;
        gm.enablePan = false;
    }

    public void hideShieldDialog()
    {
        GameObject.Find("shieldDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("shieldDialog").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    /// <summary>
    /// Shows the worker purchase dialog, using the gold price from WorkerManager, where a negative
    /// price means no worker can be bought.
    /// </summary>
    public void showWorkerShopDialog()
    {
        hideAllDialogs();
        int price = WorkerManager.Instance.getGoldForBuy();
        // For a negative price, the button is moved and relabelled OK, the text shows the
        // no-more-worker message and the gem button is deactivated.
        if (price < 0)
        {
            GameObject.Find("BuyWorkerDialog").transform.FindChild("button (9)").transform.localPosition = new Vector3(-10f, -15f, 0);
            GameObject.Find("BuyWorkerDialog").transform.FindChild("button (9)").FindChild("logo (1)").GetComponent<tk2dTextMesh>().text =
                LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.OK);
            GameObject.Find("BuyWorkerDialog").transform.FindChild("text").GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.no_more_worker);
            GameObject.Find("BuyWorkerDialog").transform.FindChild("gemButton").gameObject.SetActive(false);

        }
        else
        {
            // The other branch only rewrites the price text, so layout changes made by the
            // negative branch stay on the dialog object.
            GameObject.Find("BuyWorkerDialog").transform.FindChild("gemButton").FindChild("gemTofinishDialogGemText")
                     .GetComponent<tk2dTextMesh>().text = "" + price;
        }
        GameObject.Find("BuyWorkerDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("BuyWorkerDialog").GetComponent<ui_availibility_handler>().totalY = 0.5f;
        gm.dark = true;
        gm.enablePan = false;
    }

    public void hideWorkerDialog()
    {
        GameObject.Find("BuyWorkerDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("BuyWorkerDialog").GetComponent<ui_availibility_handler>().totalY = 10.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    public void hideLeaderDialog()
    {
        GameObject.Find("leaderDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("leaderDialog").GetComponent<ui_availibility_handler>().totalY = 5.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    /// <summary>
    /// Works like ShowTopsDialog: parks the "menu"-tagged menus, brings in the messages dialog and
    /// requests news.
    /// </summary>
    public void ShowMessagesDialog()
    {
        hideAllDialogs();
        gm.dark = true;
        gm.enablePan = false;
        GameObject[] menus = GameObject.FindGameObjectsWithTag("menu");
        for (int i = 0; i < menus.Length; i++)
        {
            menus[i].GetComponent<ui_availibility_handler>().totalX = 0.5f;
            menus[i].GetComponent<ui_availibility_handler>().totalY = -1.0f;
        }
        GameObject.Find("messagesDialog").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("messagesDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("messagesDialog").GetComponent<ui_availibility_handler>().totalY = 0.5f;
        gm.sendGetNewsRequest();
    }

    public void ShowTopsDialog()
    {
        hideAllDialogs();
        gm.dark = true;
        gm.enablePan = false;
        GameObject[] menus = GameObject.FindGameObjectsWithTag("menu");
        for (int i = 0; i < menus.Length; i++)
        {
            menus[i].GetComponent<ui_availibility_handler>().totalX = 0.5f;
            menus[i].GetComponent<ui_availibility_handler>().totalY = -1.0f;
        }
        GameObject.Find("topsDialog").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("topsDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("topsDialog").GetComponent<ui_availibility_handler>().totalY = 0.5f;
        // Requests the tops list with the "rank" argument each time the dialog opens.
        gm.sendGetTopsRequest("rank");
    }

    public void hideTopsDialog()
    {
        GameObject.Find("topsDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("topsDialog").GetComponent<ui_availibility_handler>().totalY = 5.0f;
        gm.dark = false;
        gm.enablePan = true;
    }
    /// <summary>
    /// Shows the new-block badges again at full scale, removes the selected block, then hides and
    /// reshows the bottom menus through GameManager.
    /// </summary>
    public void removeBlockFromCastle()
    {
        GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag("newBlockBadge");
        foreach (GameObject o in taggedObjects)
        {
            o.transform.localScale = Vector3.one;
        }
        GameManager.Instance.removeSelectedBlockFromCastle();
        GameManager.Instance.HideBottomMenus();
        GameManager.Instance.ShowBottomMenus();
    }
    /// <summary>
    /// Parks each listed dialog, so afterward dark is false and enablePan is true, except that
    /// hideBarracksDialog leaves the barracks dialog in place during a tutorial. nEnablePan ends up
    /// false. The yesNo, exit, VIP, worker, ticket, avatar selection, weapon inventory and pop-up
    /// dialogs are not hidden here.
    /// </summary>
    public void hideAllDialogs()
    {
        hideInventory();
        hide7DaysLoginDialog();
        hideMissionsDialog();
        hideWeaponInfoDialogByIndex();
        hideTopsDialog();
        hideLeaderDialog();
        HideMessagesDialog();
        hideAchievmentsMenu();
        hideBarracksDialog();
        hideLabDialog();
        hideInfoDialog();
        hideShieldShopDialog();
        hideShieldDialog();
        hideProfileDialog();
        hideShopMenu();
        hideBuildingMenu();
        hideSettingsMenu();
        hideCreditsMenu();
        hideMonthlyRewardsList();
        hideArmoryMenu();
        hideBlockPlacmentMenu();
        hideQuestDialog();
    }

    public void ClaimAndHideMessages()
    {
        HideMessagesDialog();
    }

    /// <summary>
    /// Parks messages at totalY 105, far beyond the 10 used by most dialogs, and also sets
    /// totalPosition.
    /// </summary>
    public void HideMessagesDialog()
    {
        GameObject.Find("messagesDialog").GetComponent<ui_availibility_handler>().totalPosition = true;
        GameObject.Find("messagesDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("messagesDialog").GetComponent<ui_availibility_handler>().totalY = 105.0f;
        gm.dark = false;
        gm.enablePan = true;
    }

    /// <summary>
    /// Reflects y around 22: the new y is 44 minus the old one, so 25 becomes 19 and 19 becomes 25,
    /// while x and z are kept.
    /// </summary>
    public void ToggleMaxGoldDialog()
    {
        GameObject.Find("goldMaxDialogHolder").transform.localPosition =
            new Vector3(GameObject.Find("goldMaxDialogHolder").transform.localPosition.x,
            44f - GameObject.Find("goldMaxDialogHolder").transform.localPosition.y,
            GameObject.Find("goldMaxDialogHolder").transform.localPosition.z);
    }

    /// <summary>
    /// Must be run with StartCoroutine; after five seconds it sets y to 25, one of the two
    /// positions ToggleMaxGoldDialog switches between.
    /// </summary>
    public IEnumerator hideMaxGold()
    {
        yield return new WaitForSeconds(5f);
        GameObject.Find("goldMaxDialogHolder").transform.localPosition =
            new Vector3(GameObject.Find("goldMaxDialogHolder").transform.localPosition.x,
            25f,
            GameObject.Find("goldMaxDialogHolder").transform.localPosition.z);
    }

    /// <summary>
    /// Fills WeaponInfoDialog with the weapon at index and places it at totalY 0.6, a little below
    /// the 0.5 used by most dialogs.
    /// </summary>
    public void showWeaponInfoDialogByIndex(int index)
    {
        hideAllDialogs();
        GameObject.Find("WeaponInfoDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("WeaponInfoDialog").GetComponent<ui_availibility_handler>().totalY = 0.6f;
        GameObject.Find("WeaponInfoDialog").GetComponent<weaponInfoDialogHandler>().UpdateInfoDialog(index);
        gm.dark = true;
        gm.enablePan = false;
    }

    public void showBlockInfoDialogByIndex(BlockHandler.BlockType type, int level)
    {
        hideAllDialogs();
        GameObject.Find("WeaponInfoDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("WeaponInfoDialog").GetComponent<ui_availibility_handler>().totalY = 0.6f;
        GameObject.Find("WeaponInfoDialog").GetComponent<weaponInfoDialogHandler>().UpdateInfoDialogForBlock(type, level);
        // blockInfoShowing tells hideWeaponInfoDialogByIndexAndShowBarracks that the shared dialog
        // holds a block rather than a weapon.
        GameManager.Instance.blockInfoShowing = true;
        gm.dark = true;
        gm.enablePan = false;
    }

    public void hideWeaponInfoDialogByIndex()
    {
        GameObject.Find("WeaponInfoDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("WeaponInfoDialog").GetComponent<ui_availibility_handler>().totalY = 10.5f;
        gm.dark = false;
        gm.enablePan = true;
    }

    public void hideWeaponInfoDialogByIndexAndShowBarracks()
    {
        GameObject.Find("WeaponInfoDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("WeaponInfoDialog").GetComponent<ui_availibility_handler>().totalY = 10.5f;
        // There are three outcomes. Block info not selected in town clears the flag and reopens
        // the armory. Weapon info reopens the barracks. Block info selected in town only restores
        // dark and pan, and blockInfoShowing stays true.
        if (GameManager.Instance.blockInfoShowing && !GameManager.Instance.blockSelectedInTown)
        {
            GameManager.Instance.blockInfoShowing = false;
            showArmoryMenu();
        }
        else if(!GameManager.Instance.blockInfoShowing)
        {
            showBarracksDialog();
        }
        else
        {
            gm.dark = false;
            gm.enablePan = true;
        }
    }

    /// <summary>
    /// Does not call hideAllDialogs, so other open dialogs stay in place; it requests shards and
    /// blocks to fill the forge.
    /// </summary>
    public void showArmoryMenu()
    {
        GameObject.Find("Forgery").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("Forgery").GetComponent<ui_availibility_handler>().totalY = 0.5f;
        GameManager.Instance.sendGetShardsRequest();
        GameManager.Instance.sendGetBlocksRequest();
        gm.dark = true;
        gm.enablePan = false;
    }

    public void hideArmoryMenu()
    {
        GameObject.Find("Forgery").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("Forgery").GetComponent<ui_availibility_handler>().totalY = 10.5f;
        // Parks the Forgery dialog and resets the forge table, so any pending forge selection is
        // cleared whenever the armory is hidden, including by hideAllDialogs.
        GameObject.Find("Forgery").GetComponent<BlockForgeHandler>().resetForgeryTable();
        gm.dark = false;
        gm.enablePan = true;
    }

    /// <summary>
    /// Like showArmoryMenu, it does not hide other dialogs; it requests blocks each time the
    /// placement dialog opens.
    /// </summary>
    public void showBlockPlacmentMenu()
    {
        GameObject.Find("BlockPlacementDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("BlockPlacementDialog").GetComponent<ui_availibility_handler>().totalY = 0.5f;
        GameManager.Instance.sendGetBlocksRequest();
        gm.dark = true;
        gm.enablePan = false;
    }

    public void hideBlockPlacmentMenu()
    {
        GameObject.Find("BlockPlacementDialog").GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GameObject.Find("BlockPlacementDialog").GetComponent<ui_availibility_handler>().totalY = 10.5f;
        gm.dark = false;
        gm.enablePan = true;
    }
}
