// Stands in for the game's server: the players it keeps in memory and the static data it
// computes with (the same src/Resources/*.json the client bundles, parsed with LitJson into the
// game's own record classes, the way PatchManager does).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>The nine static-data tables, each at Version.</summary>
    public class StaticTables
    {
        public const int Version = 2;
        public StaticDataBuildingResponse Building;
        public StaticDataWeaponResponse Weapon;
        public StaticDataMaterialResponse Material;
        public StaticDataLeagueResponse League;
        public StaticDataRewardResponse Reward;
        public StaticDataVIPResponse Vip;
        public StaticDataBlockResponse Block;
        public StaticDataAvatarResponse Avatar;
        public StaticDataQuestResponse Quest;

        public static StaticTables Load(string dir)
        {
            StaticTables t = new StaticTables();
            t.Building = Read<StaticDataBuildingResponse>(dir, "building");
            t.Weapon = Read<StaticDataWeaponResponse>(dir, "weapon");
            t.Material = Read<StaticDataMaterialResponse>(dir, "mat");
            t.League = Read<StaticDataLeagueResponse>(dir, "league");
            t.Reward = Read<StaticDataRewardResponse>(dir, "reward");
            t.Vip = Read<StaticDataVIPResponse>(dir, "vip");
            t.Block = Read<StaticDataBlockResponse>(dir, "block");
            t.Avatar = Read<StaticDataAvatarResponse>(dir, "avatar");
            t.Quest = Read<StaticDataQuestResponse>(dir, "quest");
            return t;
        }

        static T Read<T>(string dir, string name)
        {
            return JsonMapper.ToObject<T>(File.ReadAllText(Path.Combine(dir, name + ".json")));
        }

        /// <summary>The weapon's static row at a level (1 and up), or null past its last level.</summary>
        public WeaponSD WeaponRow(int type, int level)
        {
            return level < 1 ? null : Weapon.weaponSD.Where(w => w.type == type).ElementAtOrDefault(level - 1);
        }

        /// <summary>Weapon server types in weaponSD order, each once.</summary>
        public List<int> WeaponTypes()
        {
            return Weapon.weaponSD.Select(w => w.type).Distinct().ToList();
        }
    }

    /// <summary>One building of the town; Type is a BuildingHandler.BuildingTypes value.</summary>
    public class BuildingState
    {
        public BuildingHandler.BuildingTypes Type;
        public long Id;
        public int Level;
        /// <summary>Dot index in the castle (x * 46 + y).</summary>
        public int Position;
        /// <summary>Server time in ms when the running upgrade ends; 0 when none runs.</summary>
        public long UpgradeEnd;
        public int UpgradeDuration;
        public int WeaponSlotCount;
        /// <summary>Mines and drills: server time in ms that production counts from, and a boost's window.</summary>
        public long LastCollect;
        public long BoostStart;
        public long BoostEnd;
    }

    /// <summary>One player as the server keeps it.</summary>
    /// <summary>The game's own price tables (the fields of its StaticData) and its gem prices (GameManager.getRequiredGemFor*).</summary>
    public static class Prices
    {
        public static readonly StaticData Tables = new StaticData();

        public static int ForTime(int seconds)
        {
            return Gems(Tables.timesForGem, Tables.gemsForTime, seconds);
        }

        public static int ForGold(int gold)
        {
            return gold <= 0 ? 0 : Gems(Tables.goldsForGem, Tables.gemsForGold, gold);
        }

        public static int ForOil(int oil)
        {
            return oil <= 0 ? 0 : Gems(Tables.oilsForGem, Tables.gemsForGold, oil);
        }

        /// <summary>The first and last steps' prices outside the table, linear between two steps inside it.</summary>
        static int Gems(int[] steps, int[] gems, int needed)
        {
            if (needed <= steps[0])
                return gems[0];
            int last = steps.Length - 1;
            if (needed >= steps[last])
                return gems[last];
            int i = 1;
            while (needed > steps[i])
                i++;
            return (int)Math.Round((needed - steps[i - 1]) / ((steps[i] - steps[i - 1]) / ((float)gems[i] - gems[i - 1])) + gems[i - 1]);
        }
    }

    public class PlayerState
    {
        public long Id;
        public string DeviceId;
        public string GpUserId;
        public string NickName;
        public string Email;
        public string Locale;
        public string NotificationToken;
        public string SinglePlayerData;
        public string AdvisingCode;
        public string ReferrerAdvisingCode;
        public string MobileNumber;
        public int AvatarId;
        /// <summary>Avatars bought for gems (the free ones are everyone's).</summary>
        public HashSet<int> Avatars = new HashSet<int>();
        public int Money;
        public int Oil;
        public int GemsPurchased;
        public int GemsUsed;
        public int Xp;
        public int Level;
        public int Rating;
        public int LeagueLevel;
        public int VipLevel;
        public int VipGemUsed;
        public int TotalGamesPlayed;
        public int TotalWins;
        public int WinDefences;
        public long TotalLoot;
        public int DailyLoginCounter;
        public bool DailyLoginAwardAvailable;
        public int StarterDailyLoginCounter;
        public bool StarterDailyLoginAwardAvailable;
        public long ShieldEnd;
        public long CoolDownEnd;

        // Town.
        public long TownId;
        public int MaxWorkerCount;
        public List<BuildingState> Buildings = new List<BuildingState>();

        // Castle: planks and blocks by dot position, material levels (wood, stone, steel,
        // diamond, red diamond) and the one material research that may run.
        public long CastleId;
        public List<NewPlunksData> Plunks = new List<NewPlunksData>();
        public List<NewBlocksData> Blocks = new List<NewBlocksData>();
        public int[] MaterialLevels = new int[5];
        public int MaterialUpgrading = -1;
        public long MaterialUpgradeEnd;
        public int MaterialUpgradeDuration;

        // Army: weapons by server type (c count, l level, u researching), the research window and
        // the build queue (t type, c count) whose head weapon is done at BuildingWeaponEnd.
        public List<Weapon> Weapons = new List<Weapon>();
        public long WeaponUpgradeStart;
        public long WeaponUpgradeEnd;
        public List<Weapon> WeaponQueue = new List<Weapon>();
        public long BuildingWeaponEnd;

        public List<BlockItem> BlockItems = new List<BlockItem>();
        public List<Ticket> Tickets = new List<Ticket>();
        public List<Message> Messages = new List<Message>();
        public List<DailyMission> Missions = new List<DailyMission>();
        public List<Achievement> Achievements = new List<Achievement>();
        public List<ChestItem> Chests = new List<ChestItem>();
        public HashSet<int> ClaimedQuests = new HashSet<int>();
        public Shard Shards = new Shard();
        /// <summary>Open WebSocket connections: a player with one is online.</summary>
        public int Online;

        // Rewards over time: the UTC day and Monday-based week last settled, and each daily
        // mission's counter value when it was given (Commands.SettleRewards).
        public long RewardDay;
        public long LeagueWeek;
        public Dictionary<long, long> MissionStart = new Dictionary<long, long>();

        public IEnumerable<BuildingState> OfType(BuildingHandler.BuildingTypes type)
        {
            return Buildings.Where(b => b.Type == type);
        }

        public int TownHallLevel
        {
            get { return OfType(BuildingHandler.BuildingTypes.townHall).Select(b => b.Level).DefaultIfEmpty(0).Max(); }
        }

        public int BusyWorkerCount
        {
            get { return Buildings.Count(b => b.UpgradeEnd > 0); }
        }
    }

    /// <summary>Everything the server keeps: the static data and the players.</summary>
    public class ServerState
    {
        public StaticTables Data;
        public Dictionary<string, PlayerState> PlayersByDevice = new Dictionary<string, PlayerState>();
        public Dictionary<string, PlayerState> PlayersByToken = new Dictionary<string, PlayerState>();
        /// <summary>Battles handed out, running and ended (Commands.Battle.cs).</summary>
        public List<BattleState> Battles = new List<BattleState>();
        public List<News> News = new List<News>();
        long nextId = 1;

        public ServerState(StaticTables data)
        {
            Data = data;
        }

        public long NewId()
        {
            return nextId++;
        }

        /// <summary>Moves the server's clock forward (tests: time that passes without waiting for it).</summary>
        public static long ClockOffset;

        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ClockOffset;
        }

        /// <summary>A fresh login token for the player; earlier tokens stay valid.</summary>
        public string IssueToken(PlayerState p)
        {
            string token = Guid.NewGuid().ToString("N");
            PlayersByToken[token] = p;
            return token;
        }

        /// <summary>
        /// A new player's starting state, as TutorialHandler.PreparePlayerFakeProfile and
        /// PrepareFakeCastleResponse (past the tutorial's planks) show it: a level-1 town hall,
        /// gold mine, gold storage and inventory (what a level-1 town hall allows), 5000 gold
        /// (the level-1 storage's capacity), 50 gems, ten granites and every other weapon at
        /// level 1, wood researched.
        /// </summary>
        public PlayerState CreatePlayer(string deviceId, string locale)
        {
            PlayerState p = new PlayerState();
            p.Id = NewId();
            p.DeviceId = deviceId;
            p.Locale = string.IsNullOrEmpty(locale) ? "EN" : locale;
            p.AdvisingCode = "A" + (1000 + p.Id);
            p.AvatarId = 1;
            p.Oil = 0;
            p.GemsPurchased = 50;
            p.Level = 1;
            p.Rating = 1200;
            p.LeagueLevel = 1;
            p.VipLevel = 1;
            p.DailyLoginCounter = 1;
            p.DailyLoginAwardAvailable = true;
            p.StarterDailyLoginCounter = 1;
            p.StarterDailyLoginAwardAvailable = true;
            p.TownId = NewId();
            p.MaxWorkerCount = 2;
            p.CastleId = NewId();
            AddBuilding(p, BuildingHandler.BuildingTypes.townHall, 1472);
            AddBuilding(p, BuildingHandler.BuildingTypes.inventory, 414);
            AddBuilding(p, BuildingHandler.BuildingTypes.goldStorage, 828);
            AddBuilding(p, BuildingHandler.BuildingTypes.goldMine, 1104);
            p.Money = GoldCapacity(p);
            p.Plunks.Add(new NewPlunksData { startPosition = 1434, endPosition = 1426 });
            p.Plunks.Add(new NewPlunksData { startPosition = 1435, endPosition = 1895 });
            p.Plunks.Add(new NewPlunksData { startPosition = 1894, endPosition = 1886 });
            UnlockMaterials(p);
            foreach (int type in Data.WeaponTypes())
                p.Weapons.Add(new Weapon { t = type, l = 1, c = type == 11 ? 10 : 0 });
            p.Chests.Add(new ChestItem { id = NewId(), type = 0, maxValue = 20 });
            p.Chests.Add(new ChestItem { id = NewId(), type = 2, maxValue = 10 });
            PlayersByDevice[deviceId] = p;
            return p;
        }

        public BuildingState AddBuilding(PlayerState p, BuildingHandler.BuildingTypes type, int position)
        {
            BuildingState b = new BuildingState { Type = type, Id = NewId(), Level = 1, Position = position };
            p.Buildings.Add(b);
            return b;
        }

        /// <summary>
        /// mat.json's level 1 of a material costs nothing and asks only a town hall level: a player whose town hall
        /// has reached it holds the material at level 1 at least.
        /// </summary>
        public void UnlockMaterials(PlayerState p)
        {
            StaticDataMaterialResponse m = Data.Material;
            List<MaterialSD>[] sds = { m.woodSD, m.stoneSD, m.steelSD, m.diamondSD, m.redDiamondSD };
            for (int i = 0; i < sds.Length; i++)
                if (p.MaterialLevels[i] == 0 && sds[i][1].townHallLevelRequired <= p.TownHallLevel)
                    p.MaterialLevels[i] = 1;
        }

        /// <summary>
        /// Finishes whatever upgrade, research, build queue or chest cooldown is due (a town hall upgrade unlocking
        /// materials), then settles the rewards (Commands.SettleRewards).
        /// </summary>
        public void Settle(PlayerState p, long now)
        {
            foreach (BuildingState b in p.Buildings.Where(b => b.UpgradeEnd > 0 && b.UpgradeEnd <= now))
            {
                b.Level++;
                b.UpgradeEnd = 0;
            }
            UnlockMaterials(p);
            if (p.MaterialUpgrading >= 0 && p.MaterialUpgradeEnd <= now)
            {
                p.MaterialLevels[p.MaterialUpgrading]++;
                p.MaterialUpgrading = -1;
            }
            foreach (Weapon w in p.Weapons.Where(w => w.u && p.WeaponUpgradeEnd <= now))
            {
                w.l++;
                w.u = false;
            }
            // The queue builds one weapon at a time; BuildingWeaponEnd is when the head one is done.
            while (p.WeaponQueue.Count > 0 && p.BuildingWeaponEnd <= now)
            {
                Weapon q = p.WeaponQueue[0];
                p.Weapons.First(w => w.t == q.t).c++;
                if (--q.c == 0)
                    p.WeaponQueue.RemoveAt(0);
                if (p.WeaponQueue.Count > 0)
                    p.BuildingWeaponEnd += WeaponBuildSeconds(p, p.WeaponQueue[0].t) * 1000L;
            }
            foreach (ChestItem c in p.Chests.Where(c => c.inCoolDown && c.coolDownEndTime <= now))
            {
                c.inCoolDown = false;
                c.currentValue = 0;
            }
            Commands.SettleRewards(this, p, now);
        }

        /// <summary>
        /// Seconds to build one weapon, as the client counts them: the level-1 build time, shared by
        /// every barracks at the weapon's required level (oil weapons: one oil barracks).
        /// </summary>
        public int WeaponBuildSeconds(PlayerState p, int type)
        {
            WeaponSD sd = Data.WeaponRow(type, 1);
            int barracks = type >= 40 ? 1 : p.OfType(BuildingHandler.BuildingTypes.barracks).Count(b => b.Level >= sd.barracksLevelRequired);
            return sd.buildingTime / Math.Max(1, barracks);
        }

        public int GoldCapacity(PlayerState p)
        {
            return p.OfType(BuildingHandler.BuildingTypes.goldStorage).Sum(b => Data.Building.goldStorageSD[b.Level].goldCapacity);
        }

        public int OilCapacity(PlayerState p)
        {
            return p.OfType(BuildingHandler.BuildingTypes.oilStorage).Sum(b => Data.Building.oilStorageSD[b.Level].oilCapacity);
        }

        /// <summary>
        /// A plank's weight by material (wood, stone, metal, blue diamond, red diamond): what the client's
        /// woodLevelManager, stoneLevelManager, metalLevelManager, blueDiamondLevelManager and
        /// redDiamondLevelManager set as woodSelfManager.weight, the same at every level.
        /// </summary>
        public static readonly int[] PlankWeights = { 1, 2, 4, 8, 15 };

        /// <summary>
        /// The castle's weight as the client counts it: each plank weighs its material's weight, whatever its
        /// length (only its physics mass grows with length). Blocks add none: the client takes the weight
        /// only from the castle data and the plank replies.
        /// </summary>
        public int CastleWeight(PlayerState p)
        {
            return p.Plunks.Sum(k => PlankWeights[k.plunkType]);
        }
    }
}
