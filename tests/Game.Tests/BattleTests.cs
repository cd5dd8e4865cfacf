using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Matchmaking, the battle, revenge, visits and the battle lists.</summary>
public class BattleTests
{
    /// <summary>Another device the server holds, with the castle a new player gets; the game's device is "testuser2".</summary>
    static PlayerState Opponent(GameRun run, string device = "opponent", int money = 4000)
    {
        lock (run.Server.State)
        {
            PlayerState p = run.Server.State.CreatePlayer(device, "EN");
            p.NickName = device;
            p.Money = money;
            return p;
        }
    }

    /// <summary>Presses the weapon's battle button, then drags back from the launcher by the pull (screen pixels) and lets go.</summary>
    static GameObject Shoot(GameRun run, WeaponManager.WeaponType type, float pullX = -100, float pullY = -50)
    {
        GameObject button = GameObject.FindGameObjectsWithTag("battleWeaponButton").First(b => b.GetComponent<BattleWeaponButtonHandler>().type == type);
        button.SendMessage("makeThrowerInPosition");
        run.Run(0.1);
        GameObject launcher = GameObject.FindGameObjectWithTag("thrower").transform.Find("Bow").gameObject;
        Input.mousePosition = new Vector3(400, 300, 0);
        launcher.SendMessage("OnMouseDown");
        Input.mousePosition = new Vector3(400 + pullX, 300 + pullY, 0);
        launcher.SendMessage("OnMouseDrag");
        launcher.SendMessage("OnMouseUp");
        return launcher;
    }

    static void Attack(GameRun run)
    {
        GameObject.Find("AttackPanel/cancelButton").SendMessage("checkForShield");
    }

    static void ReachCityWithWeapons(GameRun run)
    {
        run.ReachCity();
        run.RunUntil(() => WeaponManager.Instance.getWeaponCountInInventory(WeaponManager.WeaponType.granite) > 0, 10);
    }

    static BattleState LastBattle(GameRun run)
    {
        lock (run.Server.State) return run.Server.State.Battles.Last();
    }

    [Fact]
    public void MatchmakingChargesTheMatchAndShowsTheOpponentsCastle()
    {
        using (var run = new GameRun())
        {
            ReachCityWithWeapons(run);
            PlayerState first = Opponent(run, "first");
            Attack(run);
            run.RunUntil(() => run.Game.attackMode, 10);
            Assert.Equal(5000 - 10, run.Game.currentGold);
            Assert.Equal(5000 - 10, run.OnServer(p => p.Money));
            Assert.Equal("first", run.Game.atdata.opName.text);
            Assert.Equal("+30", run.Game.atdata.opWinRat.text);
            Assert.Equal(4, run.Game.enemyBuildings.Count);
            Assert.Equal(3, run.Game.enemyWoods.Count);
            Assert.Equal(4000 * 20 / 100, run.Game.battleAvailableGoldLoot);
            Assert.Equal(first.Id, LastBattle(run).DefenderId);

            // The next opponent: the match token goes back and the last opponent is passed over.
            PlayerState second = Opponent(run, "second", 3000);
            GameObject.Find("AttackPanel/cancelButton").SendMessage("MatchMake");
            run.RunUntil(() => run.Game.atdata.opName.text == "second", 10);
            Assert.Equal(5000 - 20, run.OnServer(p => p.Money));
            Assert.Equal(3000 * 20 / 100, run.Game.battleAvailableGoldLoot);
            lock (run.Server.State) Assert.Single(run.Server.State.Battles);
        }
    }

