using System;
using System.Diagnostics;
using System.IO;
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
            Assert.Equal(run.OnServer(p => p.GemsPurchased - p.GemsUsed), run.Game.gemsPurchased - run.Game.gemsUsed);
            Assert.Equal(1, run.Game.townHallLevel);
            Assert.NotNull(run.Game.townHallObj);
        }
    }

    [Fact]
    public void APipedSessionTapsABuildingAndTwoDotsShowsTheTextAndSendsAButtonsValue()
    {
        TextWriter console = Console.Out;
        var shown = new StringWriter();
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
                run.RunUntil(() => !PlayerConsole.Step(clock.Elapsed.TotalSeconds));
                Assert.Equal(4, run.OnServer(p => p.Plunks.Count));
                // The line's value goes with the message: shield type 2, the 20-gem one.
                run.RunUntil(() => run.OnServer(p => p.GemsUsed) == 20);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        string[] lines = shown.ToString().Split('\n');
        Assert.Contains("name active \"Gold Mine Lvl 1\"", lines);
        Assert.Contains("weightText active \"4/ ^cfa1f1000\"", lines);
        Assert.Contains("nothing at nothing/here", lines);
    }
}
