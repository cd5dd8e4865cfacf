/*
 * Three end-to-end tests start a GameRun with the saved tutorial state "#8" and wait in ReachCity
 * until city mode has loaded. They then compare what the game holds with the profile on the
 * in-process server, read through OnServer. Server-side setup is done before ReachCity so that the
 * login already receives it. The third test pipes a scripted session into PlayerConsole and checks
 * the server's effects and the printed lines.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void RegisteredDeviceReachesCityModeWithTheServersProfile()
    {
        using (var run = new GameRun("#8"))
        {
            run.ReachCity();
            Assert.Equal(run.OnServer(p => p.Money), run.Game.currentGold);
            Assert.Equal(run.OnServer(p => p.Oil), run.Game.currentOil);
            // Gems are compared as the remaining balance, purchased minus used, not as either
            // count alone.
            Assert.Equal(run.OnServer(p => p.GemsPurchased - p.GemsUsed), run.Game.gemsPurchased - run.Game.gemsUsed);
            Assert.Equal(1, run.Game.townHallLevel);
            Assert.NotNull(run.Game.townHallObj);
        }
    }

    [Fact]
    public void TheCommandLinesOtherPlayerHasAttackedAndTheLeagueRewardWaits()
    {
        using (var run = new GameRun("#8"))
        {
            // The world is seeded before the login, so the level 5 town hall and the waiting
            // messages come from this seeding and not from the level 1 profile of the first test.
            lock (run.Server.State) World.Start(run.Server.State, new[] { "testuser2", "other" });
            run.ReachCity();
            Assert.Equal(5, run.Game.townHallLevel);
            // The messages: the league reward to claim, the defence report and the gift on the board.
            run.RunUntil(() => RewardManager.Instance.claimableLeagueRewards.Count == 1);
            Assert.Equal(new[] { "defendMessageItem(Clone)", "personalMessageItem(Clone)" },
                GameObject.FindGameObjectsWithTag("message_item").Select(m => m.name).OrderBy(n => n));

            // other's attack is in the defence list, and its revenge finds other.
            GameObject.Find("messagesDialog/tabs/defences").SendMessage("ShowDeffences");
            run.RunUntil(() => GameObject.FindGameObjectsWithTag("message_item").Length == 1);
            GameObject row = GameObject.FindGameObjectWithTag("message_item");
            Assert.Equal("other", row.transform.Find("battleReportNickName").GetComponent<tk2dTextMesh>().text);
            row.transform.Find("revangeButton").GetComponent<revangeButtonHandler>().revangeAttack();
            run.RunUntil(() => run.Game.attackMode);
            Assert.Equal("other", run.Game.atdata.opName.text);
        }
    }

    [Fact]
    public void APipedSessionTapsABuildingAndTwoDotsShowsTheTextAndSendsAButtonsValue()
    {
        TextWriter console = Console.Out;
        var shown = new StringWriter();
        // Synchronized wraps the StringWriter so writes from other threads during the run cannot
        // interleave inside a line.
        TextWriter output = TextWriter.Synchronized(shown);
        try
        {
            using (var run = new GameRun("#8"))
            {
                run.Registered((s, p) => p.NickName = "Rostam");
                run.ReachCity();
                Console.SetIn(new StringReader("press 132.5 10\nrelease 132.5 10\nwait 1\nshow BuildingMenu/name\ncastleButtons goToTowerEditing\n" +
                    "press 220 5\nrelease 220 5\npress 220 25\nrelease 220 25\nwait 1\nshow weightText\nshow nothing/here\n" +
                    "GameManager sendBuyShieldRequest 2\n"));
                Console.SetOut(output);
                PlayerConsole.Start();
                var clock = Stopwatch.StartNew();
                // Step gets the stopwatch's elapsed seconds, which the script's wait lines are
                // measured against, while RunUntil keeps the game stepping between console steps.
                run.RunUntil(() => !PlayerConsole.Step(clock.Elapsed.TotalSeconds));
                Assert.Equal(4, run.OnServer(p => p.Plunks.Count));
                // The line's value goes with the message: shield type 2, the 20-gem one.
                run.RunUntil(() => run.OnServer(p => p.GemsUsed) == 20);
            }
        }
        finally
        {
            // Console.Out is restored in finally so a failing assertion does not leave later tests
            // writing into the captured buffer.
            Console.SetOut(console);
        }
        // The buffer is read after the run is disposed, so it holds everything the session
        // printed.
        string[] lines = shown.ToString().Split('\n');
        Assert.Contains("name active \"Gold Mine Lvl 1\"", lines);
        Assert.Contains("weightText active \"4/ ^cfa1f1000\"", lines);
        Assert.Contains("nothing at nothing/here", lines);
    }
}
