/*
 * Drives the game client against the server that GameRun holds. Each test seeds one player through
 * a setup action, reaches the city and then sends the messages the player's buttons send. It then
 * checks the client's WeaponManager and LabManager on one side and the server's PlayerState, read
 * through OnServer, on the other. The helpers find scene objects by name or tag, so they work only
 * once the dialog that holds those objects is open.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The army and lab jobs: the weapon list, the barracks' build queue (finished with gems or
/// cancelled) and lab research (finished with gems or a time ticket), each entered as the
/// player's button would.
/// </summary>
public class ArmyTests
{
    /// <summary>
    /// Queue entries with server type 11 add to this weapon's count, so t = 11 in the setups below
    /// means granite.
    /// </summary>
    const WeaponManager.WeaponType Granite = WeaponManager.WeaponType.granite;

    /// <summary>
    /// Starts the game for a device the server already knows, its player set up by the given
    /// action (the state a player who built a barracks or a lab would have), named, so no
    /// nickname dialog keeps the town from taps.
    /// </summary>
    static GameRun Start(Action<ServerState, PlayerState> setup)
    {
        var run = new GameRun("#8");
        run.Registered((s, p) => { p.NickName = "Builder"; setup(s, p); });
        run.ReachCity();
        // The tests read counts and levels as soon as Start returns, so this waits until the
        // weapon list has reached the client.
        run.RunUntil(() => WeaponManager.Instance.weaponsInventory.Count > 0);
        run.Run(0.2);
        return run;
    }

    static void Barracks(ServerState s, PlayerState p)
    {
        s.AddBuilding(p, BuildingHandler.BuildingTypes.barracks, 1518);
    }

    static void Lab(ServerState s, PlayerState p)
    {
        // Every Lab setup also has a barracks, so tests built on Lab can use the barracks queue as
        // well.
        Barracks(s, p);
        s.AddBuilding(p, BuildingHandler.BuildingTypes.lab, 45 * 46);
    }

    /// <summary>Taps the lab, then its menu's lab button, as a player opens the lab.</summary>
    static void OpenLab(GameRun run)
    {
        BuildingsTests.Touch(run.Game.labObj);
        run.Run(0.2);
        GameObject.Find("SpellButton(Clone)").SendMessage("showLabMenu");
        // A lab dialog that failed to open stops the test here, before Research looks for its
        // buttons.
        Assert.Equal(0.5f, GameObject.Find("LabDialog").GetComponent<ui_availibility_handler>().totalY);
    }

    static string Toast()
    {
        // An empty string means no toast is showing; the tests compare against it to tell success
        // from a refusal.
        return GameObject.Find("toastMessage/text").GetComponent<tk2dTextMesh>().text;
    }

    static int Count(PlayerState p, WeaponManager.WeaponType type)
    {
        // The client's weapon type is mapped to the server's number before matching t; First
        // throws if the player has no entry for it.
        return p.Weapons.First(w => w.t == WeaponManager.getWeaponTypeForServer(type)).c;
    }

    /// <summary>Taps a weapon's build button in the open barracks dialog.</summary>
    static void TapBuild(WeaponManager.WeaponType type)
    {
        // First throws when no button of that type exists, so showBarracksDialog must have run
        // before this.
        GameObject.FindGameObjectsWithTag("buildingWeaponButtons").First(b => b.GetComponent<makeWeaponButtonHandler>().type == type).SendMessage("AddThisToBuildList");
    }

    /// <summary>Taps a lab item, then the lab's update button.</summary>
    static void Research(string name)
    {
        // The item is picked before the update button is pressed; First throws if no lab item has
        // that wepName.
        GameObject.Find("InLabContent").GetComponentsInChildren<LabUpdateButtonHandler>().First(b => b.wepName == name).onClickMethod();
        GameObject.Find("inLabTotalUpdateButton").GetComponent<LabUpdateButtonHandler>().updateOnClick();
    }

    [Fact]
    public void WeaponListFillsInventoryLevelsQueueAndResearch()
    {
        using (var run = Start((s, p) =>
        {
            Lab(s, p);
            // Weapons[0] is granite and Weapons[1] is giantArrow, as the assertions below read
            // them.
            p.Weapons[0].l = 2;
            p.Weapons[1].c = 4;
            p.Weapons[0].u = true;
            p.WeaponUpgradeStart = ServerState.Now();
            // Times are in milliseconds, so 600000 is ten minutes and reads back as about 600 s on
            // the lab timer.
            p.WeaponUpgradeEnd = p.WeaponUpgradeStart + 600000;
            // Server type 12 shows on the client as giantArrow, with a count of two.
            p.WeaponQueue.Add(new Weapon { t = 12, c = 2 });
            p.BuildingWeaponEnd = ServerState.Now() + 100000;
        }))
        {
            WeaponManager weapons = WeaponManager.Instance;
            // Granite keeps the 10 a new player has, and only the arrow's count was set.
            Assert.Equal(10, weapons.getWeaponCountInInventory(Granite));
            Assert.Equal(4, weapons.getWeaponCountInInventory(WeaponManager.WeaponType.giantArrow));
            Assert.Equal(2, weapons.getWeaponLevel(Granite));
            Assert.Equal(1, weapons.getWeaponLevel(WeaponManager.WeaponType.laser));
            Assert.Equal(WeaponManager.WeaponType.giantArrow, weapons.buildQueue[0].Single().Item1);
            Assert.Equal(2, weapons.buildQueue[0][0].Item2);
            // 100000 ms were set, less the time spent reaching the city, which gives this range in
            // seconds.
            Assert.InRange(weapons.buildTimers[0], 50, 100);
            Assert.True(LabManager.Instance.labOnTheGo);
            Assert.Equal(Granite, LabManager.Instance.updatingWeapon);
            Assert.InRange(LabManager.Instance.timerTickInSeconds, 580, 602);
        }
    }

    [Fact]
    public void BarracksBuildsQueuedWeaponsWhenTheirTimeRuns()
    {
        using (var run = Start(Barracks))
        {
            int gold = run.Game.currentGold;
            run.Game.displayMenu.showBarracksDialog();
            for (int i = 0; i < 3; i++)
                TapBuild(Granite);
            // Each tap is sent on its own, so the wait lasts until the server holds all three and
            // the client's timer has started.
            run.RunUntil(() => run.OnServer(p => p.WeaponQueue.Sum(q => q.c)) == 3 && WeaponManager.Instance.buildTimers[0] > 0);
            Assert.Equal(3, WeaponManager.Instance.buildQueue[0].Single().Item2);
            // Three granites at 20 gold each.
            Assert.Equal(gold - 3 * 20, run.Game.currentGold);
            Assert.Equal(gold - 3 * 20, run.OnServer(p => p.Money));

            // The start button sends the queue as it stands: nothing is added or charged twice.
            GameObject.Find("startMakeWeponsButton").SendMessage("MakeWeaponsList");
            run.Run(1);
            Assert.True(string.IsNullOrEmpty(Toast()));
            Assert.Equal(3, run.OnServer(p => p.WeaponQueue.Single().c));
            Assert.Equal(gold - 3 * 20, run.OnServer(p => p.Money));

            // Moves the game clock 30 s on, which is past the build time of the three granites.
            run.Advance(30);
            Assert.Empty(WeaponManager.Instance.buildQueue[0]);
            // The 10 from the start plus the 3 just built.
            Assert.Equal(13, WeaponManager.Instance.getWeaponCountInInventory(Granite));
            run.Game.StartCoroutine(run.Game.sendGetWeaponsRequest());
            // The server's queue is checked only after the client has asked for the weapons list,
            // and the wait ends once that queue is empty.
            run.RunUntil(() => run.OnServer(p => p.WeaponQueue.Count) == 0);
            Assert.Equal(13, run.OnServer(p => Count(p, Granite)));
        }
    }

    [Fact]
    public void QueueingWithoutEnoughGoldIsPaidWithGemsAndAFullInventoryTakesNoMore()
    {
        // 50 gold pays for one granite with 30 left over; 18 granites bring the inventory close to
        // its 20 places.
        using (var run = Start((s, p) => { Barracks(s, p); p.Money = 50; p.Weapons[0].c = 18; }))
        {
            run.Game.displayMenu.showBarracksDialog();
            TapBuild(Granite);
            // 50 less one granite's 20.
            run.RunUntil(() => run.Game.currentGold == 30);
            // An arrow costs 40 of the 30 left: the gems for the 10 short (2, the price table's
            // first step) pay the rest.
            TapBuild(WeaponManager.WeaponType.giantArrow);
            // Waits until the gem dialog shows a price before pressing its button.
            run.RunUntil(() => !string.IsNullOrEmpty(GameObject.Find("GemDialog/gemButton/label").GetComponent<tk2dTextMesh>().text));
            GameObject.Find("GemDialog").GetComponent<gemDialog>().onGemClicked();
            run.RunUntil(() => run.Game.gemsUsed > 0);
            Assert.Equal(2, run.Game.gemsUsed);
            Assert.Equal(2, run.OnServer(p => p.GemsUsed));
            Assert.Equal(0, run.Game.currentGold);
            Assert.Equal(0, run.OnServer(p => p.Money));

            // 18 granites in the inventory and two weapons queued fill the 20 places.
            TapBuild(Granite);
            // After the refused tap, the client queue still holds a single granite and the server
            // still holds one entry of each weapon.
            run.Run(2.5);
            Assert.Equal(1, WeaponManager.Instance.buildQueue[0].Single(q => q.Item1 == Granite).Item2);
            Assert.Equal(new[] { 1, 1 }, run.OnServer(p => p.WeaponQueue.Select(q => q.c).ToArray()));
        }
    }

    [Fact]
    public void GemsFinishTheWholeQueue()
    {
        using (var run = Start((s, p) =>
        {
            Barracks(s, p);
            p.WeaponQueue.Add(new Weapon { t = 11, c = 3 });
            p.BuildingWeaponEnd = ServerState.Now() + 60000;
        }))
        {
            run.Game.displayMenu.showBarracksDialog();
            // Opens the gem offer for the whole queue, and onGemClicked then pays it.
            GameObject.Find("gemToFinishWeaponParent").SendMessage("GemToFinishWepons");
            GameObject.Find("GemDialog").GetComponent<gemDialog>().onGemClicked();
            run.RunUntil(() => WeaponManager.Instance.buildQueue[0].Count == 0);
            // 10 granites plus the three of type 11 that the gems finished at once.
            Assert.Equal(13, WeaponManager.Instance.getWeaponCountInInventory(Granite));
            Assert.Equal(13, run.OnServer(p => Count(p, Granite)));
            Assert.Empty(run.OnServer(p => p.WeaponQueue));
            // 80 s left: one gem (1 for a minute, 50 for an hour).
            Assert.Equal(1, run.OnServer(p => p.GemsUsed));
            Assert.Equal(1, run.Game.gemsUsed);
        }
    }

    [Fact]
    public void CancellingTheQueueRefundsHalfItsCost()
    {
        using (var run = Start((s, p) =>
        {
            Barracks(s, p);
            p.Money = 1000;
            p.WeaponQueue.Add(new Weapon { t = 11, c = 4 });
            p.BuildingWeaponEnd = ServerState.Now() + 10000;
        }))
        {
            run.Game.displayMenu.showBarracksDialog();
            GameObject.Find("gemToFinishWeaponParent").SendMessage("cancellWeapon");
            GameObject.Find("yesNo").GetComponent<yesNoHandler>().onYesClicked();
            // Half the cost of four granites at 20 each is refunded: 1000 + 4 * 20 / 2 = 1040.
            run.RunUntil(() => run.Game.currentGold == 1040);
            Assert.Equal(1040, run.OnServer(p => p.Money));
            Assert.Empty(run.OnServer(p => p.WeaponQueue));
            // Cancelled weapons are not delivered, so the count stays at 10.
            Assert.Equal(10, run.OnServer(p => Count(p, Granite)));
            run.RunUntil(() => WeaponManager.Instance.buildQueue[0].Count == 0);
        }
    }

    [Fact]
    public void LabResearchesAWeaponAndGemsFinishIt()
    {
        using (var run = Start(Lab))
        {
            int gold = run.Game.currentGold;
            OpenLab(run);
            Research("GRANITE");
            run.RunUntil(() => LabManager.Instance.labOnTheGo);
            // 1000 gold less the VIP level's 1 %.
            Assert.Equal(gold - 990, run.Game.currentGold);
            Assert.Equal(gold - 990, run.OnServer(p => p.Money));
            // Research takes 1800 s, less the time that passed before this check.
            Assert.InRange(LabManager.Instance.timerTickInSeconds, 1795, 1800);
            Assert.True(run.OnServer(p => p.Weapons[0].u));

            GameObject.Find("gemToFinishLab").SendMessage("GemToFinisInLab");
            GameObject.Find("GemDialog").GetComponent<gemDialog>().onGemClicked();
            // The wait needs both the new level and the lab being free, since both follow the
            // server's answer.
            run.RunUntil(() => WeaponManager.Instance.getWeaponLevel(Granite) == 2 && !LabManager.Instance.labOnTheGo);
            Assert.Equal(2, run.OnServer(p => p.Weapons[0].l));
            // About 1800 s left: 25 gems, between 1 for a minute and 50 for an hour.
            Assert.Equal(25, run.OnServer(p => p.GemsUsed));
            Assert.Equal(25, run.Game.gemsUsed);
        }
    }

    /// <summary>The town hall's upgrade to level 3, finished while away, unlocks stone (level 1), whose level 2 a level-2 lab researches.</summary>
    [Fact]
    public void LabResearchesAMaterialAndATimeTicketFinishesIt()
    {
        using (var run = Start((s, p) =>
        {
            Lab(s, p);
            p.OfType(BuildingHandler.BuildingTypes.lab).Single().Level = 2;
            BuildingState hall = p.OfType(BuildingHandler.BuildingTypes.townHall).Single();
            hall.Level = 2;
            // UpgradeEnd set to now means the hall's upgrade is already over when the game starts,
            // which is what unlocks stone.
            hall.UpgradeEnd = ServerState.Now();
            p.Tickets.Add(new Ticket { id = s.NewId(), name = "tkt_t_1h" });
        }))
        {
            int gold = run.Game.currentGold;
            OpenLab(run);
            Research("STONE");
            run.RunUntil(() => LabManager.Instance.labOnTheGo);
            // 5000 less the same VIP 1 % that takes granite's 1000 down to 990.
            Assert.Equal(gold - 4950, run.Game.currentGold);
            // Material index 1 is stone, the same slot that matLevels[1] and MaterialLevels[1] are
            // read from below.
            Assert.Equal(1, run.OnServer(p => p.MaterialUpgrading));

            // The video button sends the same GemToFinisInLab message; the test then uses the
            // ticket handler shown in the lab content.
            GameObject.Find("videoForFinishLab").SendMessage("GemToFinisInLab");
            GameObject.Find("InLabContent").GetComponentInChildren<TimeTicketUseHandler>().useTimeTicket();
            run.RunUntil(() => run.Game.matLevels[1] == 2 && !LabManager.Instance.labOnTheGo);
            Assert.Equal(2, run.OnServer(p => p.MaterialLevels[1]));
            // Once the ticket is used the server removes it, and the client's reward inventory
            // stays empty.
            Assert.Empty(run.OnServer(p => p.Tickets));
            Assert.Empty(RewardManager.Instance.rewardsInventoryList);
        }
    }

    [Fact]
    public void ResearchBeyondTheLabsLevelIsRefused()
    {
        // Granite is already at level 2 while the lab keeps its seeded level, so researching the
        // next level asks more than this lab allows.
        using (var run = Start((s, p) => { Lab(s, p); p.Weapons[0].l = 2; p.OfType(BuildingHandler.BuildingTypes.barracks).Single().Level = 2; }))
        {
            int gold = run.Game.currentGold;
            OpenLab(run);
            Research("GRANITE");
            run.RunUntil(() => Toast() != string.Empty);
            Assert.Equal("The lab's level is too low", Toast());
            Assert.False(LabManager.Instance.labOnTheGo);
            // After the refusal nothing has been charged or marked as upgrading on the server.
            Assert.Equal(gold, run.OnServer(p => p.Money));
            Assert.False(run.OnServer(p => p.Weapons[0].u));
        }
    }
}
