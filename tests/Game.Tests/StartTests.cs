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
}
