// The first scene's battle: the matchmaking panel and its opponent, the clouds, the battle HUD, the launchers and
// their shots, the end and league dialogs, and the battle lists, as blank placeholders with the game's components.
using System;
using UnityEngine;

public static partial class FirstScene
{
    static void Battle(GameManager gm)
    {
        BattleManager battle = gm.GetComponent<BattleManager>();
        WeaponManager weapons = gm.GetComponent<WeaponManager>();
        gm.cameraSetting.centerTransform = Make("Main Camera/center").transform;
        cloudHandler clouds = Make("AbbrDelimator", typeof(cloudHandler)).GetComponent<cloudHandler>();
        clouds.hole = Make("AbbrDelimator/hole", typeof(Animator));
        clouds.abr = Make("AbbrDelimator/abr", typeof(Animator), typeof(ParticleSystem));
        // The matchmaking panel: the opponent's data, league and avatar, and the weapons to take.
        attackDataUiHandler op = Make("AttackPanel/opponent", typeof(attackDataUiHandler)).GetComponent<attackDataUiHandler>();
        op.opLevel = Text("AttackPanel/opponent/level");
        op.opName = Text("AttackPanel/opponent/name");
        op.opWinRat = Text("AttackPanel/opponent/win");
        op.opLosRat = Text("AttackPanel/opponent/lose");
        op.opWood = Text("AttackPanel/opponent/wood");
        op.opStone = Text("AttackPanel/opponent/stone");
        op.opMetal = Text("AttackPanel/opponent/metal");
        op.opRedDiamond = Text("AttackPanel/opponent/redDiamond");
        op.opBlueDiamond = Text("AttackPanel/opponent/blueDiamond");
        gm.atdata = op;
        Make("AttackPanel/oponentLeagueSprite", typeof(tk2dSprite));
        Make("AttackPanel/avatarInMatchMakingSprite", typeof(tk2dSprite));
        Make("AttackPanel/listScroll", typeof(tk2dUIScrollableArea));
        Make("AttackPanel/listScroll/AvailableListWeapons");

        // The battle's HUD: the launcher's place and bounds, the sling's bands and touch points, and the battle panel
        // with its weapon list (and the button WeaponManager copies), the loot counters and the percent with its stars.
        // The launcher's place starts on the left tower, where checkForShield puts it; the side buttons move it.
        Make("throwerPos").transform.position = new Vector3(-327f, 90.7f, 0);
        Make("leftPositionAttack", typeof(tk2dSlicedSprite), typeof(BoxCollider), typeof(towerClearHandler));
        Make("rightPositionAttack", typeof(tk2dSlicedSprite), typeof(BoxCollider), typeof(towerClearHandler));
        Make("Kesh1", typeof(LineRenderer));
        Make("Kesh2", typeof(LineRenderer));
        Make("TouchPoint", typeof(positionHandler));
        Make("TouchPoint (1)", typeof(positionHandler));
        Dialog("BattlePanel");
        Make("BattlePanel/weaponScroll", typeof(tk2dUIScrollableArea));
        Make("BattlePanel/weaponScroll/WeponListPosition");
        weapons.weaponButtonTemplate = Prefab("weaponButton", typeof(tk2dSprite), typeof(BoxCollider), typeof(BattleWeaponButtonHandler));
        Make("weaponButton/level", typeof(tk2dTextMesh));
        Make("weaponButton/count", typeof(tk2dTextMesh));
        Make("BattlePanel/battlePercanteText", typeof(tk2dTextMesh));
        gm.starsInBattle = new GameObject[3];
        for (int i = 0; i < 3; i++)
            gm.starsInBattle[i] = Make("BattlePanel/battlePercanteText/star" + i, typeof(tk2dSprite));
        battle.goldUi = Make("BattlePanel/gold");
        battle.oilUi = Make("BattlePanel/oil");
        foreach (string text in new[] { "gold/battleGoldText", "gold/battleGoldAvailableText", "oil/battleOilText", "oil/battleOilAvailableText" })
            Make("BattlePanel/" + text, typeof(tk2dTextMesh));

        // The launchers (WeaponManager.throwers: 0 sling, 1 fanar, 2 spear sling, 3 bow, 4 missile, 5 multi), each with
        // its launcher "Bow" (pressed and pulled back through its collider, a trigger that the shot leaves through) and
        // pivot, and a shot a weapon type, with the physics the weapon's level sets.
        weapons.ShootingObjects = new GameObject[21];
        for (int i = 0; i < weapons.ShootingObjects.Length; i++)
        {
            GameObject shot = Prefab("shot" + i, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(WeaponLevelManager), typeof(AutoShoot), typeof(Damager));
            shot.tag = "bullet";
            shot.GetComponent<Damager>().colideVelocityRelated = true;
            weapons.ShootingObjects[i] = shot;
        }
        // The dynamite, the fire bomb and the fire spray explode, within their second collider, a trigger.
        foreach (int i in new[] { 3, 12, 18 })
        {
            weapons.ShootingObjects[i].AddComponent<CircleCollider2D>().isTrigger = true;
            weapons.ShootingObjects[i].AddComponent<exploder>();
        }
        Type[] launchers = { typeof(DragAndShootKesh), typeof(dragAndShootFanar), typeof(DragAndShootKesh), typeof(DragAndShoot), typeof(DragAndShoot), typeof(DragAndShootMulty) };
        weapons.throwers = new GameObject[launchers.Length];
        for (int i = 0; i < launchers.Length; i++)
        {
            GameObject thrower = Prefab("thrower" + i);
            thrower.tag = "thrower";
            GameObject launcher = Make("thrower" + i + "/Bow", launchers[i], typeof(LineRenderer), typeof(CircleCollider2D));
            launcher.GetComponent<CircleCollider2D>().radius = 5;
            launcher.GetComponent<CircleCollider2D>().isTrigger = true;
            Transform pivot = Make("thrower" + i + "/Bow/pivot").transform;
            pivot.localPosition = new Vector3(0, 2, 0);
            if (launcher.GetComponent<DragAndShootKesh>() != null)
            {
                launcher.GetComponent<DragAndShootKesh>().pivot = pivot.gameObject;
                launcher.GetComponent<DragAndShootKesh>().Shootingpivot = pivot;
            }
            if (launcher.GetComponent<DragAndShoot>() != null)
                launcher.GetComponent<DragAndShoot>().Shootingpivot = pivot;
            if (launcher.GetComponent<DragAndShootMulty>() != null)
                launcher.GetComponent<DragAndShootMulty>().Shootingpivot = pivot;
            if (launcher.GetComponent<dragAndShootFanar>() != null)
            {
                dragAndShootFanar fanar = launcher.GetComponent<dragAndShootFanar>();
                fanar.Shootingpivot = fanar.Instantiatepivot = fanar.aimingPivot = pivot;
                fanar.lool = Make("thrower" + i + "/Bow/lool");
            }
            weapons.throwers[i] = thrower;
        }

        // The battle's win and defeat dialogs, with what they show, and the league-up dialog.
        battle.winDialog = EndDialog("WinDialog", typeof(WinDialogHandler));
        battle.defeatDialog = EndDialog("DefeatDialog", typeof(DefeatDialogHandler));
        WinDialogHandler win = battle.winDialog.GetComponent<WinDialogHandler>();
        win.star1 = Make("WinDialog/star1");
        win.star2 = Make("WinDialog/star2");
        win.star3 = Make("WinDialog/star3");
        // The stars are hidden until the dialog lands as many as the battle won.
        foreach (GameObject star in new[] { win.star1, win.star2, win.star3 })
            star.SetActive(false);
        win.shieldAnimator = win.sword31Animator = win.sword32Animator = win.sword21Animator = win.sword22Animator = win.sword11Animator = win.sword12Animator =
            Make("WinDialog/shield", typeof(Animator)).GetComponent<Animator>();
        Make("WinDialog/paper/Content/Achievements/shardChest/chest");
        Make("WinDialog/paper/Content/Achievements/attackChest/sprite", typeof(tk2dSprite));
        Make("WinDialog/paper/Content/Achievements/attackChest/Fill Bar", typeof(SpriteRenderer));
        foreach (string text in new[] { "attackChest/coolDown", "attackChest/stars_count/stars_gained" })
            Make("WinDialog/paper/Content/Achievements/" + text, typeof(tk2dTextMesh));
        Make("WinDialog/paper/Content/League Achievements/league_logo", typeof(tk2dSprite));
        foreach (string text in new[] { "Gold/league_gold_gained", "Oil/league_oil_gained" })
            Make("WinDialog/paper/Content/League Achievements/" + text, typeof(tk2dTextMesh));
        battle.leagueUpDialog = Prefab("leagueUpDialog", typeof(positionHandler), typeof(AudioSource), typeof(LeagueUpgradeDialogHandler));
        Text("leagueUpDialog/Frame/league_name");
        Make("leagueUpDialog/Frame", typeof(Animator));
        Make("leagueUpDialog/Frame/Logos/logo_old", typeof(tk2dSlicedSprite));
        Make("leagueUpDialog/Frame/update/update");
        battle.leagueUpDialog.GetComponent<LeagueUpgradeDialogHandler>().newLeagueLogo = Make("leagueUpDialog/Frame/Logos/logo_new");
        Make("leagueUpDialog/Frame/Logos/logo_new/logo", typeof(tk2dSlicedSprite));

        // The messages dialog's tabs, in the order tabManager counts them, and the attack and defence list rows.
        foreach (string tab in new[] { "messages", "attacks", "defences", "news" })
            Make("messagesDialog/tabs/" + tab, typeof(tk2dSprite), typeof(MeshRenderer), typeof(tabManager));
        gm.messagesBoardAttackMessageItem = BattleListItem("attackItem");
        gm.messagesBoardDefenceMessageItem = BattleListItem("defenceItem");
    }

