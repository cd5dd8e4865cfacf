using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using Kind = BuildingHandler.BuildingTypes;

/// <summary>The town's building jobs: build, menu and move, upgrade, finish, tickets, collect, workers, shield, slots.</summary>
public class BuildingsTests
{
    /// <summary>The replies the client took in, as WebSocketManager logs them ("message:status:command").</summary>
    static readonly System.Collections.Concurrent.ConcurrentQueue<string> replies = new System.Collections.Concurrent.ConcurrentQueue<string>();

    static void Log(string kind, string text)
    {
        replies.Enqueue(text);
    }

    static bool Replied(WebSocketCommand.Command command, string status = "okay")
    {
        return replies.Any(r => r.EndsWith(":" + status + ":" + (int)command));
    }

    /// <summary>A player the server already holds (named, so no nickname dialog), set up by the test, then the start.</summary>
    static GameRun Start(Action<ServerState, PlayerState> setup)
    {
        var run = new GameRun("#8");
        replies.Clear();
        EngineHost.Logged -= Log;
        EngineHost.Logged += Log;
        run.Registered((s, p) => { p.NickName = "Builder"; setup(s, p); });
        run.ReachCity();
        run.Run(1.5);
        return run;
    }

    /// <summary>A town hall at level 4 with one of each other building at level 1, ten workers, and plenty to spend.</summary>
    static void Town(ServerState s, PlayerState p)
    {
        p.Level = 20;
        p.Money = 100000;
        p.Oil = 50000;
        p.GemsPurchased = 5000;
        p.MaxWorkerCount = 10;
        p.OfType(Kind.townHall).First().Level = 4;
        s.AddBuilding(p, Kind.barracks, 0);
        s.AddBuilding(p, Kind.oilBarracks, 41 * 46);
        s.AddBuilding(p, Kind.lab, 50 * 46);
        s.AddBuilding(p, Kind.oilDrill, 9);
        s.AddBuilding(p, Kind.oilStorage, 5 * 46 + 9);
        s.AddBuilding(p, Kind.armory, 10 * 46 + 9);
    }

    /// <summary>Opens the building dialog and taps the kind's item: a free position is asked for (117), and the potential building placed there with its build sign.</summary>
    static BuildingHandler PlacePotential(GameRun run, Kind kind)
    {
        run.Game.displayMenu.showBuildingMenu();
        GameObject.Find("building/" + kind).SendMessage("makeBuilding");
        BuildingHandler placed = null;
        run.RunUntil(() => (placed = GameObject.FindGameObjectsWithTag("building").Select(b => b.GetComponent<BuildingHandler>()).FirstOrDefault(b => b.type == kind && b.index == -1)) != null);
        return placed;
    }

    static int Count(Kind kind)
    {
        return GameObject.FindGameObjectsWithTag("building").Count(b => b.GetComponent<BuildingHandler>().type == kind && b.GetComponent<BuildingHandler>().index >= 0);
    }

    /// <summary>A press and release on the building, through its collider; with a target, a drag there in between.</summary>
    internal static void Touch(GameObject building, Vector3? dragTo = null)
    {
        // A little above its foot, which is its position, between two rows of the castle grid's dots.
        Vector3 up = new Vector3(0, 2.5f, 0);
        Touch(building.transform.position + up, dragTo + up);
    }

    /// <summary>A press and release at the world point as the main camera shows it; with a target, a drag there in between.</summary>
    static void Touch(Vector3 point, Vector3? dragTo)
    {
        Camera cam = Camera.main;
        Vector3 at = cam.WorldToScreenPoint(point);
        Input.SetMouse(at, true);
        EngineHost.RunFrame(0.02f);
        if (dragTo != null)
        {
            at = cam.WorldToScreenPoint(dragTo.Value);
            Input.SetMouse(at, true);
            EngineHost.RunFrame(0.02f);
        }
        Input.SetMouse(at, false);
        EngineHost.RunFrame(0.02f);
    }

