using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The scene pieces several test files reach beyond FirstScene's start, as blank placeholders with the game's
/// components. Each piece is built at most once a run.
/// </summary>
public static class TownScene
{
    /// <summary>The object at the path (made where missing) with each component it lacks.</summary>
    public static GameObject Obj(string path, params Type[] components)
    {
        GameObject go = FirstScene.Make(path);
        foreach (Type t in components)
            if (go.GetComponent(t) == null) go.AddComponent(t);
        return go;
    }

    /// <summary>A dialog, moved on and off screen through its ui_availibility_handler, with more components.</summary>
    public static GameObject Dialog(string path, params Type[] more)
    {
        return Obj(path, new[] { typeof(positionHandler), typeof(ui_availibility_handler) }.Concat(more).ToArray());
    }

    /// <summary>A prefab the game loads by path, registered under it.</summary>
    static GameObject Loaded(string path, params Type[] components)
    {
        GameObject prefab = FirstScene.Prefab(path.Substring(path.LastIndexOf('/') + 1), components);
        EngineHost.RegisterPrefab(path, prefab);
        return prefab;
    }

    /// <summary>Every dialog displayMenu.hideAllDialogs moves off screen, the lab's finish button it resets, and more.</summary>
    public static void Dialogs(params string[] more)
    {
        foreach (string d in new[] { "InventoryDialog", "SevenDaysLoginGifts", "MissionsDialog", "WeaponInfoDialog", "topsDialog",
            "leaderDialog", "messagesDialog", "achievmentDialog", "BarracksDialog", "LabDialog", "thInfoDialog", "shieldShop",
            "shieldDialog", "profileDialog", "shop", "building", "settingsDialog", "creditsDialog", "ThirtyDaysLoginGifts",
            "Forgery", "BlockPlacementDialog", "Quest Handler" }.Concat(more))
            Dialog(d);
        Obj("videoForFinishLab", typeof(gemToFinishButtonHandler));
    }

    /// <summary>The toasts' texts and backs, the gem dialog (its price on the gem button) and the yes/no dialog.</summary>
    public static void Prompts()
    {
        foreach (string toast in new[] { "toastMessage", "gemToast" })
        {
            Obj(toast + "/text", typeof(tk2dTextMesh));
            Obj(toast + "/back", typeof(tk2dSlicedSprite));
        }
        Obj("gemAndXpDialog/xp_val", typeof(tk2dTextMesh));
        Obj("gemAndXpDialog/ToastText", typeof(tk2dTextMesh));
        Obj("GemDialog/gemButton/label", typeof(tk2dTextMesh));
        Obj("GemDialog/text", typeof(tk2dTextMesh));
        Dialog("GemDialog", typeof(gemDialog));
        Obj("yesNo/text", typeof(tk2dTextMesh));
        Dialog("yesNo", typeof(yesNoHandler));
    }

    /// <summary>The grid behind the castle, with its level bar.</summary>
    public static void Grid(GameManager gm)
    {
        gm.grid = Obj("grid", typeof(gridHandler));
        Obj("grid/level", typeof(tk2dTiledSprite));
    }

    /// <summary>
    /// What buildings load by path: the build-or-not sign of a potential building, the scaffold of one under
    /// construction, the effect when it is done, its destruction in battle; and the building menu with the
    /// UIOPrefabs buttons BuildingHandler puts in it.
    /// </summary>
    public static void Buildings()
    {
        Loaded("BuildOrNot");
        Obj("BuildOrNot/build", typeof(BuildPotentialBuildingHandler)).GetComponent<BuildPotentialBuildingHandler>().buildOrNot = true;
        Loaded("Darbast");
        Obj("Darbast/GemFreeParent");
        Obj("Darbast/timer", typeof(tk2dTextMesh));
        Loaded("UpgradeCompleted", typeof(UpdateCompHandler));
        Obj("UpgradeCompleted/sparklesRot", typeof(ParticleSystem));
        Obj("UpgradeCompleted/eerieLights", typeof(ParticleSystem));
        Loaded("DestructBuilding", typeof(BuildingDestruction));
        Obj("DestructBuilding/Kalaghz");
        Obj("DestructBuilding/Destruction");

        Dialog("BuildingMenu");
        Obj("BuildingMenu/name", typeof(tk2dTextMesh));
        Obj("BuildingMenu/BuildingMenuButtons");
        Loaded("UIOPrefabs/InfoButton", typeof(tk2dTextMesh));
        Loaded("UIOPrefabs/UpdateButton");
        Obj("UpdateButton/price", typeof(tk2dTextMesh));
        Obj("UpdateButton/price_icon", typeof(tk2dSprite));
        Loaded("UIOPrefabs/BoostButton", typeof(TicketToFinishHandler));
        Loaded("UIOPrefabs/TicketToFinish", typeof(TicketToFinishHandler));
        Loaded("UIOPrefabs/GemToFinishButton", typeof(gemToFinishButtonHandler));
        Obj("GemToFinishButton/label", typeof(tk2dTextMesh));
        Obj("GemToFinishButton/freeParent");
        foreach (string button in new[] { "CollectGoldButton", "CollectOilButton" })
            Loaded("UIOPrefabs/" + button, typeof(collect_handler)).GetComponent<collect_handler>().menuButton = true;
        Loaded("UIOPrefabs/ArtilleryButton", typeof(displayMenu));
    }

