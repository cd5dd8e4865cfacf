// Stands in for the game's server: matchmaking (11), revenge (16), the battle's start (12), its milestones (10)
// and end (13), visits (87) and the attack and defence lists (14, 15), answered from the players' state. Prices
// and league ranges are the client's own tables (StaticData), the league bonus is the league static data.
using System;
using System.Collections.Generic;
using System.Linq;
using static GameServer.BattleRules;

namespace GameServer
{
    /// <summary>One battle: handed out by a match or a revenge scout, started, reported and ended.</summary>
    public class BattleState
    {
        public long Id;
        public string Token;
        public string MatchToken;
        public long AttackerId;
        public long DefenderId;
        /// <summary>The battle this one avenges, or 0.</summary>
        public long RevengeOf;
        public int GoldStorageLoot, OilStorageLoot, GoldMineLoot, OilDrillLoot;
        public int RatingForWin, RatingForLose;
        public long StartTime;
        public bool Ended;
        /// <summary>0: the defender may take revenge; 1: revenge taken.</summary>
        public int Type;
        public string LastReport;
        public int GoldLoot, OilLoot, Percent, Stars, WinRating;
        public long EndTime;
        public byte[] BattleData;
    }

    public static partial class Commands
    {
        /// <summary>
        /// Costs goldsForMatch[town hall level], the missing gold paid with gems when asked. The opponent is the
        /// player nearest in rating among those with a town hall who are not in a shield, online or under attack,
        /// other than the last opponent when the client sends its match token back ("next").
        /// </summary>
        [Command(WebSocketCommand.Command.FIND_MATCH)]
        static object FindMatch(CommandContext c)
        {
            FindMatchRequest req = c.Read<FindMatchRequest>();
            PlayerState p = c.Player;
            int cost = Prices.Tables.goldsForMatch[p.TownHallLevel];
            int gems = p.Money < cost ? Prices.ForGold(cost - p.Money) : 0;
            if (gems > 0 && !req.payWithGem)
                return new DefaultResponse { status = "not_enough_money", message = "Not Enough Gold" };
            if (gems > p.GemsPurchased - p.GemsUsed)
                return new DefaultResponse { status = "not_enough_gem", message = "Not Enough Gems" };
            BattleState last = c.State.Battles.LastOrDefault(b => b.AttackerId == p.Id && b.StartTime == 0 && b.MatchToken != null);
            long skip = last != null && last.MatchToken == req.matchMakingToken ? last.DefenderId : 0;
            c.State.Battles.RemoveAll(b => b.AttackerId == p.Id && b.StartTime == 0);
            PlayerState d = c.State.PlayersByDevice.Values
                .Where(o => o != p && o.Id != skip && o.TownHallLevel > 0 && o.ShieldEnd <= c.Now && o.Online == 0 && !UnderAttack(c, o))
                .OrderBy(o => Math.Abs(o.Rating - p.Rating)).FirstOrDefault();
            if (d == null)
                return new DefaultResponse { status = "not_found", message = "No Opponent Found" };
            int usedMoney = Math.Min(p.Money, cost);
            p.Money -= usedMoney;
            p.GemsUsed += gems;
            BattleState b = NewBattle(c, p, d);
            b.MatchToken = Guid.NewGuid().ToString("N");
            return new FindMatchResponse
            {
                playerNewMoney = p.Money, playerPurchasedGem = p.GemsPurchased, playerUsedGem = p.GemsUsed,
                usedGem = gems, usedMoney = usedMoney, defender = Defender(c, b, d), matchMakingToken = b.MatchToken
            };
        }

        /// <summary>
        /// The defender of a battle scouts its attacker, free of charge, once: refused while the attacker is in a
        /// shield or online.
        /// </summary>
        [Command(WebSocketCommand.Command.SCOUT_FOR_REVENGE)]
        static object ScoutForRevenge(CommandContext c)
        {
            RevengeScoutRequest req = c.Read<RevengeScoutRequest>();
            PlayerState p = c.Player;
            BattleState old = c.State.Battles.FirstOrDefault(b => b.Id == req.battleId && b.DefenderId == p.Id && b.Ended && b.Type == 0);
            PlayerState d = old == null ? null : PlayerById(c, old.AttackerId);
            if (d == null)
                return new DefaultResponse { status = "not_found", message = "Battle Not Found" };
            if (d.ShieldEnd > c.Now)
                return new DefaultResponse { status = "in_shield", message = "Player is in Shield" };
            if (d.Online > 0 || UnderAttack(c, d))
                return new DefaultResponse { status = "is_online", message = "Player is Online" };
            c.State.Battles.RemoveAll(b => b.AttackerId == p.Id && b.StartTime == 0);
            BattleState r = NewBattle(c, p, d);
            r.RevengeOf = old.Id;
            return new FindMatchResponse
            {
                playerNewMoney = p.Money, playerPurchasedGem = p.GemsPurchased, playerUsedGem = p.GemsUsed,
                defender = Defender(c, r, d)
            };
        }

