using GameServer;
using Xunit;

public class StartTests
{
    [Fact]
    public void RegisteredDeviceReachesCityModeWithTheServersProfile()
    {
        using (var run = new GameRun("#8"))
        {
            run.RunUntil(() => run.Game != null && run.Game.cityMode && run.Game.playerId > 0, 30);
            PlayerState player = run.Server.State.PlayersByDevice["testuser2"];
            Assert.Equal(player.Money, run.Game.currentGold);
            Assert.Equal(player.Oil, run.Game.currentOil);
            Assert.Equal(player.GemsPurchased - player.GemsUsed, run.Game.gemsPurchased - run.Game.gemsUsed);
            Assert.Equal(1, run.Game.townHallLevel);
            Assert.NotNull(run.Game.townHallObj);
        }
    }
}
