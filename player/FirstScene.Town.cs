// The first scene's town: the dialogs and prompts the jobs open, the buildings' loaded prefabs and menu, the
// building dialog's items, the collect signs and the ticket lists, as blank placeholders with the game's components.
using System;
using UnityEngine;

public static partial class FirstScene
{
    static GameObject ticketButton;

    static void Town(GameManager gm)
    {
        // Every dialog displayMenu.hideAllDialogs moves off screen, and the others the jobs open.
        foreach (string d in new[] { "InventoryDialog", "SevenDaysLoginGifts", "MissionsDialog", "WeaponInfoDialog", "topsDialog",
            "leaderDialog", "messagesDialog", "achievmentDialog", "BarracksDialog", "LabDialog", "thInfoDialog", "shieldShop",
            "shieldDialog", "profileDialog", "shop", "building", "settingsDialog", "creditsDialog", "ThirtyDaysLoginGifts",
            "Forgery", "BlockPlacementDialog", "Quest Handler", "BuyWorkerDialog", "BoostSpeedUp", "CityArrow", "avatarSelection",
            "exitDialog", "panel2" })
            Dialog(d);
        // The toasts' texts and backs, the gem dialog (its price on the gem button) and the yes/no dialog.
        foreach (string toast in new[] { "toastMessage", "gemToast" })
        {
            Make(toast + "/text", typeof(tk2dTextMesh));
            Make(toast + "/back", typeof(tk2dSlicedSprite));
        }
        Make("gemAndXpDialog/xp_val", typeof(tk2dTextMesh));
        Make("gemAndXpDialog/ToastText", typeof(tk2dTextMesh));
        Make("GemDialog/gemButton/label", typeof(tk2dTextMesh));
        Make("GemDialog/text", typeof(tk2dTextMesh));
        Dialog("GemDialog", typeof(gemDialog));
        Make("yesNo/text", typeof(tk2dTextMesh));
        Dialog("yesNo", typeof(yesNoHandler));
        // The building info dialog: the building's icon and title, its upgrade button's time and price, and the two row
        // prefabs its stats are listed in.
        infoDialogHandler info = Make("thInfoDialog", typeof(infoDialogHandler)).GetComponent<infoDialogHandler>();
        Make("thInfoDialog/Shahrdari/bubildingShape", typeof(tk2dSprite));
        Make("thInfoDialog/Shahrdari/titleText", typeof(tk2dTextMesh));
        Make("thInfoDialog/UpdateButton", typeof(UpdateButtonHandler));
        Make("thInfoDialog/UpdateButton/time", typeof(tk2dTextMesh));
        Make("thInfoDialog/UpdateButton/goldText", typeof(tk2dTextMesh));
        info.row = Row("infoRow", new Type[0], "text", "value");
        Make("infoRow/icon", typeof(tk2dSprite));
        info.otherRow = Row("infoOtherRow", new Type[0], "text", "value");
        Make("infoOtherRow/icon", typeof(tk2dSprite));
        // The weapon and block info dialog: its title, icon, and the stat names beside their values.
        Make("WeaponInfoDialog", typeof(weaponInfoDialogHandler));
        foreach (string part in new[] { "title", "description", "values" })
            Make("WeaponInfoDialog/" + part, typeof(tk2dTextMesh));
        Make("WeaponInfoDialog/icon", typeof(tk2dSprite));
        // The worker shop: the price on its gem button, and the button and text it turns into an OK notice.
        Make("BuyWorkerDialog/gemButton/gemTofinishDialogGemText", typeof(tk2dTextMesh));
        Make("BuyWorkerDialog/button (9)/logo (1)", typeof(tk2dTextMesh));
        Make("BuyWorkerDialog/text", typeof(tk2dTextMesh));
        // The grid behind the castle, with its level bar.
        gm.grid = Make("grid", typeof(gridHandler));
        Make("grid/level", typeof(tk2dTiledSprite));

        // What buildings load by path: the build-or-not sign of a potential building, the scaffold of one under
        // construction, the effect when it is done, its destruction in battle; and the building menu with the
        // UIOPrefabs buttons BuildingHandler and BlockHandler put in it, each with the component its tap reaches.
        Loaded("BuildOrNot");
        GameObject build = Make("BuildOrNot/build", typeof(BuildPotentialBuildingHandler), typeof(BoxCollider2D));
        build.GetComponent<BuildPotentialBuildingHandler>().buildOrNot = true;
        build.GetComponent<BoxCollider2D>().size = new Vector2(8, 8);
        Loaded("Darbast");
        Make("Darbast/GemFreeParent");
        Make("Darbast/timer", typeof(tk2dTextMesh));
        Loaded("UpgradeCompleted", typeof(UpdateCompHandler));
        Make("UpgradeCompleted/sparklesRot", typeof(ParticleSystem));
        Make("UpgradeCompleted/eerieLights", typeof(ParticleSystem));
        Loaded("DestructBuilding", typeof(BuildingDestruction));
        Make("DestructBuilding/Kalaghz");
        Make("DestructBuilding/Destruction");
        Dialog("BuildingMenu");
        Make("BuildingMenu/name", typeof(tk2dTextMesh));
        Make("BuildingMenu/BuildingMenuButtons");
        Loaded("UIOPrefabs/InfoButton", typeof(tk2dTextMesh), typeof(displayMenu));
        Loaded("UIOPrefabs/UpdateButton", typeof(UpdateButtonHandler));
        Make("UpdateButton/price", typeof(tk2dTextMesh));
        Make("UpdateButton/price_icon", typeof(tk2dSprite));
        Loaded("UIOPrefabs/UpdateButtonArmory", typeof(UpdateButtonHandler));
        Make("UpdateButtonArmory/goldText", typeof(tk2dTextMesh));
        Make("UpdateButtonArmory/oilText", typeof(tk2dTextMesh));
        Loaded("UIOPrefabs/BoostButton", typeof(TicketToFinishHandler));
        Loaded("UIOPrefabs/TicketToFinish", typeof(TicketToFinishHandler));
        Loaded("UIOPrefabs/GemToFinishButton", typeof(gemToFinishButtonHandler));
        Make("GemToFinishButton/label", typeof(tk2dTextMesh));
        Make("GemToFinishButton/freeParent");
        foreach (string button in new[] { "CollectGoldButton", "CollectOilButton" })
            Loaded("UIOPrefabs/" + button, typeof(collect_handler)).GetComponent<collect_handler>().menuButton = true;
        Loaded("UIOPrefabs/ArtilleryButton", typeof(displayMenu));
        Loaded("UIOPrefabs/ArmoryButton", typeof(TicketToFinishHandler));
        foreach (string button in new[] { "SpellButton", "Inventory", "RemoveBlockButton" })
            Loaded("UIOPrefabs/" + button, typeof(displayMenu));

        // The building dialog: an item a kind, placing its level 1 building where the server finds room.
        var kinds = new[] { ("goldMine", gm.minePrefabs), ("oilDrill", gm.drillPrefabs), ("barracks", gm.BarracksPrefabs),
            ("oilBarracks", gm.oilBarracksPrefabs), ("goldStorage", gm.storagePrefabs), ("oilStorage", gm.oilStoragePrefabs),
            ("lab", gm.labPrefabs), ("armory", gm.armoryPrefabs) };
        foreach (var (kind, prefabs) in kinds)
            Make("building/" + kind, typeof(buildingPositionHandler)).GetComponent<buildingPositionHandler>().building = prefabs[1];
        Make("BuildingPositionManager", typeof(buildingPositionHandler)).GetComponent<buildingPositionHandler>().building = gm.BarracksPrefabs[1];

        // The collect sign on every mine and drill, and the collected amount it shows.
        foreach (GameObject b in gm.minePrefabs)
            Bulb(b);
        foreach (GameObject b in gm.drillPrefabs)
            Bulb(b);
        Make("goldEffectText", typeof(tk2dTextMesh), typeof(goldEffectHandler));
        // The ticket dialog for a building: its icon, the time left, and one ticket button per ticket.
        ticketButton = Prefab("ticketButton", typeof(TimeTicketUseHandler));
        Make("ticketButton/Icon", typeof(tk2dSprite));
        Make("ticketButton/Value", typeof(tk2dTextMesh));
        Make("BoostSpeedUp/buildingIcon", typeof(tk2dSprite));
        Make("BoostSpeedUp/timeTextInTicketDialog/bar", typeof(barHandler));
        Make("BoostSpeedUp/timeTextInTicketDialog", typeof(tk2dTextMesh), typeof(TicketDialogTimerHandler));
        gm.GetComponent<RewardManager>().timeTicketDialogPositioner = Tickets("BoostSpeedUp/tickets").gameObject;
        EngineHost.RegisterPrefab("BoostFire", Prefab("BoostFire", typeof(ParticleSystem), typeof(BoostBuildingHandler)));
    }

    // A sign above the building, tapped through its collider.
    static void Bulb(GameObject building)
    {
        GameObject bulb = Make(building.name + "/bulb", typeof(SpriteRenderer), typeof(ParticleSystem), typeof(collect_handler), typeof(BoxCollider2D));
        bulb.GetComponent<collect_handler>().ps = bulb.GetComponent<ParticleSystem>();
        bulb.GetComponent<BoxCollider2D>().size = new Vector2(8, 8);
        bulb.transform.localPosition = new Vector3(0, 30, -1);
    }

    // A list of time tickets at the path, showing the ticket button for each.
    static TicketDisplayHandler Tickets(string path)
    {
        TicketDisplayHandler tickets = Make(path, typeof(TicketDisplayHandler)).GetComponent<TicketDisplayHandler>();
        tickets.ticketPrefab = ticketButton;
        return tickets;
    }
}