        /// <summary>Starting an attack drops the attacker's own shield.</summary>
        [Command(WebSocketCommand.Command.START_BATTLE)]
        static object StartBattle(CommandContext c)
        {
            StartBattleRequest req = c.Read<StartBattleRequest>();
            BattleState b = c.State.Battles.FirstOrDefault(o => o.Token == req.battleToken && o.AttackerId == c.Player.Id && o.StartTime == 0);
            if (b == null)
                return new DefaultResponse { status = "not_found", message = "Battle Not Found" };
            b.StartTime = c.Now;
            c.Player.ShieldEnd = Math.Min(c.Player.ShieldEnd, c.Now);
            return new StartBattleResponse { battleToken = b.Token, startTime = b.StartTime, endTime = b.StartTime + BattleSeconds * 1000L };
        }

        /// <summary>A milestone (town hall down, 50 %, 75 %): the report is kept with the battle.</summary>
        [Command(WebSocketCommand.Command.IN_BATTLE_REQUEST)]
        static object InBattle(CommandContext c)
        {
            FinishBattleRequest req = c.Read<FinishBattleRequest>();
            BattleState b = RunningBattle(c, req.battleToken);
            if (b == null)
                return new DefaultResponse { status = "not_found", message = "Battle Not Found" };
            b.LastReport = req.destructionPercent;
            return new DefaultResponse();
        }

        /// <summary>
        /// Stars as the client counts them: the town hall, half the buildings, all of them. The loot is each storage
        /// and mine's lootable share times its reported damage; a win adds the league bonus (its share of the
        /// league's maximum by stars) and the rating for a win, a defeat costs the rating for a loss. Money and oil
        /// stay within the storages' capacity; the used weapons leave the inventory; the stars fill the attack chest.
        /// </summary>
        [Command(WebSocketCommand.Command.END_BATTLE)]
        static object EndBattle(CommandContext c)
        {
            FinishBattleRequest req = c.Read<FinishBattleRequest>();
            PlayerState p = c.Player;
            BattleState b = RunningBattle(c, req.battleToken);
            PlayerState d = b == null ? null : PlayerById(c, b.DefenderId);
            if (d == null || string.IsNullOrEmpty(req.destructionPercent))
                return new DefaultResponse { status = "not_found", message = "Battle Not Found" };
            int percent = Math.Clamp(int.Parse(req.destructionPercent.Substring(1)), 0, 100);
            int stars = (req.destructionPercent[0] == 't' ? 1 : 0) + (percent >= 50 ? 1 : 0) + (percent >= 100 ? 1 : 0);
            int gold = b.GoldStorageLoot * Math.Clamp(req.goldStoragePercent, 0, 100) / 100 + MineLoot(d, req.goldMinesPercent, b.GoldMineLoot, BuildingHandler.BuildingTypes.goldMine);
            int oil = b.OilStorageLoot * Math.Clamp(req.oilStoragePercent, 0, 100) / 100 + MineLoot(d, req.oilDrillsPercent, b.OilDrillLoot, BuildingHandler.BuildingTypes.oilDrill);
            gold = Math.Min(gold, d.Money);
            oil = Math.Min(oil, d.Oil);
            leagueSD league = c.State.Data.League.leagueStaticData[Math.Min(p.LeagueLevel, c.State.Data.League.leagueStaticData.Count - 1)];
            int goldBonus = stars > 0 ? league.maxGoldBonus * stars / 3 : 0;
            int oilBonus = stars > 0 ? league.maxOilBonus * stars / 3 : 0;
            int rating = stars > 0 ? b.RatingForWin : b.RatingForLose;
            d.Money -= gold;
            d.Oil -= oil;
            p.Money = Math.Min(p.Money + gold + goldBonus, Math.Max(p.Money, c.State.GoldCapacity(p)));
            p.Oil = Math.Min(p.Oil + oil + oilBonus, Math.Max(p.Oil, c.State.OilCapacity(p)));
            p.TotalLoot += gold;
            p.Rating = Math.Max(0, p.Rating + (stars > 0 ? rating : -rating));
            d.Rating = Math.Max(0, d.Rating + (stars > 0 ? -rating : rating));
            p.LeagueLevel = League(p.Rating);
            d.LeagueLevel = League(d.Rating);
            p.TotalGamesPlayed++;
            if (stars > 0)
                p.TotalWins++;
            else
                d.WinDefences++;
            int xp = stars * 10;
            GainXp(p, xp);
            foreach (WeaponBuildItem used in req.usedWeapons ?? new List<WeaponBuildItem>())
                foreach (Weapon w in p.Weapons.Where(w => w.t == used.type))
                    w.c = Math.Max(0, w.c - used.count);
            ChestItem chest = p.Chests.FirstOrDefault(o => o.type == 0 && !o.inCoolDown);
            if (chest != null)
                chest.currentValue = Math.Min(chest.maxValue, chest.currentValue + stars);
            b.Ended = true;
            b.EndTime = c.Now;
            b.GoldLoot = gold;
            b.OilLoot = oil;
            b.Percent = percent;
            b.Stars = stars;
            b.WinRating = rating;
            b.BattleData = req.battleData;
            BattleState avenged = c.State.Battles.FirstOrDefault(o => o.Id == b.RevengeOf);
            if (avenged != null)
                avenged.Type = 1;
            return new FinishBattleResponse
            {
                gameRating = rating, gameXp = xp, goldBonus = goldBonus, goldLoot = gold, oilBonus = oilBonus, oilLoot = oil,
                playerLeagueLevel = p.LeagueLevel, playerMoney = p.Money, playerOil = p.Oil, playerRating = p.Rating,
                playerXp = p.Xp, totalGamesPlayed = p.TotalGamesPlayed, totalWins = p.TotalWins, shardRewards = new List<ShardReward>()
            };
        }