    /// <summary>The building menu's button made from a UIOPrefabs prefab.</summary>
    static GameObject MenuButton(string prefab)
    {
        Transform buttons = GameObject.Find("BuildingMenu/BuildingMenuButtons").transform;
        return Enumerable.Range(0, buttons.childCount).Select(i => buttons.GetChild(i).gameObject).LastOrDefault(b => b.name == prefab + "(Clone)");
    }

    /// <summary>Taps the building and waits for its menu to show the button, ready to be pressed.</summary>
    static GameObject Menu(GameRun run, GameObject building, string button)
    {
        Touch(building);
        Kind kind = building.GetComponent<BuildingHandler>().type;
        run.RunUntil(() => MenuButton(button) != null && run.Game.selectedBuildingName == kind);
        run.Run(0.2);
        return MenuButton(button);
    }

    static string Toast()
    {
        return GameObject.Find("toastMessage").GetComponentInChildren<tk2dTextMesh>().text;
    }

    static ui_availibility_handler Panel(string name)
    {
        return GameObject.Find(name).GetComponent<ui_availibility_handler>();
    }

    static void Ticket(PlayerState p, string name, long id)
    {
        p.Tickets.Add(new Ticket { id = id, name = name });
    }

    [Fact]
    public void BuildsEachKindOfBuildingForItsCost()
    {
        // Gold and oil of each kind's level 1 in building.json.
        var costs = new[]
        {
            (Kind.goldMine, 150, 0), (Kind.oilDrill, 150, 0), (Kind.barracks, 200, 0), (Kind.oilBarracks, 0, 1000),
            (Kind.goldStorage, 200, 0), (Kind.oilStorage, 200, 0), (Kind.lab, 25000, 0), (Kind.armory, 25000, 10000),
        };
        using (var run = Start((s, p) => { p.Money = 60000; p.Oil = 20000; p.MaxWorkerCount = 10; p.Buildings[0].Level = 4; }))
        {
            foreach ((Kind kind, int gold, int oil) in costs)
            {
                int built = Count(kind), money = run.Game.currentGold, oilBefore = run.Game.currentOil;
                BuildingHandler potential = PlacePotential(run, kind);
                int position = potential.intPosition;
                potential.transform.Find("BuildOrNot(Clone)/build").SendMessage("OnMouseDown");
                run.RunUntil(() => Count(kind) == built + 1 && potential == null);
                Assert.Equal(money - gold, run.Game.currentGold);
                Assert.Equal(oilBefore - oil, run.Game.currentOil);
                Assert.True(run.Game.BuildingUpdate[kind][built]);
                BuildingHandler made = GameObject.FindGameObjectsWithTag("building").Select(b => b.GetComponent<BuildingHandler>()).Single(b => b.type == kind && b.index == built);
                Assert.Equal(position, made.intPosition);
                Assert.Equal(position, run.OnServer(p => p.OfType(kind).Last().Position));
            }
            Assert.Equal(60000 - 50900, run.OnServer(p => p.Money));
            Assert.Equal(8, run.OnServer(p => p.BusyWorkerCount));
            Assert.Equal(2, WorkerManager.Instance.idleWorkers);
        }
    }

