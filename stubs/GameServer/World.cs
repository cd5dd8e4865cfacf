// Stands in for the game's server: the world its command line starts (Program). Its players have played a while;
// the others among them have nicknames and have attacked the first once; the operator has left the first a news
// item, a personal gift message and the last week's league reward. The values here are the stand-in's own.
using System.Collections.Generic;
using System.Linq;
using Kind = BuildingHandler.BuildingTypes;

namespace GameServer
{
    public static class World
    {
        const long HourMs = 3600000, DayMs = 24 * HourMs;

        /// <summary>
        /// The first device id is the player who plays and keeps no nickname; every other one is named by its id and
        /// has attacked the first an hour ago, taking its town hall and 1000 gold: a battle the first finds in its
        /// defence list and may avenge, and a defence report in its messages.
        /// </summary>
        public static void Start(ServerState s, IList<string> deviceIds)
        {
            long now = ServerState.Now();
            List<PlayerState> players = deviceIds.Select(id => PlayedAWhile(s, id)).ToList();
            if (players.Count == 0)
                return;
            PlayerState first = players[0];
            foreach (PlayerState other in players.Skip(1))
            {
                other.NickName = other.DeviceId;
                BattleState b = new BattleState { Id = s.NewId(), Token = System.Guid.NewGuid().ToString("N"), AttackerId = other.Id, DefenderId = first.Id };
                b.EndTime = now - HourMs;
                b.StartTime = b.EndTime - BattleRules.BattleSeconds * 1000L;
                b.Ended = true;
                b.Percent = 40;
                b.Stars = 1;
                b.GoldLoot = 1000;
                b.WinRating = 30;
                s.Battles.Add(b);
                other.TotalGamesPlayed++;
                other.TotalWins++;
                other.TotalLoot += b.GoldLoot;
                first.Messages.Add(new Message { id = s.NewId(), type = 2, title = other.NickName, body = "{\"loot\": " + b.GoldLoot + ", \"percent\": " + b.Percent + "}" });
            }
            s.News.Add(new News { id = s.NewId(), title = "A new season", body = "The leagues start again on Monday." });
            first.Messages.Add(new Message { id = s.NewId(), type = 1, title = "Welcome back", body = "A gift for your castle.", gemReward = 50 });
            // The last week is not settled yet: the first command settles it and posts its league reward (SettleRewards).
            first.RewardDay = now / DayMs;
            first.LeagueWeek = (first.RewardDay + 3) / 7 - 1;
        }

        /// <summary>
        /// A player who has played a while: a level-5 town hall, at which each kind of the building dialog can still
        /// be built once, and the player level it needs; storages that hold its gold and oil. Gold, oil and gems pay
        /// for each paid job once (a lab and an armory, a chest, an avatar, a worker, a barracks slot, a shield, a
        /// finish with gems) and not for the dearest twice; shards forge a red and a blue block; a time and a boost
        /// ticket. Rating and league are ones with a week-league reward.
        /// </summary>
        public static PlayerState PlayedAWhile(ServerState s, string deviceId)
        {
            const int townHallLevel = 5, gold = 60000, oil = 15000, gems = 2500, rating = 1250;
            (Kind kind, int level, int position)[] town =
            {
                (Kind.townHall, townHallLevel, 1472), (Kind.inventory, 5, 414), (Kind.goldStorage, 5, 828), (Kind.goldMine, 5, 1104),
                (Kind.barracks, 4, 0), (Kind.goldStorage, 5, 45 * 46), (Kind.oilStorage, 5, 50 * 46),
            };
            string[] tickets = { "tkt_t_1h", "tkt_b_1h" };

            PlayerState p = s.CreatePlayer(deviceId, "EN");
            p.Buildings.Clear();
            foreach ((Kind kind, int level, int position) in town)
                s.AddBuilding(p, kind, position).Level = level;
            s.UnlockMaterials(p);
            p.Level = s.Data.Building.townHallSD[townHallLevel].playerLevelRequired;
            p.Money = gold;
            p.Oil = oil;
            p.GemsPurchased = gems;
            p.Rating = rating;
            p.LeagueLevel = BattleRules.League(rating);
            p.Shards.redCount = p.Shards.blueCount = 10;
            foreach (string name in tickets)
                p.Tickets.Add(new Ticket { id = s.NewId(), name = name });
            return p;
        }
    }
}