    [Fact]
    public void MatchmakingWithoutOpponentOrGold()
    {
        using (var run = new GameRun())
        {
            run.Registered((s, p) => p.Money = 5);
            ReachCityWithWeapons(run);
            gemDialog gems = GameObject.Find("GemDialog").GetComponent<gemDialog>();
            run.Run(0.1);

            // Short of the 10 gold a match costs: the gem dialog offers the rest, and with nobody to attack the
            // server answers as for an empty match; the game goes back to its city and nothing is paid.
            Attack(run);
            Assert.Equal("2", GameObject.Find("GemDialog/gemButton/label").GetComponent<tk2dTextMesh>().text);
            gems.onGemClicked();
            run.RunUntil(() => run.Game.matchMakingToken == "n", 10);
            run.RunUntil(() => run.Game.cityMode, 10);
            Assert.Equal("No Opponent Found", GameObject.Find("toastMessage/text").GetComponent<tk2dTextMesh>().text);
            Assert.Equal(0, run.OnServer(p => p.GemsUsed));
            Assert.Equal(5, run.OnServer(p => p.Money));

            Opponent(run);
            Attack(run);
            gems.onGemClicked();
            run.RunUntil(() => run.Game.attackMode, 10);
            Assert.Equal(2, run.OnServer(p => p.GemsUsed));
            Assert.Equal(2, run.Game.gemsUsed);
            Assert.Equal(0, run.OnServer(p => p.Money));
            Assert.Equal(0, run.Game.currentGold);
        }
    }

    [Fact]
    public void ABattleWonWithThreeStarsPaysTheLoot()
    {
        using (var run = new GameRun())
        {
            run.Registered((s, p) => p.Money = 1000);
            ReachCityWithWeapons(run);
            PlayerState opponent = Opponent(run);
            Attack(run);
            run.RunUntil(() => run.Game.attackMode, 10);
            GameObject.Find("AttackPanel/cancelButton").SendMessage("startAttack");
            run.RunUntil(() => run.Game.battleMode, 10);
            Assert.Equal(300, run.Game.battleTimer);
            Assert.True(LastBattle(run).StartTime > 0);

            // A flat shot through the inventory, the gold storage and the gold mine, then one over the castle's wall into
            // the town hall: each hit fast enough to bring its building down. All of the castle: three stars end the battle.
            Shoot(run, WeaponManager.WeaponType.granite, -150, 0);
            run.RunUntil(() => WeaponManager.Instance.getWeaponCountInInventory(WeaponManager.WeaponType.granite) == 9, 5);
            run.Run(2.5);
            Shoot(run, WeaponManager.WeaponType.granite, -130, -20);
            run.RunUntil(() => GameObject.FindObjectOfType<WinDialogHandler>() != null, 20);
            WinDialogHandler win = GameObject.FindObjectOfType<WinDialogHandler>();
            run.Run(3);
            Assert.True(win.star3.activeSelf);
            Assert.Equal("800", win.transform.Find("paper/Content/Achievements/Container/gold_gained").GetComponent<tk2dTextMesh>().text);
            Assert.Equal("30", win.transform.Find("paper/Content/Achievements/Container3/cup_gained").GetComponent<tk2dTextMesh>().text);
            Assert.Equal(1000 - 10 + 800, run.Game.currentGold);
            Assert.Equal(1230, run.Game.totalRating);
            Assert.Equal(1, run.Game.winAttacks);
            Assert.Equal(800, run.Game.totalLoot);
            Assert.Equal(30, run.Game.xp);
            Assert.Equal(30, run.OnServer(p => p.Xp));
            Assert.Equal(1000 - 10 + 800, run.OnServer(p => p.Money));
            Assert.Equal(8, run.OnServer(p => p.Weapons.First(w => w.t == 11).c));
            Assert.Equal(3, run.OnServer(p => p.Chests.First(c => c.type == 0).currentValue));
            lock (run.Server.State)
            {
                Assert.Equal(4000 - 800, opponent.Money);
                Assert.Equal(1170, opponent.Rating);
                BattleState battle = run.Server.State.Battles.Single();
                Assert.Equal(3, battle.Stars);
                Assert.Equal(100, battle.Percent);
                Assert.NotNull(battle.LastReport);
            }

            // Closing the dialog brings the city back, and the league the rating reached is shown.
            win.onClicksuicide();
            run.RunUntil(() => run.Game.cityMode && GameObject.FindObjectOfType<LeagueUpgradeDialogHandler>() != null, 10);
            Assert.Equal(2, run.Game.leagueLevel);
            Assert.Empty(run.Game.enemyBuildings);

            // The attack list shows the battle.
            GameObject.Find("messagesDialog/tabs/attacks").SendMessage("ShowAttacks");
            run.RunUntil(() => GameObject.FindGameObjectsWithTag("message_item").Length == 1, 10);
            GameObject row = GameObject.FindGameObjectWithTag("message_item");
            Assert.Equal("+800", row.transform.Find("defend_gold").GetComponent<tk2dTextMesh>().text);
            Assert.Equal("opponent", row.transform.Find("battleReportNickName").GetComponent<tk2dTextMesh>().text);
            // An attack has nothing to avenge: the row's revenge button asks the server nothing.
            row.transform.Find("revangeButton").GetComponent<revangeButtonHandler>().revangeAttack();
            run.Run(1);
            Assert.NotEqual("Battle Not Found", GameObject.Find("toastMessage/text").GetComponent<tk2dTextMesh>().text);
        }
    }