    [Fact]
    public void TapOpensTheMenuAndADragMovesTheSelectedBuilding()
    {
        using (var run = Start((s, p) => { }))
        {
            // The sky above the town hall: a tap there selects nothing, and a drag up from there pans the town.
            Vector3 hall = run.Game.townHallObj.transform.position, sky = hall + new Vector3(20, 100, 0), view = Camera.main.transform.position;
            Touch(sky, null);
            run.Run(0.5);
            Assert.Equal(Kind.none, run.Game.selectedBuildingName);
            Touch(sky, sky + new Vector3(0, 45, 0));
            Assert.True(Camera.main.transform.position.y < view.y - 10);
            Assert.Equal(hall, run.Game.townHallObj.transform.position);

            GameObject mine = run.Game.mineObj[0];
            Touch(mine);
            run.RunUntil(() => Panel("BuildingMenu").totalY == 0.12f);
            Assert.Equal(Kind.goldMine, run.Game.selectedBuildingName);
            foreach (string button in new[] { "InfoButton", "UpdateButton", "BoostButton", "CollectGoldButton" })
                Assert.NotNull(MenuButton(button));
            // The info button: the mine's title and its four stats, now and at the next level.
            GameObject.Find("InterfaceManager").SendMessage("showInfoDialog");
            Assert.Equal("Gold Mine level 1", GameObject.Find("thInfoDialog/Shahrdari/titleText").GetComponent<tk2dTextMesh>().text);
            Assert.Equal(4, GameObject.Find("thInfoDialog").GetComponent<infoDialogHandler>().rowLists.Count);
            GameObject.Find("InterfaceManager").SendMessage("hideInfoDialog");

            // Onto free ground at dot 45: the server takes the new place.
            Touch(mine, new Vector3(45 * 5 + 12.5f, 0, 0));
            run.RunUntil(() => run.OnServer(p => p.OfType(Kind.goldMine).First().Position) == 45 * 46);
            Assert.Equal(45 * 46, mine.GetComponent<BuildingHandler>().intPosition);
            run.Run(0.5);

            // Onto the town hall: refused, the mine goes back.
            Touch(mine, run.Game.townHallObj.transform.position);
            run.RunUntil(() => mine.GetComponent<BuildingHandler>().intPosition == 45 * 46 && mine.transform.position.x == 45 * 5 + 12.5f, 5);
            Assert.Equal(45 * 46, run.OnServer(p => p.OfType(Kind.goldMine).First().Position));
        }
    }

    [Fact]
    public void UpgradesEachKindFromItsMenuAndTheTimersFinishTheUpgrade()
    {
        using (var run = Start(Town))
        {
            GameManager gm = run.Game;
            int money = gm.currentGold, oil = gm.currentOil;
            foreach (GameObject building in new[] { gm.barracksObj[0], gm.oilBarracksObj[0], gm.storageObj[0], gm.drillObj[0],
                gm.oilStorageObj[0], gm.labObj, gm.armoryObj, gm.inventoryObj, gm.townHallObj, gm.mineObj[0] })
            {
                Kind kind = building.GetComponent<BuildingHandler>().type;
                Menu(run, building, kind == Kind.armory ? "UpdateButtonArmory" : "UpdateButton").SendMessage("updateOnClick");
                // The menu shows the upgrade running.
                run.RunUntil(() => gm.BuildingUpdate[kind][0] && MenuButton("GemToFinishButton") != null);
            }
            // The next level's costs in building.json; oil barracks cost oil, the armory both.
            Assert.Equal(money - (30000 + 1100 + 270 + 380 + 540 + 760 + 6600 + 9000 + 950), gm.currentGold);
            Assert.Equal(oil - (10000 + 3600), gm.currentOil);
            Assert.Equal(gm.currentGold, run.OnServer(p => p.Money));
            Assert.Equal(10, run.OnServer(p => p.BusyWorkerCount));
            Assert.Equal(0, WorkerManager.Instance.idleWorkers);
            Assert.InRange(gm.townHallTimer, 7190, 7200);
            Assert.InRange(gm.goldMineTimer[0], 14, 24);

            // The mine's 24 s run out: the timers finish it and the lite profile follows.
            run.Advance(25);
            run.RunUntil(() => gm.GoldMineLevels[0] == 2 && Replied(WebSocketCommand.Command.LITE_PLAYER_PROFILE));
            Assert.False(gm.BuildingUpdate[Kind.goldMine][0]);
            Assert.NotNull(gm.mineObj[0]);
            Assert.Equal(2, run.OnServer(p => p.OfType(Kind.goldMine).First().Level));
            Assert.True(WorkerManager.Instance.idleWorkers >= 1);
        }
    }