        /// <summary>Any player's castle and profile, read-only.</summary>
        [Command(WebSocketCommand.Command.LEADER_BOARD_ITEM)]
        static object Visit(CommandContext c)
        {
            VisitRequest req = c.Read<VisitRequest>();
            PlayerState d = PlayerById(c, req.requestedPlayerId);
            if (d == null)
                return new DefaultResponse { status = "not_found", message = "Player Not Found" };
            return new LeaderBoardItemResponse { profile = Profile(c, d) };
        }

        [Command(WebSocketCommand.Command.ATTACKS_LIST)]
        static object AttacksList(CommandContext c)
        {
            return new DefencesListResponse { battles = History(c, b => b.AttackerId == c.Player.Id) };
        }

        [Command(WebSocketCommand.Command.DEFENCES_LIST)]
        static object DefencesList(CommandContext c)
        {
            return new DefencesListResponse { battles = History(c, b => b.DefenderId == c.Player.Id) };
        }
    }

    /// <summary>The rules and look-ups the battle commands share.</summary>
    static class BattleRules
    {
        /// <summary>A share of the defender's stored gold and oil is lootable from the storages.</summary>
        internal const int StorageLootPercent = 20;
        internal const int BattleSeconds = 300;

        internal static List<Battle> History(CommandContext c, Func<BattleState, bool> mine)
        {
            List<Battle> list = new List<Battle>();
            foreach (BattleState b in c.State.Battles.Where(b => b.Ended && mine(b)).OrderByDescending(b => b.EndTime))
            {
                PlayerState a = PlayerById(c, b.AttackerId);
                PlayerState d = PlayerById(c, b.DefenderId);
                list.Add(new Battle
                {
                    id = b.Id, type = b.Type, attackerId = b.AttackerId, attackerNickName = a.NickName, attackerAvatarId = a.AvatarId,
                    defenderNickName = d.NickName, defenderAvatarId = d.AvatarId, goldLoot = b.GoldLoot, oilLoot = b.OilLoot,
                    destructionPercent = b.Percent, destructionStar = b.Stars, winRating = b.WinRating, endTime = b.EndTime, battleData = b.BattleData
                });
            }
            return list;
        }

        internal static PlayerState PlayerById(CommandContext c, long id)
        {
            return c.State.PlayersByDevice.Values.FirstOrDefault(o => o.Id == id);
        }

        internal static bool UnderAttack(CommandContext c, PlayerState d)
        {
            return c.State.Battles.Any(b => b.DefenderId == d.Id && b.StartTime > 0 && !b.Ended && b.StartTime + (BattleSeconds + 60) * 1000L > c.Now);
        }

        internal static BattleState RunningBattle(CommandContext c, string token)
        {
            return c.State.Battles.FirstOrDefault(b => b.Token == token && b.AttackerId == c.Player.Id && b.StartTime > 0 && !b.Ended);
        }

