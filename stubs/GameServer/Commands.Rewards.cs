// Stands in for the game's server: messages and their rewards (claim 42, news 44), daily missions
// (18, renew 105), tickets (76, use 77), the league board and the top lists (86, 88-92), and what
// the player earns over time: the monthly and the starter login rewards, the daily missions, the
// week's league reward, achievements, quests and the attack and mission chests, posted as the
// messages (41) the client claims. Levels follow the client's rule (GameManager.increaseXP).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public static partial class Commands
    {
        const long DayMs = 86400000;
        const int MissionRenewCost = 100;
        const long AttackChestCoolDownMs = DayMs;

        // No static data says what a mission, a chest or a quest gives; these are the stand-in's own.
        static readonly string[][] missionRewards = { new[] { "tkt_g_5k" }, new[] { "tkt_g_5k", "tkt_o_5k" }, new[] { "tkt_g_20k", "tkt_t_1h" } };
        const string MissionChestRewards = "[\"rwd_gem_20\", \"tkt_g_20k\", \"tkt_o_20k\"]";
        const string AttackChestRewards = "[\"rwd_gem_10\", \"tkt_g_5k\", \"tkt_t_1h\"]";
        const string QuestChestRewards = "[\"rwd_gem_10\", \"rwd_xp_50\", \"tkt_g_5k\"]";

        /// <summary>A mission kind: its text, its target per mission size, and the counter it follows.</summary>
        class MissionKind
        {
            public string Text;
            public int PerSize;
            public Func<PlayerState, long> Counter;
        }

        static readonly MissionKind[] missionKinds =
        {
            new MissionKind { Text = "Win {0} attacks", PerSize = 1, Counter = p => p.TotalWins },
            new MissionKind { Text = "Loot {0} gold", PerSize = 5000, Counter = p => p.TotalLoot },
            new MissionKind { Text = "Upgrade {0} buildings", PerSize = 1, Counter = p => p.Buildings.Sum(b => Math.Max(b.Level - 1, 0)) },
        };

        /// <summary>
        /// An achievement chain as AchievmentHandler lists it: three levels of a counter, each worth
        /// its gems and achievementXp. Its "steal_oil" chain is left out: no oil loot is kept.
        /// </summary>
        class AchievementKind
        {
            public string Name;
            public Func<PlayerState, long> Counter;
            public long[] Required;
            public int[] Gems;
        }

        static readonly int[] achievementXp = { 10, 100, 1000 };

        static long MaxLevel(PlayerState p, BuildingHandler.BuildingTypes type)
        {
            return p.OfType(type).Select(b => b.Level).DefaultIfEmpty(0).Max();
        }

        static readonly AchievementKind[] achievementKinds =
        {
            new AchievementKind { Name = "upgrade_town_hall", Counter = p => p.TownHallLevel, Required = new long[] { 3, 5, 8 }, Gems = new[] { 5, 10, 20 } },
            new AchievementKind { Name = "upgrade_gold_mine", Counter = p => MaxLevel(p, BuildingHandler.BuildingTypes.goldMine), Required = new long[] { 2, 5, 10 }, Gems = new[] { 2, 5, 10 } },
            new AchievementKind { Name = "upgrade_barrack", Counter = p => MaxLevel(p, BuildingHandler.BuildingTypes.barracks), Required = new long[] { 2, 5, 8 }, Gems = new[] { 3, 10, 15 } },
            new AchievementKind { Name = "upgrade_lab", Counter = p => MaxLevel(p, BuildingHandler.BuildingTypes.lab), Required = new long[] { 2, 5, 8 }, Gems = new[] { 3, 10, 15 } },
            new AchievementKind { Name = "steal_gold", Counter = p => p.TotalLoot, Required = new long[] { 20000, 1000000, 100000000 }, Gems = new[] { 2, 10, 20 } },
            new AchievementKind { Name = "achieve_rating", Counter = p => p.Rating, Required = new long[] { 1075, 1750, 2500 }, Gems = new[] { 5, 10, 450 } },
            new AchievementKind { Name = "defend", Counter = p => p.WinDefences, Required = new long[] { 10, 250, 5000 }, Gems = new[] { 5, 10, 100 } },
            new AchievementKind { Name = "upgrade_oil_drill", Counter = p => MaxLevel(p, BuildingHandler.BuildingTypes.oilDrill), Required = new long[] { 2, 5, 10 }, Gems = new[] { 5, 20, 50 } },
            new AchievementKind { Name = "upgrade_oil_storage", Counter = p => MaxLevel(p, BuildingHandler.BuildingTypes.oilStorage), Required = new long[] { 3, 5, 8 }, Gems = new[] { 5, 20, 100 } },
            new AchievementKind { Name = "upgrade_oil_barrack", Counter = p => MaxLevel(p, BuildingHandler.BuildingTypes.oilBarracks), Required = new long[] { 2, 5, 8 }, Gems = new[] { 10, 50, 100 } },
        };

        /// <summary>
        /// Run before every command (ServerState.Settle): a new day moves the login counters on (a
        /// new month starts the monthly list again), a new week (from Monday) posts the past week's
        /// league reward by rank, cooled-down missions are replaced, and every reward the player has
        /// earned and not claimed stands as a message.
        /// </summary>
        internal static void SettleRewards(ServerState s, PlayerState p, long now)
        {
            long day = now / DayMs;
            if (p.RewardDay == 0)
            {
                p.RewardDay = day;
                p.LeagueWeek = (day + 3) / 7;
            }
            if (day > p.RewardDay)
            {
                if (Month(day) != Month(p.RewardDay))
                    p.DailyLoginCounter = 1;
                else if (!p.DailyLoginAwardAvailable)
                    p.DailyLoginCounter++;
                p.DailyLoginAwardAvailable = true;
                if (!p.StarterDailyLoginAwardAvailable && p.StarterDailyLoginCounter < 8)
                {
                    p.StarterDailyLoginCounter++;
                    p.StarterDailyLoginAwardAvailable = p.StarterDailyLoginCounter <= 7;
                }
                p.RewardDay = day;
            }
            if ((day + 3) / 7 > p.LeagueWeek)
            {
                p.LeagueWeek = (day + 3) / 7;
                int rank = s.PlayersByDevice.Values.Where(o => o.LeagueLevel == p.LeagueLevel).OrderByDescending(o => o.Rating).ThenBy(o => o.Id).ToList().IndexOf(p) + 1;
                WeekLeagueStaticData row = s.Data.Reward.weekLeagueRewards.FirstOrDefault(r => r.leagueLevel == p.LeagueLevel && r.startRank <= rank && rank <= r.endRank);
                if (row != null)
                    p.Messages.Add(new Message { id = s.NewId(), type = 7, title = "week_league_reward", body = row.rewardName });
            }

            for (int i = 0; i < 3; i++)
            {
                if (i == p.Missions.Count)
                    p.Missions.Add(NewMission(s, p));
                else if (p.Missions[i].inCoolDown && p.Missions[i].cdEndTime <= now)
                    p.Missions[i] = NewMission(s, p);
            }
            foreach (DailyMission m in p.Missions.Where(m => !m.inCoolDown))
            {
                m.cCount = (int)Math.Min(m.tCount, missionKinds[m.id % missionKinds.Length].Counter(p) - p.MissionStart[m.id]);
                if (m.cCount >= m.tCount)
                    Post(s, p, 5, "daily_mission", m.id.ToString(), JsonMapper.ToJson(missionRewards[m.size - 1]), 0, 20 * m.size);
            }

            if (p.DailyLoginAwardAvailable)
                Post(s, p, 4, "daily_login_reward", null, null, 0, 0);
            StarterDailyLoginStaticData starter = s.Data.Reward.starterDailyLoginRewards.FirstOrDefault(r => r.day == p.StarterDailyLoginCounter);
            if (p.StarterDailyLoginAwardAvailable && starter != null)
                Post(s, p, 6, "starter_daily_login_reward", starter.name, null, 0, 0);
            foreach (AchievementKind a in achievementKinds)
                for (int level = 1; level <= 3; level++)
                    if (a.Counter(p) >= a.Required[level - 1] && !p.Achievements.Any(h => h.name == a.Name && h.level == level))
                        Post(s, p, 3, "achievement", level + "_" + a.Name, null, a.Gems[level - 1], achievementXp[level - 1]);
            foreach (ChestItem c in p.Chests.Where(c => c.currentValue >= c.maxValue && !c.inCoolDown))
            {
                if (c.type == 2 || c.type == 3)
                    Post(s, p, 10, "mission_chest", c.id.ToString(), MissionChestRewards, 0, 0);
                else
                    Post(s, p, 11, "attack_chest", c.id.ToString(), AttackChestRewards, 0, 0);
            }
            foreach (QuestStaticData q in s.Data.Quest.quests.Where(q => !p.ClaimedQuests.Contains(q.id) && QuestDone(p, q.code)))
                Post(s, p, 12, q.id.ToString(), q.code, QuestChestRewards, 0, 0);
        }

        static int Month(long day)
        {
            DateTime d = DateTime.UnixEpoch.AddDays(day);
            return d.Year * 12 + d.Month;
        }

        /// <summary>Posts the message unless the same one is already waiting.</summary>
        static void Post(ServerState s, PlayerState p, int type, string title, string body, string data, int gems, int xp)
        {
            if (!p.Messages.Any(m => m.type == type && m.title == title && m.body == body))
                p.Messages.Add(new Message { id = s.NewId(), type = type, title = title, body = body, data = data, gemReward = gems, xpReward = xp });
        }

        /// <summary>The kind comes from the id, the size (1 to 3) too; progress counts from now on.</summary>
        static DailyMission NewMission(ServerState s, PlayerState p)
        {
            long id = s.NewId();
            MissionKind kind = missionKinds[id % missionKinds.Length];
            int size = 1 + (int)(id / missionKinds.Length % 3);
            p.MissionStart[id] = kind.Counter(p);
            return new DailyMission { id = id, size = size, tCount = size * kind.PerSize, desc = string.Format(kind.Text, size * kind.PerSize) };
        }

        static int Need(int level)
        {
            return level <= 200 ? level * 50 : (level - 199) * 500 + 9950;
        }

        /// <summary>XP as the client counts it: a level needs Need(level), and a level-up starts again at 0.</summary>
        internal static void AddXp(PlayerState p, int xp)
        {
            while (p.Xp + xp >= Need(p.Level))
            {
                xp -= Need(p.Level) - p.Xp;
                p.Level++;
                p.Xp = 0;
            }
            p.Xp += xp;
        }

        /// <summary>
        /// Gives the named rewards: gems, XP and weapons at once; gold, oil, time and boost as
        /// tickets of that name (the client's ticketGold, ticketOil, ticketTime, ticketBoost), used
        /// later from the inventory.
        /// </summary>
        static void Grant(ServerState s, PlayerState p, IEnumerable<string> names, List<Ticket> tickets)
        {
            foreach (string name in names)
            {
                RewardSD r = s.Data.Reward.rewards.First(x => x.name == name);
                p.GemsPurchased += r.gemReward;
                AddXp(p, r.xpReward);
                if (r.weaponReward != null)
                    p.Weapons.First(w => w.t == s.Data.Weapon.weaponSD.First(sd => sd.name == r.weaponReward).type).c++;
                if (r.goldReward > 0 || r.oilReward > 0 || r.time > 0 || r.boostTime > 0)
                {
                    Ticket t = new Ticket { id = s.NewId(), name = name };
                    p.Tickets.Add(t);
                    tickets.Add(t);
                }
            }
        }

        static IEnumerable<string> Names(string json)
        {
            return string.IsNullOrEmpty(json) ? new string[0] : JsonMapper.ToObject<string[]>(json);
        }

        /// <summary>
        /// Claims one waiting message: its gems and XP, the rewards its data or body names, and what
        /// the claim means for its kind (login claimed for today, mission cooling down and its points
        /// to the mission chest, chest emptied, quest or achievement level done).
        /// </summary>
        [Command(WebSocketCommand.Command.CLAIM_MESSAGE)]
        static object ClaimMessage(CommandContext c)
        {
            ClaimMessageRequest req = c.Read<ClaimMessageRequest>();
            PlayerState p = c.Player;
            ServerState s = c.State;
            Message m = p.Messages.FirstOrDefault(x => x.id == req.messageId && x.type != 2);
            if (m == null)
                return new DefaultResponse { status = "not_found", message = "Nothing to claim" };
            p.Messages.Remove(m);
            ClaimMessageResponse r = new ClaimMessageResponse { tickets = new List<Ticket>(), shards = new List<string>() };
            p.GemsPurchased += m.gemReward;
            AddXp(p, m.xpReward);
            Grant(s, p, Names(m.data), r.tickets);
            switch (m.type)
            {
                case 3:
                    int cut = m.body.IndexOf('_');
                    p.Achievements.Add(new Achievement { level = int.Parse(m.body.Substring(0, cut)), name = m.body.Substring(cut + 1) });
                    break;
                case 4:
                    Grant(s, p, Names(s.Data.Reward.dailyLoginRewards.First(d => d.day == p.DailyLoginCounter).name), r.tickets);
                    p.DailyLoginAwardAvailable = false;
                    break;
                case 5:
                    DailyMission mission = p.Missions.First(x => x.id == long.Parse(m.body));
                    mission.inCoolDown = true;
                    mission.cdEndTime = c.Now + mission.size * 7200 * 1000L;
                    foreach (ChestItem chest in p.Chests.Where(x => x.type == 2 || x.type == 3))
                        chest.currentValue = Math.Min(chest.maxValue, chest.currentValue + mission.size);
                    break;
                case 6:
                case 7:
                    Grant(s, p, Names(m.body), r.tickets);
                    if (m.type == 6)
                        p.StarterDailyLoginAwardAvailable = false;
                    break;
                case 10:
                case 11:
                    ChestItem claimed = p.Chests.First(x => x.id == long.Parse(m.body));
                    claimed.currentValue = 0;
                    claimed.inCoolDown = m.type == 11;
                    claimed.coolDownEndTime = m.type == 11 ? c.Now + AttackChestCoolDownMs : 0;
                    break;
                case 12:
                    p.ClaimedQuests.Add(int.Parse(m.title));
                    break;
            }
            SettleRewards(s, p, c.Now);
            r.playerPurchasedGem = p.GemsPurchased;
            r.playerUsedGem = p.GemsUsed;
            r.playerXP = p.Xp;
            r.playerLevel = p.Level;
            return r;
        }

        [Command(WebSocketCommand.Command.GET_NEWS)]
        static object GetNews(CommandContext c)
        {
            return new NewsListResponse { news = c.State.News };
        }

        [Command(WebSocketCommand.Command.GET_DAILY_MISSIONS)]
        static object GetDailyMissions(CommandContext c)
        {
            return new DailyMissionResponse { dailyMissions = c.Player.Missions, dailyMissionCount = c.Player.Missions.Count, missionsRenewCost = MissionRenewCost };
        }

        /// <summary>A mission cooling down is replaced by a new one at once, for gems.</summary>
        [Command(WebSocketCommand.Command.RENEW_MISSION)]
        static object RenewMission(CommandContext c)
        {
            RenewMissionRequest req = c.Read<RenewMissionRequest>();
            PlayerState p = c.Player;
            int index = p.Missions.FindIndex(m => m.id == req.missionId);
            if (index < 0 || !p.Missions[index].inCoolDown)
                return new DefaultResponse { status = "not_in_cooldown", message = "This mission can't be renewed" };
            if (p.GemsPurchased - p.GemsUsed < MissionRenewCost)
                return new DefaultResponse { status = "not_enough_gem", message = "Not enough gems" };
            p.GemsUsed += MissionRenewCost;
            p.Missions[index] = NewMission(c.State, p);
            return new DefaultPlayerGemUsedResponse { playerPurchasedGem = p.GemsPurchased, playerUsedGem = p.GemsUsed, usedGem = MissionRenewCost };
        }

        [Command(WebSocketCommand.Command.GET_TICKETS)]
        static object GetTickets(CommandContext c)
        {
            return new TicketsListResponse { tickets = c.Player.Tickets };
        }

        /// <summary>A gold or oil ticket fills the storage up to its capacity (what is over is lost, as the client warns).</summary>
        static object UseCoinTicket(CommandContext c, Ticket t, RewardSD r)
        {
            PlayerState p = c.Player;
            p.Tickets.Remove(t);
            p.Money = Math.Max(p.Money, Math.Min(c.State.GoldCapacity(p), p.Money + r.goldReward));
            p.Oil = Math.Max(p.Oil, Math.Min(c.State.OilCapacity(p), p.Oil + r.oilReward));
            return new UseTicketResponse { ticketId = t.id, totalMoney = p.Money, totalOil = p.Oil };
        }

        /// <summary>The player's league by rating: the top 20, then a gap row and the player when lower.</summary>
        [Command(WebSocketCommand.Command.LEAGUE_LEADER_BOARD_LIST)]
        static object LeagueLeaderBoard(CommandContext c)
        {
            PlayerState p = c.Player;
            List<PlayerState> league = c.State.PlayersByDevice.Values.Where(o => o.LeagueLevel == p.LeagueLevel).OrderByDescending(o => o.Rating).ThenBy(o => o.Id).ToList();
            List<LeaderBoardListItem> rows = league.Take(20).Select((o, i) => Row(o, i + 1)).ToList();
            int rank = league.IndexOf(p) + 1;
            if (rank > 20)
            {
                rows.Add(new LeaderBoardListItem { rank = -1, id = -1 });
                rows.Add(Row(p, rank));
            }
            return new LeaderBoardListResponse { players = rows };
        }

        static LeaderBoardListItem Row(PlayerState o, int rank)
        {
            return new LeaderBoardListItem { id = o.Id, rank = rank, nickName = o.NickName, level = o.Level, rating = o.Rating, avatarId = o.AvatarId, leagueLevel = o.LeagueLevel };
        }

        /// <summary>
        /// The top 50 by a counter, of the players who have chosen a nickname (the client prints it
        /// as is), as rows of T (the four item classes share their fields by name).
        /// </summary>
        static List<T> Top<T>(CommandContext c, Func<PlayerState, long> by, Action<T, PlayerState> more) where T : new()
        {
            return c.State.PlayersByDevice.Values.Where(o => !string.IsNullOrEmpty(o.NickName)).OrderByDescending(by).ThenBy(o => o.Id).Take(50).Select(o =>
            {
                dynamic r = new T();
                r.id = o.Id;
                r.nickName = o.NickName;
                r.level = o.Level;
                r.rating = o.Rating;
                r.leagueLevel = o.LeagueLevel;
                r.avatarId = o.AvatarId;
                more((T)r, o);
                return (T)r;
            }).ToList();
        }

        [Command(WebSocketCommand.Command.TOP_RATING_PLAYERS)]
        static object TopRatingPlayers(CommandContext c)
        {
            return new TopRatingPlayersResponse { topRatingPlayers = Top<TopRatingPlayersItem>(c, o => o.Rating, (r, o) => { }) };
        }

        [Command(WebSocketCommand.Command.TOP_ATTACKERS)]
        static object TopAttackers(CommandContext c)
        {
            return new TopAttackersResponse { topAttackers = Top<TopAttackerItem>(c, o => o.TotalWins, (r, o) => r.totalWins = o.TotalWins) };
        }

        [Command(WebSocketCommand.Command.TOP_DEFENDERS)]
        static object TopDefenders(CommandContext c)
        {
            return new TopDefendersResponse { topDefenders = Top<TopDefenderItem>(c, o => o.WinDefences, (r, o) => r.winDefences = o.WinDefences) };
        }

        /// <summary>The server keeps one loot total (TotalLoot, gold); oil loot is not counted apart.</summary>
        [Command(WebSocketCommand.Command.TOP_ROBBERS)]
        static object TopRobbers(CommandContext c)
        {
            return new TopRobbersResponse { topRobbers = Top<TopRobberItem>(c, o => o.TotalLoot, (r, o) => r.totalGoldLoot = o.TotalLoot) };
        }
    }
}