    [Fact]
    public void GemsFinishAnUpgradeFreeUnderTheVipTime()
    {
        using (var run = Start(Town))
        {
            GameManager gm = run.Game;
            gm.sendUpdateGoldMineRequest(gm.GoldMineId[0], 0, false);
            gm.sendUpdateBarracksRequest(gm.barracksId[0], false, 0);
            run.RunUntil(() => gm.BuildingUpdate[Kind.goldMine][0] && gm.BuildingUpdate[Kind.barracks][0]);
            int gems = gm.gemsUsed;

            // 24 s left, under VIP level 1's 120 s: finished at once, for nothing.
            Menu(run, gm.mineObj[0], "GemToFinishButton").SendMessage("GemToFinish");
            run.RunUntil(() => gm.GoldMineLevels[0] == 2);
            Assert.Equal(gems, gm.gemsUsed);
            Assert.Equal(2, run.OnServer(p => p.OfType(Kind.goldMine).First().Level));

            // 180 s left: the gem dialog asks its price, and the gems go.
            Menu(run, gm.barracksObj[0], "GemToFinishButton").SendMessage("GemToFinish");
            Assert.Equal(0.5f, Panel("GemDialog").totalY);
            int price = int.Parse(GameObject.Find("GemDialog/gemButton").GetComponentInChildren<tk2dTextMesh>().text);
            Assert.Equal(3, price);
            GameObject.Find("GemDialog").GetComponent<gemDialog>().onGemClicked();
            run.RunUntil(() => gm.BarracksLevel[0] == 2);
            Assert.Equal(gems + price, gm.gemsUsed);
            Assert.Equal(gm.gemsUsed, run.OnServer(p => p.GemsUsed));
            Assert.Equal(2, run.OnServer(p => p.OfType(Kind.barracks).First().Level));
        }
    }

    [Fact]
    public void TicketsSpeedUpAnUpgradeAndBoostAMineButNoVideoAdComes()
    {
        using (var run = Start((s, p) => { Town(s, p); Ticket(p, "tkt_t_5m", 901); Ticket(p, "tkt_b_1h", 902); Ticket(p, "tkt_b_1h", 903); }))
        {
            GameManager gm = run.Game;
            gm.sendUpdateLabRequest(0, false);
            run.RunUntil(() => gm.BuildingUpdate[Kind.lab][0]);

            // A 5 minute ticket on the lab's 780 s upgrade.
            Menu(run, gm.labObj, "TicketToFinish").SendMessage("showTimeTicketUsingDialog");
            Assert.Equal(0.5f, Panel("BoostSpeedUp").totalY);
            TimeTicketUseHandler ticket = GameObject.Find("BoostSpeedUp/tickets").GetComponentInChildren<TimeTicketUseHandler>();
            Assert.Equal(901, ticket.meAsTimeTicket.ticketID);
            ticket.useTimeTicket();
            run.RunUntil(() => Replied(WebSocketCommand.Command.USE_TICKET));
            Assert.InRange(gm.labTimer, 470, 482);
            Assert.Equal("Ticket has been Used", Toast());
            Assert.InRange(run.OnServer(p => p.OfType(Kind.lab).First().UpgradeEnd - ServerState.Now()), 470000, 480000);
            Assert.Equal(new long[] { 902, 903 }, run.OnServer(p => p.Tickets.Select(t => t.id).ToArray()));

            // A video instead: the ad never comes, so nothing is sent.
            int timer = gm.labTimer;
            ticket.video = true;
            ticket.useTimeTicket();
            run.Run(1.5);
            Assert.False(gm.GetComponent<VideoAdHandler>().started);
            Assert.False(Replied(WebSocketCommand.Command.DECREASE_TIME_WITH_ADS));
            Assert.True(gm.labTimer < timer);

            // The dialog closed, a boost ticket on the gold mine.
            GameObject.Find("InterfaceManager").GetComponent<displayMenu>().hideTicketsList();
            Menu(run, gm.mineObj[0], "BoostButton").SendMessage("showBoostTicketUsingDialog");
            run.Run(0.1);
            ticket = GameObject.Find("BoostSpeedUp/tickets").GetComponentsInChildren<TimeTicketUseHandler>().Single(t => t != null && t.meAsTimeTicket.ticketID == 902);
            ticket.useTimeTicket();
            run.RunUntil(() => gm.MineBoosting[0]);
            Assert.Equal(3600, gm.goldMineBoostTimerMax[0]);
            Assert.Equal("Building Has been Boosted", Toast());
            Assert.InRange(run.OnServer(p => p.OfType(Kind.goldMine).First().BoostEnd - ServerState.Now()), 3590000, 3600000);

            // The other on the barracks: its hour counts down a second a second.
            GameObject.Find("InterfaceManager").GetComponent<displayMenu>().hideTicketsList();
            Menu(run, gm.barracksObj[0], "BoostButton").SendMessage("showBoostTicketUsingDialog");
            run.Run(0.1);
            GameObject.Find("BoostSpeedUp/tickets").GetComponentsInChildren<TimeTicketUseHandler>().Single(t => t != null && t.meAsTimeTicket.ticketID == 903).useTimeTicket();
            run.RunUntil(() => gm.BarracksBoosting[0]);
            run.Advance(60);
            Assert.InRange(gm.BarracksBoostingTimer[0], 3530, 3541);
            Assert.Empty(run.OnServer(p => p.Tickets));

            // The reply boosts the oil barracks too, and its boost ends with the hour as well.
            run.Advance(3545);
            Assert.False(gm.BarracksBoosting[0]);
            Assert.False(gm.OilBarracksBoosting[0]);
        }
    }