        /// <summary>The loot on offer and the rating at stake: 30 each way between equals, more for a stronger defender.</summary>
        internal static BattleState NewBattle(CommandContext c, PlayerState p, PlayerState d)
        {
            BattleState b = new BattleState { Id = c.State.NewId(), Token = Guid.NewGuid().ToString("N"), AttackerId = p.Id, DefenderId = d.Id };
            b.GoldStorageLoot = d.Money * StorageLootPercent / 100;
            b.OilStorageLoot = d.Oil * StorageLootPercent / 100;
            b.GoldMineLoot = d.OfType(BuildingHandler.BuildingTypes.goldMine).Sum(m => MineStock(d, m) / 2);
            b.OilDrillLoot = d.OfType(BuildingHandler.BuildingTypes.oilDrill).Sum(m => MineStock(d, m) / 2);
            b.RatingForWin = Math.Clamp(30 + (d.Rating - p.Rating) / 20, 1, 59);
            b.RatingForLose = 60 - b.RatingForWin;
            c.State.Battles.Add(b);
            return b;
        }

        /// <summary>What a mine or drill holds uncollected: the server keeps no stock for them, so none.</summary>
        internal static int MineStock(PlayerState d, BuildingState mine)
        {
            return 0;
        }

        /// <summary>Each reported mine gives its half stock times its damage, within the battle's mine loot.</summary>
        internal static int MineLoot(PlayerState d, List<FinishBattleDestructionItem> reported, int available, BuildingHandler.BuildingTypes type)
        {
            int loot = 0;
            foreach (FinishBattleDestructionItem r in reported ?? new List<FinishBattleDestructionItem>())
            {
                BuildingState m = d.OfType(type).FirstOrDefault(o => o.Id == r.id);
                if (m != null)
                    loot += MineStock(d, m) / 2 * Math.Clamp(r.percent, 0, 100) / 100;
            }
            return Math.Min(loot, available);
        }

        internal static DefenderItem Defender(CommandContext c, BattleState b, PlayerState d)
        {
            return new DefenderItem
            {
                battleToken = b.Token, goldStorageLoot = b.GoldStorageLoot, oilStorageLoot = b.OilStorageLoot, goldMineLoot = b.GoldMineLoot,
                oilDrillLoot = b.OilDrillLoot, totalGoldLoot = b.GoldStorageLoot + b.GoldMineLoot, totalOilLoot = b.OilStorageLoot + b.OilDrillLoot,
                ratingForWin = b.RatingForWin, ratingForLose = b.RatingForLose, profile = Profile(c, d)
            };
        }

        internal static DefenderProfile Profile(CommandContext c, PlayerState d)
        {
            DefenderNewTowerData t = new DefenderNewTowerData { playerId = d.Id, castleId = d.CastleId, weight = c.State.CastleWeight(d) };
            t.buildings = d.Buildings.Select(b => new NewBuildingsData { id = b.Id, position = b.Position, buildingType = (int)b.Type }).ToList();
            t.plunks = d.Plunks;
            t.blocks = d.Blocks;
            t.woodLevel = d.MaterialLevels[0];
            t.stoneLevel = d.MaterialLevels[1];
            t.steelLevel = d.MaterialLevels[2];
            t.diamondLevel = d.MaterialLevels[3];
            t.redDiamondLevel = d.MaterialLevels[4];
            return new DefenderProfile
            {
                id = d.Id, avatarId = d.AvatarId, nickName = d.NickName, level = d.Level, leagueLevel = d.LeagueLevel, rating = d.Rating,
                diamondLevel = d.MaterialLevels[3], blockItems = d.BlockItems, towerData = t,
                buildingItems = d.Buildings.Select(b => new MatchMakingBuildingItem { id = b.Id, type = (int)b.Type, level = b.Level, currentValue = MineStock(d, b) }).ToList()
            };
        }

        /// <summary>The league whose trophy range holds the rating.</summary>
        internal static int League(int rating)
        {
            for (int i = Prices.Tables.trophyMinimum.Length - 1; i > 0; i--)
                if (rating >= Prices.Tables.trophyMinimum[i])
                    return i;
            return 1;
        }

        /// <summary>The level rule of GameManager.increaseXP: level L needs L * 50 xp up to 200, then more.</summary>
        internal static void GainXp(PlayerState p, int xp)
        {
            p.Xp += xp;
            for (int need = Need(p.Level); p.Xp >= need; need = Need(p.Level))
            {
                p.Xp -= need;
                p.Level++;
            }
        }

        internal static int Need(int level)
        {
            return level <= 200 ? level * 50 : (level - 199) * 500 + 9950;
        }

    }
}
