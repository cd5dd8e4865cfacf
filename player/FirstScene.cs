// The start: what Unity does when the game's first scene loads. Scenes and prefabs are not written here: the
// objects the jobs find by name, load by path or reach through inspector fields are blank placeholders that carry
// the game's own components, created inactive and then activated together, so that every Awake runs after the
// scene is built. The start path's objects are here; each area's are in the FirstScene.*.cs files beside it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class FirstScene
{
    static readonly List<GameObject> roots = new List<GameObject>();
    static bool building;

    public static GameObject Build()
    {
        roots.Clear();
        building = true;
        GameObject gmObject = Root("GameManager", typeof(GameManager), typeof(WebSocketManager), typeof(PatchManager),
            typeof(Scheduler), typeof(LanguageManager), typeof(RewardManager), typeof(WeaponManager),
            typeof(LabManager), typeof(BattleManager), typeof(WorkerManager), typeof(TutorialManager),
            typeof(BlockManager), typeof(VideoAdHandler));
        gmObject.tag = "GameManager";
        // The scene's value: the older tutorial flow (TutorialManager) is off; the phase-one tutorial (TutorialHandler)
        // runs instead, and normal play checks for noTutorial.
        gmObject.GetComponent<TutorialManager>().state = TutorialManager.TutorialState.noTutorial;
        GameManager gm = gmObject.GetComponent<GameManager>();
        // The scene's value: no building is selected (what Start sets too; the old scene's buildings read it as they
        // are unloaded after a reload).
        gm.selectedBuildingName = BuildingHandler.BuildingTypes.none;

        GameObject mainCamera = Make("Main Camera", typeof(Camera), typeof(tk2dCamera), typeof(panCamera), typeof(AudioSource), typeof(soundHandler));
        mainCamera.tag = "MainCamera";
        // The town in view, as the tutorial's camera moves show it.
        mainCamera.transform.position = new Vector3(140f, 75f, -300f);
        // It draws every layer but the VIP dialog's (8), which vipCam draws.
        mainCamera.GetComponent<Camera>().cullingMask = ~(1 << 8);
        // panCamera's own inspector value: a drag pans the town (the sling and the tutorial turn it off and on).
        mainCamera.GetComponent<panCamera>().enabled = true;
        mainCamera.GetComponent<soundHandler>().ambient = mainCamera.GetComponent<AudioSource>();
        mainCamera.GetComponent<soundHandler>().effect = mainCamera.AddComponent<AudioSource>();
        // The UI camera draws the UI layer (5) only.
        Camera uiCam = Make("UICam", typeof(Camera)).GetComponent<Camera>();
        uiCam.depth = 1;
        uiCam.cullingMask = 1 << 5;
        Make("UICam/village_ui_components/hudbl/build (1)");
        foreach (string panel in new[] { "hudtl", "hudtr", "hudbr", "hudbl" })
            Make("UICam/village_ui_components/" + panel, typeof(positionHandler), typeof(ui_availibility_handler));
        foreach (string panel in new[] { "panel", "historyDialog", "CastleArrow" })
            Make(panel, typeof(positionHandler), typeof(ui_availibility_handler));
        Make("AttackPanel/nextOpButton");
        Make("EditBar/buttons");
        Make("EditBar", typeof(editBarHandler)).GetComponent<editBarHandler>().frame = Make("EditBar/frame");
        Make("xp_bar_fill_parent", typeof(xpBarFillHandler));
        Make("grid/fine", typeof(tk2dTiledSprite));
        Make("grid", typeof(tk2dTiledSprite));
        Make("toastMessage", typeof(positionHandler), typeof(toastHandler));
        Make("InterfaceManager", typeof(displayMenu), typeof(dotSystemMaker));
        // The lab dialog and its button prefab, one button per weapon and material.
        Make("LabDialog/lab/InLabContent");
        LabHandler lab = Make("LabDialog/lab", typeof(tk2dUIScrollableArea), typeof(LabHandler)).GetComponent<LabHandler>();
        lab.weapoonButtonPrefab = Prefab("labButton", typeof(tk2dSprite), typeof(LabUpdateButtonHandler));
        foreach (string part in new[] { "level", "flesh", "price" })
            Make("labButton/" + part, typeof(tk2dTextMesh));
        Make("labButton/levelBack");
        Make("labButton/icon", typeof(tk2dSprite));
        Make("goldPrice");
        Make("labInfoPosition");
        Make("gemToFinishWeaponGemText", typeof(tk2dTextMesh));
        Make("gemToFinishWeaponParent");
        Make("startMakeWeponsButton");
        // The barracks queue's slots and its button prefab: the weapon list shows a running queue.
        for (int i = 0; i < 7; i++)
            Make("slotsHost/slot" + i);
        gmObject.GetComponent<WeaponManager>().weaponQueueButtonTemplate = Prefab("weaponQueueButton", typeof(tk2dSprite), typeof(BoxCollider), typeof(weaponQeueButtonHandler));
        Make("weaponQueueButton/count", typeof(tk2dTextMesh));
        Make("ammoSpace", typeof(tk2dTextMesh));
        Make("weaponsBar", typeof(barHandler));
        Make("weaponsTimerText", typeof(tk2dTextMesh));
        Make("labTimerText", typeof(tk2dTextMesh));
        Make("labBar", typeof(barHandler));
        Make("gemToFinishLab/gemToFinishLabGemText", typeof(tk2dTextMesh));
        Make("inLabSlot", typeof(tk2dSprite));
        foreach (string box in new[] { "GoldCheckBox", "OilCheckBox", "BoostCheckBox", "TimeCheckBox" })
        {
            Make(box + "/box", typeof(CheckBoxHandler));
            Make(box + "/box/tick");
        }
        Make("shardsToRewardChest/chest", typeof(Animator));
        Make("attackChestInProfile/stars_count/stars_gained", typeof(tk2dTextMesh));
        Make("attackChestInProfile/Fill Bar", typeof(SpriteRenderer));
        Make("attackChestInProfile/sprite", typeof(tk2dSprite));
        Make("attackChestInProfile/coolDown", typeof(tk2dTextMesh));
        Make("avatarInProfile", typeof(tk2dSprite));
        // The profile dialog's values, in the order UpdateProfileDialog fills them.
        string[] profile = { "level", "xp", "loot", "rating", "inviteCode", "email", "defences", "attacks", "games", "nickname" };
        Make("profileDialog", typeof(profileDialogHandler)).GetComponent<profileDialogHandler>().valTextMeshs = Array.ConvertAll(profile, v => Text("profileDialog/" + v));
        Make("avatarInHUD", typeof(tk2dSprite));
        Make("lootGold", typeof(tk2dTextMesh));
        Make("lootOil", typeof(tk2dTextMesh));
        Make("weightText", typeof(tk2dTextMesh));
        Make("leagueTotalIcon", typeof(tk2dSprite));
        foreach (string dialog in new[] { "gemAndXpDialog", "loadingDialog" })
            Make(dialog, typeof(positionHandler), typeof(toastHandler));
        Make("serverMaintain", typeof(positionHandler), typeof(ui_availibility_handler));
        Make("serverMaintain/text", typeof(tk2dTextMesh));

        // The inspector fields the start path reads.
        gm.cameraSetting = Find("Main Camera").GetComponent<panCamera>();
        gm.splash = Make("splash", typeof(splashHandler));
        Make("splash/splash_bar", typeof(barHandler));
        gm.UICam = Find("UICam").GetComponent<Camera>();
        gm.gemToast = Make("gemToast", typeof(positionHandler), typeof(toastHandler));
        gm.goldToast = Make("goldToast", typeof(positionHandler), typeof(toastHandler));
        gm.internetToast = Make("internetToast", typeof(positionHandler), typeof(ui_availibility_handler));
        gm.internetTempToast = Make("internetTempToast", typeof(positionHandler), typeof(ui_availibility_handler));
        // The month's daily login gifts: a slot a day, with its condition text and label sprite.
        RewardManager rewards = gmObject.GetComponent<RewardManager>();
        rewards.rewardDialog = Make("rewardDialog");
        for (int i = 0; i < 31; i++)
        {
            string day = "rewardDialog/day" + i;
            Make(day + "/condition", typeof(tk2dTextMesh));
            Make(day + "/label", typeof(tk2dSprite));
            Make(day + "/multiplier", typeof(tk2dTextMesh));
            Make(day + "/tick");
            Make(day + "/glow");
            Make(day + "/shade", typeof(tk2dSprite));
            Make(day, typeof(MonthDailyLoginGiftHandler));
        }
        gmObject.GetComponent<RewardManager>().nextLoginRewardObject = Text("nextLoginRewardText").gameObject;
        dotSystemMaker dots = Find("InterfaceManager").GetComponent<dotSystemMaker>();
        // The scene's dot spacing: 5 units, the grid step that buildings snap to and dotSelectionManager and the block
        // grid count.
        dots.xPadding = dots.yPadding = 5f;
        dots.dot = EngineHost.CreatePrefab("dot");
        dots.dot.tag = "dot";
        dots.dot.AddComponent<SpriteRenderer>();
        dots.dot.AddComponent<dotTouch>();
        dots.dot.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
        dots.dotsParent = Make("dots");
        dots.neshangar = Make("neshangar");
        gm.goldText = Text("goldText");
        gm.oilText = Text("oilText");
        gm.gemText = Text("gemText");
        gm.levelText = Text("levelText");
        gm.ratingText = Text("ratingText");
        gm.nameText = Text("nameText");
        gm.goldForMatchMakingText = Text("goldForMatchMakingText");
        gm.goldForMatchMakingText2 = Text("goldForMatchMakingText2");
        gm.attackTimerText = Text("attackTimerText");
        gm.battleTimerText = Text("battleTimerText");
        gm.sd = Make("sd", typeof(StaticData)).GetComponent<StaticData>();
        gm.displayMenu = Find("InterfaceManager").GetComponent<displayMenu>();
        gm.questButton = Make("questButton");
        gm.toth = Make("ToutorialHandler", typeof(ToutorialHandler)).GetComponent<ToutorialHandler>();
        gm.barracksObj = new GameObject[2];
        gm.oilBarracksObj = new GameObject[2];
        // A building prefab for each level, as the game's prefab arrays hold them, with its footprint's width and height.
        gm.townHallPrefabs = Buildings("TownHall", BuildingHandler.BuildingTypes.townHall, 10, 40, 40);
        gm.BarracksPrefabs = Buildings("Barracks", BuildingHandler.BuildingTypes.barracks, 8, 40, 35);
        gm.oilBarracksPrefabs = Buildings("OilBarracks", BuildingHandler.BuildingTypes.oilBarracks, 8, 40, 35);
        gm.labPrefabs = Buildings("Lab", BuildingHandler.BuildingTypes.lab, 8, 25, 25);
        gm.armoryPrefabs = Buildings("Armory", BuildingHandler.BuildingTypes.armory, 10, 25, 25);
        gm.inventoryPrefabs = Buildings("Inventory", BuildingHandler.BuildingTypes.inventory, 10, 40, 35);
        gm.minePrefabs = Buildings("GoldMine", BuildingHandler.BuildingTypes.goldMine, 12, 25, 25);
        gm.drillPrefabs = Buildings("OilDrill", BuildingHandler.BuildingTypes.oilDrill, 12, 25, 25);
        gm.storagePrefabs = Buildings("GoldStorage", BuildingHandler.BuildingTypes.goldStorage, 10, 25, 25);
        gm.oilStoragePrefabs = Buildings("OilStorage", BuildingHandler.BuildingTypes.oilStorage, 10, 25, 25);
        EngineHost.RegisterPrefab("Bar", Prefab("Bar", typeof(barHandler)));

        gmObject.GetComponent<WorkerManager>().workerText = Text("workerText").gameObject;
        // The forge: its table, the block lists the profile fills, and their list item and title row prefabs.
        foreach (string part in new[] { "Block", "Battery", "Charge" })
            Make("Forgery/ForgingTable/Baked Block/" + part, typeof(tk2dSprite), typeof(SpriteRenderer));
        Make("Forgery/ForgingTable/Raw Block/Battery", typeof(SpriteRenderer));
        Make("Forgery/ForgingTable/AuraModular");
        BlockForgeHandler forge = Make("Forgery", typeof(BlockForgeHandler)).GetComponent<BlockForgeHandler>();
        forge.blockListItem = Prefab("blockListItem", typeof(tk2dSprite), typeof(selectBlockHandler));
        Make("blockListItem/level", typeof(tk2dTextMesh));
        Make("BlockUpgradeScroll", typeof(tk2dUIScrollableArea));
        Make("BlockUpgradeScroll/BlockUpgradeList");
        Make("BlockScroll", typeof(tk2dUIScrollableArea));
        Make("BlockScroll/BlockPlacementPos");
        EngineHost.RegisterPrefab("titleRow", Prefab("titleRow"));
        Make("titleRow/text", typeof(tk2dTextMesh));
        EngineHost.RegisterPrefab("shardInfoButtonInArmoryList", Prefab("shardInfoButtonInArmoryList", typeof(BoxCollider), typeof(weaponInfoButtonHandler)));
        Make("MissionsDialog", typeof(MissionsHandler));
        Make("vipDialogHolder", typeof(VIPDialogHandler));
        Make("Managers", typeof(dotSelectionManager)).GetComponent<dotSelectionManager>().neshangar = Find("neshangar");
        Make("soomlaInitialHolder", typeof(soomlaInitialHolder));
        Make("gold_bar", typeof(barHandler));
        Make("oil_bar", typeof(barHandler));
        Make("inputDialog/TextInputBox/DisplayText", typeof(tk2dTextMesh));
        Make("inputDialog/message", typeof(tk2dTextMesh));
        Make("inputDialog", typeof(positionHandler), typeof(ui_availibility_handler), typeof(InputDialogHandler));
        Make("MissionsDialog/Points/pointChestHolder/Points Bar/progress_description (1)", typeof(tk2dTextMesh));
        Make("MissionsDialog/Points/pointChestHolder/Points Bar", typeof(barHandler));
        Make("MissionsDialog/Points/pointChestHolder/full");
        foreach (string part in new[] { "qtext", "qbtn/qbtntext" })
            Make("Quest Handler/QuestDialog/Scrollable/Quest Holder/quest/" + part, typeof(tk2dTextMesh));
        Make("Quest Handler/QuestDialog/Scrollable/Quest Holder/quest/qbtn/glow");
        Make("Quest Handler/QuestDialog/Scrollable/Quest Holder/quest/qbtn", typeof(tk2dSprite), typeof(BoxCollider));
        Make("Quest Handler/QuestDialog/Scrollable/Quest Holder/quest", typeof(tk2dSlicedSprite));
        Make("Quest Handler", typeof(positionHandler), typeof(ui_availibility_handler), typeof(QuestHandler));
        Make("AttackPanel/cancelButton", typeof(matchMakingButtonHandler));
        Make("AttackPanel", typeof(positionHandler), typeof(ui_availibility_handler));
        Make("messagesScroll", typeof(tk2dUIScrollableArea));
        gm.messagesPos = Make("messagesScroll/messagesPos").transform;
        gm.ach = Make("Achievments", typeof(AchievmentHandler)).GetComponent<AchievmentHandler>();
        Make("achivScroll", typeof(tk2dUIScrollableArea));
        gm.ach.achivPos = Make("achivScroll/achivPos").transform;
        gm.ach.achivRow = Prefab("achivRow");
        foreach (string part in new[] { "title", "text", "gem", "xp_text" })
            Make("achivRow/" + part, typeof(tk2dTextMesh));
        Make("achivRow/claim/claim_text", typeof(tk2dTextMesh));
        Make("achivRow/claim", typeof(tk2dSlicedSprite), typeof(achievmentClaimButton));
        foreach (string star in new[] { "star1", "star2", "star3" })
            Make("achivRow/" + star, typeof(tk2dSprite));
        // A plank prefab for each material (wood, stone, metal, blue diamond, red diamond), and where the castle stands.
        Type[] levelManagers = { typeof(woodLevelManager), typeof(stoneLevelManager), typeof(metalLevelManager), typeof(blueDiamondLevelManager), typeof(redDiamondLevelManager) };
        // Shots hit a plank's own collider; a tap on a plank hits its child tagged "ellision", in front of the dots it lies on.
        for (int m = 0; m < levelManagers.Length; m++)
        {
            gm.materials.Add(Prefab("Plunk" + m, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(woodSelfManager), typeof(wood_health_manager), typeof(woodSelectManager), levelManagers[m]));
            GameObject ellision = Make("Plunk" + m + "/ellision", typeof(BoxCollider));
            ellision.tag = "ellision";
            ellision.GetComponent<BoxCollider>().center = new Vector3(0, 0, -1);
        }
        gm.towerParent = Make("tower");
        gm.towerParent.tag = "tower";
        Town(gm);
        Army(gm);
        Castle(gm);
        Battle(gm);
        Rewards(gm);
        Shop(gm);
        Tutorial(gm);
        building = false;
        foreach (GameObject r in roots) r.SetActive(true);
        return gmObject;
    }

    static GameObject Root(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(!building);
        foreach (Type t in components) go.AddComponent(t);
        roots.Add(go);
        return go;
    }

    static GameObject[] Buildings(string name, BuildingHandler.BuildingTypes type, int lastLevel, float width, float height)
    {
        var prefabs = new GameObject[lastLevel + 1];
        for (int level = 0; level <= lastLevel; level++)
        {
            GameObject b = Prefab(name + level);
            b.tag = "building";
            Make(b.name + "/selectorator", typeof(tk2dSprite), typeof(selectoratorHandler));
            b.AddComponent<chest_health_manager>().Building = true;
            // The collider a tap hits, which the tutorial switches off and on: the footprint, standing on the building's position.
            b.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-width / 2, 0), new Vector2(width / 2, 0), new Vector2(width / 2, height), new Vector2(-width / 2, height) };
            b.AddComponent<BuildingHandler>().type = type;
            prefabs[level] = b;
        }
        return prefabs;
    }

    // A prefab: outside the scene, reached by Make through its name like a root.
    static GameObject Prefab(string name, params Type[] components)
    {
        GameObject go = EngineHost.CreatePrefab(name);
        foreach (Type t in components) go.AddComponent(t);
        roots.Add(go);
        return go;
    }

    static GameObject Find(string name)
    {
        return roots.Find(r => r.name == name && r != null);
    }

    // The object at a path like "a/b/c", made with its parents where missing, with the components it lacks on the last one.
    static GameObject Make(string path, params Type[] components)
    {
        string[] names = path.Split('/');
        GameObject go = Find(names[0]) ?? Root(names[0]);
        for (int i = 1; i < names.Length; i++)
        {
            Transform child = go.transform.Find(names[i]);
            if (child == null)
            {
                child = new GameObject(names[i]).transform;
                child.SetParent(go.transform);
            }
            go = child.gameObject;
        }
        foreach (Type t in components)
            if (go.GetComponent(t) == null) go.AddComponent(t);
        return go;
    }

    // A dialog, moved on and off screen through its ui_availibility_handler, with more components.
    static GameObject Dialog(string path, params Type[] more)
    {
        Make(path, typeof(positionHandler), typeof(ui_availibility_handler));
        return Make(path, more);
    }

    // A prefab the game loads by path (Resources.Load), registered under it.
    static GameObject Loaded(string path, params Type[] components)
    {
        GameObject prefab = Prefab(path.Substring(path.LastIndexOf('/') + 1), components);
        EngineHost.RegisterPrefab(path, prefab);
        return prefab;
    }

    static tk2dTextMesh Text(string name)
    {
        return Make(name, typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>();
    }
}