    [Fact]
    public void CollectsGoldAndOilMadeSinceTheLastCollection()
    {
        using (var run = Start((s, p) =>
        {
            Town(s, p);
            p.Money = 1000;
            p.Oil = 0;
            foreach (BuildingState b in p.Buildings)
                b.LastCollect = ServerState.Now() - 3600000;
        }))
        {
            GameManager gm = run.Game;
            // The collect signs show a minute after the town is loaded.
            run.Advance(61);
            gm.mineObj[0].transform.Find("bulb").SendMessage("OnMouseDown");
            run.RunUntil(() => gm.currentGold > 1000);
            // An hour and a minute at 200 an hour, plus VIP level 1's 2 %.
            Assert.Equal(1000 + 207, gm.currentGold);
            Assert.Equal(gm.currentGold, run.OnServer(p => p.Money));
            Assert.Equal("+207", GameObject.Find("goldEffectText").GetComponent<tk2dTextMesh>().text);

            gm.drillObj[0].transform.Find("bulb").SendMessage("OnMouseDown");
            run.RunUntil(() => gm.currentOil > 0);
            Assert.Equal(103, gm.currentOil);
            Assert.Equal(103, run.OnServer(p => p.Oil));
        }
    }

    [Fact]
    public void WhatTheFullStorageCantTakeStaysInTheMine()
    {
        // A new player: its storage is full, and its mine has made its capacity, 1600.
        using (var run = Start((s, p) => { }))
        {
            GameManager gm = run.Game;
            run.Advance(61);
            gm.mineObj[0].transform.Find("bulb").SendMessage("OnMouseDown");
            run.RunUntil(() => Replied(WebSocketCommand.Command.COLLECT_GOLD_MINE));
            Assert.Equal(5000, run.OnServer(p => p.Money));

            // With the gold spent, the next collection brings all 1600.
            run.OnServer(p => p.Money = 0);
            gm.currentGold = 0;
            run.Advance(61);
            gm.mineObj[0].transform.Find("bulb").SendMessage("OnMouseDown");
            run.RunUntil(() => gm.currentGold > 0);
            Assert.Equal(1600, gm.currentGold);
            Assert.Equal(1600, run.OnServer(p => p.Money));
        }
    }

    [Fact]
    public void GemsBuyAWorkerAShieldAndBarracksSlots()
    {
        using (var run = Start((s, p) => { Town(s, p); p.MaxWorkerCount = 2; p.GemsPurchased = 1000; }))
        {
            GameManager gm = run.Game;
            GameObject.Find("InterfaceManager").SendMessage("showWorkerShopDialog");
            Assert.Equal("500", GameObject.Find("BuyWorkerDialog/gemButton/gemTofinishDialogGemText").GetComponent<tk2dTextMesh>().text);
            GameObject.Find("GemDialog").GetComponent<gemDialog>().workOnGemClicked();
            run.RunUntil(() => WorkerManager.Instance.maxWorkers == 3);
            Assert.Equal(3, WorkerManager.Instance.idleWorkers);
            Assert.Equal(500, gm.gemsUsed);
            Assert.Equal(3, run.OnServer(p => p.MaxWorkerCount));

            gm.sendBuyShieldRequest(2);
            run.RunUntil(() => gm.shieldTimer > 0);
            Assert.InRange(gm.shieldTimer, 2 * 3600 - 2, 2 * 3600);
            Assert.Equal("Defense Shield Activated", Toast());
            Assert.Equal(520, gm.gemsUsed);

            gm.activeBarracksDialog = 0;
            gm.sendBuySlotRequest();
            run.RunUntil(() => gm.slotCount[0] == 4);
            gm.activeBarracksDialog = 2;
            gm.sendBuySlotRequest();
            run.RunUntil(() => gm.slotCount[2] == 4);
            Assert.Equal(720, gm.gemsUsed);
            Assert.Equal(720, run.OnServer(p => p.GemsUsed));
            Assert.Equal(new[] { 4, 4 }, run.OnServer(p => p.Buildings.Where(b => b.Type == Kind.barracks || b.Type == Kind.oilBarracks).Select(b => b.WeaponSlotCount).ToArray()));
        }
    }