    [Fact]
    public void TheTimeoutsStartTheBattleAndEndItInDefeat()
    {
        using (var run = new GameRun())
        {
            run.Registered((s, p) =>
            {
                p.Weapons.First(w => w.t == 12).c = 2;
                p.Weapons.First(w => w.t == 14).c = 2;
                p.Weapons.First(w => w.t == 47).c = 2;
                // The town hall's upgrade runs through the battle, its building hidden meanwhile.
                BuildingState hall = p.Buildings.First(b => b.Type == BuildingHandler.BuildingTypes.townHall);
                hall.UpgradeDuration = 400;
                hall.UpgradeEnd = ServerState.Now() + 400000L;
            });
            ReachCityWithWeapons(run);
            PlayerState opponent = Opponent(run);
            Attack(run);
            run.RunUntil(() => run.Game.attackMode, 10);
            run.Advance(20);
            run.RunUntil(() => run.Game.battleMode, 10);

            // The bow, the fanar and the multi launcher: the multi one fires a burst of five shots, one weapon.
            Shoot(run, WeaponManager.WeaponType.giantArrow);
            Shoot(run, WeaponManager.WeaponType.dynamite);
            run.Run(0.2);
            GameObject multi = Shoot(run, WeaponManager.WeaponType.fireSpray);
            for (int i = 1; i < 5; i++)
            {
                run.Run(0.2);
                multi.SendMessage("OnMouseDown");
                multi.SendMessage("OnMouseUp");
            }
            run.RunUntil(() => WeaponManager.Instance.getWeaponCountInInventory(WeaponManager.WeaponType.fireSpray) == 1, 5);
            Assert.Equal(1, WeaponManager.Instance.getWeaponCountInInventory(WeaponManager.WeaponType.giantArrow));
            Assert.Equal(1, WeaponManager.Instance.getWeaponCountInInventory(WeaponManager.WeaponType.dynamite));

            // Nothing hit: when the battle's time runs out, it ends in defeat and costs the rating for a loss.
            run.Advance(300);
            run.RunUntil(() => GameObject.FindObjectOfType<DefeatDialogHandler>() != null, 10);
            Assert.Equal(1170, run.Game.totalRating);
            Assert.Equal(1170, run.OnServer(p => p.Rating));
            Assert.Equal(1, run.OnServer(p => p.TotalGamesPlayed));
            Assert.Equal(0, run.OnServer(p => p.TotalWins));
            Assert.Equal(new[] { 1, 1, 1 }, run.OnServer(p => new[] { 12, 14, 47 }.Select(t => p.Weapons.First(w => w.t == t).c).ToArray()));
            lock (run.Server.State)
            {
                Assert.Equal(1, opponent.WinDefences);
                Assert.Equal(4000, opponent.Money);
                Assert.Equal(0, run.Server.State.Battles.Single().Stars);
            }
            Assert.True(run.Game.BuildingUpdate[BuildingHandler.BuildingTypes.townHall][0]);
            GameObject.FindObjectOfType<DefeatDialogHandler>().SendMessage("onClicksuicide");
            run.Advance(100);
            run.RunUntil(() => run.Game.townHallLevel == 2, 10);
        }
    }