    // An end dialog prefab with the counters both dialogs fill.
    static GameObject EndDialog(string name, Type handler)
    {
        GameObject dialog = Prefab(name, typeof(positionHandler), handler);
        foreach (string counter in new[] { "Container/gold_gained", "Container/percent", "Container2/oil_gained", "Container3/cup_gained" })
            Make(name + "/paper/Content/Achievements/" + counter, typeof(tk2dTextMesh));
        return dialog;
    }

    // A row of the battle lists: what initiateDefenceMessageBoard fills.
    static GameObject BattleListItem(string name)
    {
        GameObject item = Prefab(name);
        Make(name + "/background", typeof(tk2dSlicedSprite));
        foreach (string text in new[] { "battleReportNickName", "time", "defend_gold", "defend_oil", "defend_rate" })
            Text(name + "/" + text);
        Make(name + "/avatar", typeof(tk2dSprite));
        // The button's value until a defence row gives it its battle: -1, nothing to revenge.
        Make(name + "/revangeButton", typeof(tk2dSlicedSprite), typeof(revangeButtonHandler)).GetComponent<revangeButtonHandler>().battleId = -1;
        Text(name + "/defend_percent");
        for (int i = 0; i < 3; i++)
            Make(name + "/defend_percent/star" + i, typeof(tk2dSprite));
        return item;
    }
}