    [Fact]
    public void ShortGoldIsPaidInGemsButNoIdleWorkerOrTooFewGemsChangesNothing()
    {
        using (var run = Start((s, p) =>
        {
            p.Money = 100;
            p.MaxWorkerCount = 3;
            p.OfType(Kind.townHall).First().Level = 2;
            BuildingState storage = p.OfType(Kind.goldStorage).First();
            storage.UpgradeDuration = 3600;
            storage.UpgradeEnd = ServerState.Now() + 3600000;
        }))
        {
            GameManager gm = run.Game;
            // 100 gold for a 150 gold mine: the gem dialog prices the other 50 at 2 gems.
            BuildingHandler potential = PlacePotential(run, Kind.goldMine);
            potential.transform.Find("BuildOrNot(Clone)/build").SendMessage("OnMouseDown");
            Assert.Equal("2", GameObject.Find("GemDialog/gemButton").GetComponentInChildren<tk2dTextMesh>().text);
            GameObject.Find("GemDialog").GetComponent<gemDialog>().onGemClicked();
            run.RunUntil(() => gm.mineObj[1] != null);
            Assert.Equal(0, gm.currentGold);
            Assert.Equal(2, gm.gemsUsed);
            Assert.Equal(new[] { 0, 2 }, run.OnServer(p => new[] { p.Money, p.GemsUsed }));

            // Back in the town, no gold for the first mine's 270 gold upgrade: the gem dialog prices all of it at 4 gems, and the last
            // idle worker takes it.
            GameObject.Find("castleButtons").SendMessage("goToCityMode");
            run.Run(0.5);
            Menu(run, gm.mineObj[0], "UpdateButton").SendMessage("updateOnClick");
            Assert.Equal("4", GameObject.Find("GemDialog/gemButton").GetComponentInChildren<tk2dTextMesh>().text);
            GameObject.Find("GemDialog").GetComponent<gemDialog>().onGemClicked();
            run.RunUntil(() => gm.BuildingUpdate[Kind.goldMine][0]);
            Assert.Equal(6, gm.gemsUsed);
            Assert.Equal(0, WorkerManager.Instance.idleWorkers);

            // Every worker is busy now: the inventory's upgrade, confirmed in gems too, shows the toast and sends nothing.
            Menu(run, gm.inventoryObj, "UpdateButton").SendMessage("updateOnClick");
            GameObject.Find("GemDialog").GetComponent<gemDialog>().onGemClicked();
            Assert.Equal("All Workers Are Busy!", Toast());

            // 44 gems for a 1500 gem worker: the shop opens instead.
            GameObject.Find("GemDialog").GetComponent<gemDialog>().workOnGemClicked();
            Assert.Equal(0.5f, Panel("shop").totalY);
            run.Run(1);
            Assert.Equal(3, WorkerManager.Instance.maxWorkers);
            Assert.Equal(new[] { 1, 1, 3, 6 }, run.OnServer(p => new[] { p.OfType(Kind.goldMine).First().Level, p.OfType(Kind.inventory).First().Level, p.MaxWorkerCount, p.GemsUsed }));
            Assert.Equal(0, run.OnServer(p => p.OfType(Kind.inventory).First().UpgradeEnd));
        }
    }
}