    [Fact]
    public void RevengeFromTheDefenceList()
    {
        using (var run = new GameRun())
        {
            ReachCityWithWeapons(run);
            PlayerState opponent = Opponent(run);
            BattleState attack;
            lock (run.Server.State)
            {
                // The opponent attacked this player earlier, and is in a shield now.
                attack = new BattleState { Id = run.Server.State.NewId(), AttackerId = opponent.Id, DefenderId = run.Server.State.PlayersByDevice["testuser2"].Id,
                    StartTime = ServerState.Now() - 600000, Ended = true, EndTime = ServerState.Now() - 300000, GoldLoot = 300, Percent = 50, Stars = 2, WinRating = 30 };
                run.Server.State.Battles.Add(attack);
                opponent.ShieldEnd = ServerState.Now() + 3600000;
            }
            GameObject.Find("messagesDialog/tabs/defences").SendMessage("ShowDeffences");
            run.RunUntil(() => GameObject.FindGameObjectsWithTag("message_item").Length == 1, 10);
            GameObject row = GameObject.FindGameObjectWithTag("message_item");
            Assert.Equal("-300", row.transform.Find("defend_gold").GetComponent<tk2dTextMesh>().text);
            revangeButtonHandler revenge = row.transform.Find("revangeButton").GetComponent<revangeButtonHandler>();
            Assert.Equal(attack.Id, revenge.battleId);

            // In a shield: refused with its toast, and the game goes back to its city.
            revenge.revangeAttack();
            run.RunUntil(() => GameObject.Find("toastMessage/text").GetComponent<tk2dTextMesh>().text == "Player is in Shield", 10);
            run.RunUntil(() => run.Game.cityMode, 10);
            Assert.False(run.Game.attackMode);

            lock (run.Server.State) opponent.ShieldEnd = 0;
            revenge.revangeAttack();
            run.RunUntil(() => run.Game.attackMode, 10);
            Assert.Equal("opponent", run.Game.atdata.opName.text);
            Assert.Equal(4, run.Game.enemyBuildings.Count);
            Assert.Equal(5000, run.OnServer(p => p.Money));
            Assert.Equal(attack.Id, LastBattle(run).RevengeOf);

            // Once the revenge is fought, the defence can't be avenged again.
            GameObject.Find("AttackPanel/cancelButton").SendMessage("startAttack");
            run.RunUntil(() => run.Game.battleMode, 10);
            // The sling stands on the left tower and fires from there; the right side button moves it to the right one.
            GameObject sling = Shoot(run, WeaponManager.WeaponType.granite);
            run.RunUntil(() => WeaponManager.Instance.getWeaponCountInInventory(WeaponManager.WeaponType.granite) == 9, 5);
            Assert.Equal(-327f, sling.transform.position.x);
            GameObject.Find("rightPositionAttack").SendMessage("changeThrowerPosToRight");
            Assert.Equal(633f, sling.transform.position.x);
            GameObject.Find("AttackPanel/cancelButton").SendMessage("EndBattle");
            run.RunUntil(() => GameObject.FindObjectOfType<DefeatDialogHandler>() != null, 10);
            Assert.Equal(1, attack.Type);
        }
    }

    [Fact]
    public void VisitingAnotherPlayersCastle()
    {
        using (var run = new GameRun())
        {
            ReachCityWithWeapons(run);
            PlayerState opponent = Opponent(run);
            // The opponent's row in the top list.
            run.Game.displayMenu.ShowTopsDialog();
            run.RunUntil(() => GameObject.FindGameObjectsWithTag("tops_item").Length == 1, 10);
            run.Run(0.1);
            GameObject.FindGameObjectWithTag("tops_item").transform.Find("zarebinBack").SendMessage("visit");
            run.RunUntil(() => run.Game.enemyBuildings.Count == 4, 10);
            Assert.True(run.Game.visitMode);
            Assert.False(run.Game.attackMode);
            Assert.Equal("opponent", run.Game.atdata.opName.text);
            Assert.Equal(3, run.Game.enemyWoods.Count);
            lock (run.Server.State) Assert.Empty(run.Server.State.Battles);

            GameObject.Find("AttackPanel/cancelButton").GetComponent<matchMakingButtonHandler>().endMatchMaking();
            run.RunUntil(() => run.Game.cityMode && run.Game.enemyBuildings.Count == 0, 10);
            Assert.False(run.Game.visitMode);
        }
    }
}