    /// <summary>The barracks dialog's place for its build buttons, and the button WeaponManager copies for each weapon.</summary>
    public static void BarracksDialog()
    {
        Obj("BarracksDialog/Barracks/ScrollableArea_Vertical/weaponBuildingButtonsPosition");
        Obj("ticketPositionerInWeapon");
        WeaponManager.Instance.weaponBuildButtonTemplate = FirstScene.Prefab("weaponBuildButton", typeof(tk2dSprite), typeof(BoxCollider), typeof(makeWeaponButtonHandler));
        foreach (string part in new[] { "icon", "priceBack" })
            Obj("weaponBuildButton/" + part, typeof(tk2dSprite));
        foreach (string part in new[] { "price", "level", "count" })
            Obj("weaponBuildButton/" + part, typeof(tk2dTextMesh));
        Obj("weaponBuildButton/info", typeof(BoxCollider));
    }

    /// <summary>A list of time tickets at the path, and the button it shows for each.</summary>
    public static TicketDisplayHandler Tickets(string path)
    {
        TicketDisplayHandler tickets = Obj(path, typeof(TicketDisplayHandler)).GetComponent<TicketDisplayHandler>();
        tickets.ticketPrefab = FirstScene.Prefab("ticketButton", typeof(TimeTicketUseHandler));
        Obj("ticketButton/Icon", typeof(tk2dSprite));
        Obj("ticketButton/Value", typeof(tk2dTextMesh));
        return tickets;
    }

    /// <summary>The messages dialog's tabs, in the order tabManager counts them.</summary>
    public static void MessageTabs()
    {
        foreach (string tab in new[] { "messages", "attacks", "defences", "news" })
            Obj("messagesDialog/tabs/" + tab, typeof(tk2dSprite), typeof(MeshRenderer), typeof(tabManager));
    }

    /// <summary>The reward pop-up: a chest per pop-up type, each with its one-, two- and three-ticket packs.</summary>
    public static void RewardPopUp()
    {
        RewardDisplayHandler display = Obj("DisplayPopUp", typeof(positionHandler), typeof(RewardDisplayHandler)).GetComponent<RewardDisplayHandler>();
        display.chests = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            string chest = "DisplayPopUp/chest" + i;
            Obj(chest + "/Remaining", typeof(tk2dTextMesh));
            chestHandler handler = Obj(chest, typeof(chestHandler)).GetComponent<chestHandler>();
            handler.openedChest = Obj(chest + "/opened", typeof(Animator));
            handler.closedChest = Obj(chest + "/closed", typeof(Animator));
            var packs = new GameObject[3];
            for (int n = 1; n <= 3; n++)
            {
                for (int k = 0; k < n; k++)
                {
                    Obj(chest + "/tickets" + n + "/t" + k + "/Icon", typeof(tk2dSprite));
                    Obj(chest + "/tickets" + n + "/t" + k + "/Value", typeof(tk2dTextMesh));
                    Obj(chest + "/tickets" + n + "/t" + k, typeof(PopUpRewardHandler));
                }
                packs[n - 1] = Obj(chest + "/tickets" + n, typeof(ticketBlobHandler));
            }
            handler.ticketsone = packs[0];
            handler.ticketstwo = packs[1];
            handler.ticketsthree = packs[2];
            display.chests[i] = handler.gameObject;
        }
    }

    /// <summary>
    /// The battle's HUD: the launcher's place and bounds, the sling's bands and touch points, and the battle panel
    /// with its weapon list (and the button WeaponManager copies), the loot counters and the percent with its stars.
    /// </summary>
    public static void BattleHud(GameManager gm)
    {
        Obj("throwerPos");
        Obj("leftPositionAttack", typeof(tk2dSlicedSprite));
        Obj("rightPositionAttack", typeof(tk2dSlicedSprite));
        Obj("Kesh1", typeof(LineRenderer));
        Obj("Kesh2", typeof(LineRenderer));
        Obj("TouchPoint", typeof(positionHandler));
        Obj("TouchPoint (1)", typeof(positionHandler));
        Dialog("BattlePanel");
        Obj("BattlePanel/weaponScroll", typeof(tk2dUIScrollableArea));
        Obj("BattlePanel/weaponScroll/WeponListPosition");
        WeaponManager.Instance.weaponButtonTemplate = FirstScene.Prefab("weaponButton", typeof(tk2dSprite), typeof(BoxCollider), typeof(BattleWeaponButtonHandler));
        Obj("weaponButton/level", typeof(tk2dTextMesh));
        Obj("weaponButton/count", typeof(tk2dTextMesh));
        Obj("BattlePanel/battlePercanteText", typeof(tk2dTextMesh));
        gm.starsInBattle = new GameObject[3];
        for (int i = 0; i < 3; i++)
            gm.starsInBattle[i] = Obj("BattlePanel/battlePercanteText/star" + i, typeof(tk2dSprite));
        BattleManager battle = gm.GetComponent<BattleManager>();
        battle.goldUi = Obj("BattlePanel/gold");
        battle.oilUi = Obj("BattlePanel/oil");
        foreach (string text in new[] { "gold/battleGoldText", "gold/battleGoldAvailableText", "oil/battleOilText", "oil/battleOilAvailableText" })
            Obj("BattlePanel/" + text, typeof(tk2dTextMesh));
    }

    /// <summary>The battle's win and defeat dialogs, with what they show.</summary>
    public static void EndDialogs(BattleManager battle)
    {
        battle.winDialog = EndDialog("WinDialog", typeof(WinDialogHandler));
        battle.defeatDialog = EndDialog("DefeatDialog", typeof(DefeatDialogHandler));
        WinDialogHandler win = battle.winDialog.GetComponent<WinDialogHandler>();
        win.star1 = Obj("WinDialog/star1");
        win.star2 = Obj("WinDialog/star2");
        win.star3 = Obj("WinDialog/star3");
        win.shieldAnimator = win.sword31Animator = win.sword32Animator = win.sword21Animator = win.sword22Animator = win.sword11Animator = win.sword12Animator =
            Obj("WinDialog/shield", typeof(Animator)).GetComponent<Animator>();
        Obj("WinDialog/paper/Content/Achievements/shardChest/chest");
        Obj("WinDialog/paper/Content/Achievements/attackChest/sprite", typeof(tk2dSprite));
        Obj("WinDialog/paper/Content/Achievements/attackChest/Fill Bar", typeof(SpriteRenderer));
        foreach (string text in new[] { "attackChest/coolDown", "attackChest/stars_count/stars_gained" })
            Obj("WinDialog/paper/Content/Achievements/" + text, typeof(tk2dTextMesh));
        Obj("WinDialog/paper/Content/League Achievements/league_logo", typeof(tk2dSprite));
        foreach (string text in new[] { "Gold/league_gold_gained", "Oil/league_oil_gained" })
            Obj("WinDialog/paper/Content/League Achievements/" + text, typeof(tk2dTextMesh));
    }

    /// <summary>An end dialog prefab with the counters both dialogs fill.</summary>
    static GameObject EndDialog(string name, Type handler)
    {
        GameObject dialog = FirstScene.Prefab(name, typeof(positionHandler), handler);
        foreach (string counter in new[] { "Container/gold_gained", "Container/percent", "Container2/oil_gained", "Container3/cup_gained" })
            Obj(name + "/paper/Content/Achievements/" + counter, typeof(tk2dTextMesh));
        return dialog;
    }
}
