// Stands in for the game's server: the commands of the start path (static data, server time,
// profile, castle, weapons, messages, quests, chests, profile patch), answered from the
// player's state with the classes WebSocketManager's handlers read.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public static partial class Commands
    {
        /// <summary>Every table whose version the client lacks, at StaticTables.Version.</summary>
        [Command(WebSocketCommand.Command.CHECK_STATIC_DATA_VERSION)]
        static object CheckStaticDataVersion(CommandContext c)
        {
            CheckVersionRequest req = c.Read<CheckVersionRequest>();
            StaticTables d = c.State.Data;
            int v = StaticTables.Version;
            StaticDataVersionResponse r = new StaticDataVersionResponse();
            r.buildingVer = r.weaponVersion = r.materialVersion = r.leagueVersion = r.rewardVersion = v;
            r.vipVersion = r.blockVersion = r.avatarVersion = r.questVersion = v;
            r.staticDataBuildingResponse = req.buildingVersion < v ? d.Building : null;
            r.staticDataWeaponResponse = req.weaponVersion < v ? d.Weapon : null;
            r.staticDataMaterialResponse = req.materialVersion < v ? d.Material : null;
            r.staticDataLeagueResponse = req.leagueVersion < v ? d.League : null;
            r.staticDataRewardResponse = req.rewardVersion < v ? d.Reward : null;
            r.staticDataVIPResponse = req.vipVersion < v ? d.Vip : null;
            r.staticDataBlockResponse = req.blockVersion < v ? d.Block : null;
            r.staticDataAvatarResponse = req.avatarVersion < v ? d.Avatar : null;
            r.staticDataQuestResponse = req.questVersion < v ? d.Quest : null;
            return r;
        }

        [Command(WebSocketCommand.Command.GET_SERVER_TIME)]
        static object GetServerTime(CommandContext c)
        {
            return new DefaultResponse { message = c.Now.ToString() };
        }

        [Command(WebSocketCommand.Command.PLAYER_PROFILE)]
        static object PlayerProfile(CommandContext c)
        {
            PlayerState p = c.Player;
            ServerState s = c.State;
            DateTime now = DateTimeOffset.FromUnixTimeMilliseconds(c.Now).UtcDateTime;
            long nextDay = Ms(now.Date.AddDays(1));
            long nextMonth = Ms(new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc).AddMonths(1));
            PlayerProfileResponse r = new PlayerProfileResponse();
            FillCommon(r, p);
            r.id = p.Id;
            r.avatarId = p.AvatarId;
            r.deviceId = p.DeviceId;
            r.registered = true;
            r.achievements = p.Achievements;
            r.blockItems = p.BlockItems;
            r.castle = new Castle { id = p.CastleId, weight = s.CastleWeight(p), upgrade = MaterialUpgrade(p) };
            r.castle.woodLevel = p.MaterialLevels[0];
            r.castle.stoneLevel = p.MaterialLevels[1];
            r.castle.steelLevel = p.MaterialLevels[2];
            r.castle.diamondLevel = p.MaterialLevels[3];
            r.castle.redDiamondLevel = p.MaterialLevels[4];
            r.castle.woodUpdating = p.MaterialUpgrading == 0;
            r.castle.stoneUpdating = p.MaterialUpgrading == 1;
            r.castle.steelUpdating = p.MaterialUpgrading == 2;
            r.castle.diamondUpdating = p.MaterialUpgrading == 3;
            r.castle.redDiamondUpdating = p.MaterialUpgrading == 4;
            r.dailyLoginAwardAvailable = p.DailyLoginAwardAvailable;
            r.dailyLoginCounter = p.DailyLoginCounter;
            r.dailyLoginNextAwardTime = nextDay;
            r.dailyLoginRewardsResetTime = nextMonth;
            r.lastDayOfMonth = DateTime.DaysInMonth(now.Year, now.Month);
            r.dailyMissions = p.Missions;
            r.dailyMissionCount = p.Missions.Count;
            r.nextMissionAvailableTime = nextDay;
            r.questsEnabled = true;
            r.monthLeagueEndTime = nextMonth;
            r.weekLeagueEndTime = Ms(now.Date.AddDays(7 - ((int)now.DayOfWeek + 6) % 7));
            r.starterDailyLoginAwardAvailable = p.StarterDailyLoginAwardAvailable;
            r.starterDailyLoginCounter = p.StarterDailyLoginCounter;
            r.starterDailyLoginNextAwardTime = nextDay;
            r.specialPurchaseAvailable = true;
            r.shard = p.Shards;
            r.shield = new Shield { inShield = p.ShieldEnd > c.Now, endTime = p.ShieldEnd, inCoolDown = p.CoolDownEnd > c.Now, coolDownEndTime = p.CoolDownEnd };
            r.singlePlayerData = p.SinglePlayerData;
            r.tickets = p.Tickets;
            r.totalLoot = p.TotalLoot;
            r.town = MakeTown(p);
            r.weapons = p.Weapons;
            r.upgradeStart = p.WeaponUpgradeStart;
            r.upgradeEnd = p.WeaponUpgradeEnd;
            return r;
        }

        [Command(WebSocketCommand.Command.LITE_PLAYER_PROFILE)]
        static object LitePlayerProfile(CommandContext c)
        {
            PlayerState p = c.Player;
            LitePlayerProfileResponse r = new LitePlayerProfileResponse();
            FillCommon(r, p);
            r.id = p.Id;
            r.avatarId = p.AvatarId;
            r.deviceId = p.DeviceId;
            r.registered = true;
            r.goldCapacity = c.State.GoldCapacity(p);
            r.oilCapacity = c.State.OilCapacity(p);
            r.maxWorkerCount = p.MaxWorkerCount;
            r.busyWorkerCount = p.BusyWorkerCount;
            r.dailyLoginAwardAvailable = p.DailyLoginAwardAvailable;
            r.dailyLoginCounter = p.DailyLoginCounter;
            r.starterDailyLoginAwardAvailable = p.StarterDailyLoginAwardAvailable;
            r.starterDailyLoginCounter = p.StarterDailyLoginCounter;
            r.specialPurchaseAvailable = true;
            r.totalLoot = p.TotalLoot;
            return r;
        }

        // The fields both profile classes share, by name.
        static void FillCommon(dynamic r, PlayerState p)
        {
            r.advisingCode = p.AdvisingCode;
            r.email = p.Email;
            r.gemsPurchased = p.GemsPurchased;
            r.gemsUsed = p.GemsUsed;
            r.locale = p.Locale;
            r.leagueLevel = p.LeagueLevel;
            r.level = p.Level;
            r.money = p.Money;
            r.nickName = p.NickName;
            r.oil = p.Oil;
            r.rating = p.Rating;
            r.totalGamesPlayed = p.TotalGamesPlayed;
            r.totalWins = p.TotalWins;
            r.winDefences = p.WinDefences;
            r.xp = p.Xp;
            r.vipGemUsed = p.VipGemUsed;
            r.vipLevel = p.VipLevel;
        }

        static long Ms(DateTime utc)
        {
            return new DateTimeOffset(utc, TimeSpan.Zero).ToUnixTimeMilliseconds();
        }

        static Upgrade MaterialUpgrade(PlayerState p)
        {
            return p.MaterialUpgrading < 0 ? null : new Upgrade { endTime = p.MaterialUpgradeEnd, duration = p.MaterialUpgradeDuration };
        }

        /// <summary>The town's lists, one entry per building in the player's order.</summary>
        static Town MakeTown(PlayerState p)
        {
            Town t = new Town { id = p.TownId, maxWorkerCount = p.MaxWorkerCount, busyWorkerCount = p.BusyWorkerCount };
            t.townHalls = p.OfType(BuildingHandler.BuildingTypes.townHall).Select(b => new TownHall { current = Item<TownHallItem>(b, p), upgrade = Up(b) }).ToList();
            t.barracks = p.OfType(BuildingHandler.BuildingTypes.barracks).Select(b => new Barrack { current = Item<BarracksItem>(b, p), upgrade = Up(b) }).ToList();
            t.labs = p.OfType(BuildingHandler.BuildingTypes.lab).Select(b => new Lab { current = Item<LabItem>(b, p), upgrade = Up(b) }).ToList();
            t.armories = p.OfType(BuildingHandler.BuildingTypes.armory).Select(b => new Armory { current = Item<ArmoryItem>(b, p), upgrade = Up(b) }).ToList();
            t.goldMines = p.OfType(BuildingHandler.BuildingTypes.goldMine).Select(b => new GoldMine { current = Item<GoldMineItem>(b, p), upgrade = Up(b) }).ToList();
            t.goldStorage = p.OfType(BuildingHandler.BuildingTypes.goldStorage).Select(b => new GoldStorage { current = Item<GoldStorageItem>(b, p), upgrade = Up(b) }).ToList();
            t.oilStorage = p.OfType(BuildingHandler.BuildingTypes.oilStorage).Select(b => new OilStorage { current = Item<OilStorageItem>(b, p), upgrade = Up(b) }).ToList();
            t.oilDrills = p.OfType(BuildingHandler.BuildingTypes.oilDrill).Select(b => new OilDrill { current = Item<OilDrillItem>(b, p), upgrade = Up(b) }).ToList();
            t.oilBarracks = p.OfType(BuildingHandler.BuildingTypes.oilBarracks).Select(b => new OilBarracks { current = Item<OilBarracksItem>(b, p), upgrade = Up(b) }).ToList();
            t.inventories = p.OfType(BuildingHandler.BuildingTypes.inventory).Select(b => new Inventory { current = Item<InventoryItem>(b, p), upgrade = Up(b) }).ToList();
            foreach (OilBarracks o in t.oilBarracks)
                o.current.weaponSlotCount = p.Buildings.First(b => b.Id == o.current.id).WeaponSlotCount;
            foreach (GoldMine g in t.goldMines)
                g.current.boosted = BoostWindow(p, g.current.id, out g.boostStart, out g.boostEnd);
            foreach (OilDrill o in t.oilDrills)
                o.current.boosted = BoostWindow(p, o.current.id, out o.boostStart, out o.boostEnd);
            return t;
        }

        static bool BoostWindow(PlayerState p, long id, out long start, out long end)
        {
            BuildingState b = p.Buildings.First(x => x.Id == id);
            start = b.BoostStart;
            end = b.BoostEnd;
            return end > ServerState.Now();
        }

        static T Item<T>(BuildingState b, PlayerState p) where T : BuildingItem, new()
        {
            return new T { id = b.Id, level = b.Level, townId = p.TownId, updating = b.UpgradeEnd > 0 };
        }

        static Upgrade Up(BuildingState b)
        {
            return b.UpgradeEnd > 0 ? new Upgrade { endTime = b.UpgradeEnd, duration = b.UpgradeDuration } : null;
        }

        /// <summary>Buildings, planks and blocks by dot position (x * 46 + y), and the materials.</summary>
        [Command(WebSocketCommand.Command.GET_CASTLE_DATA)]
        static object GetCastleData(CommandContext c)
        {
            PlayerState p = c.Player;
            NewTowerDataResponse r = new NewTowerDataResponse();
            r.playerId = p.Id;
            r.castleId = p.CastleId;
            r.weight = c.State.CastleWeight(p);
            r.buildings = p.Buildings.Select(b => new NewBuildingsData { id = b.Id, position = b.Position, buildingType = (int)b.Type }).ToList();
            r.plunks = p.Plunks;
            r.blocks = p.Blocks;
            r.woodLevel = p.MaterialLevels[0];
            r.stoneLevel = p.MaterialLevels[1];
            r.steelLevel = p.MaterialLevels[2];
            r.diamondLevel = p.MaterialLevels[3];
            r.redDiamondLevel = p.MaterialLevels[4];
            r.woodUpdating = p.MaterialUpgrading == 0;
            r.stoneUpdating = p.MaterialUpgrading == 1;
            r.steelUpdating = p.MaterialUpgrading == 2;
            r.diamondUpdating = p.MaterialUpgrading == 3;
            r.redDiamondUpdating = p.MaterialUpgrading == 4;
            r.upgrade = MaterialUpgrade(p);
            return r;
        }

        /// <summary>Weapons, the research window and the build queue as the JSON text the client decodes.</summary>
        [Command(WebSocketCommand.Command.GET_WEAPON_LIST)]
        static object GetWeaponList(CommandContext c)
        {
            PlayerState p = c.Player;
            WeaponsListResponse r = new WeaponsListResponse();
            r.weapons = p.Weapons;
            r.upgradeStart = p.WeaponUpgradeStart;
            r.upgradeEnd = p.WeaponUpgradeEnd;
            JsonData queue = new JsonData();
            queue.SetJsonType(JsonType.Array);
            foreach (Weapon q in p.WeaponQueue)
            {
                JsonData item = new JsonData();
                item["t"] = q.t;
                item["c"] = q.c;
                queue.Add(item);
            }
            r.queue = queue.ToJson();
            r.buildingWeaponEnd = p.BuildingWeaponEnd;
            return r;
        }

        [Command(WebSocketCommand.Command.GET_PLAYER_MESSAGE)]
        static object GetPlayerMessage(CommandContext c)
        {
            return new MessagesListResponse { messages = c.Player.Messages };
        }

        /// <summary>Every quest, done when the player's state meets its code, and claimed as recorded.</summary>
        [Command(WebSocketCommand.Command.GET_QUESETS)]
        static object GetQuests(CommandContext c)
        {
            PlayerState p = c.Player;
            return new QuestsListResponse
            {
                quests = c.State.Data.Quest.quests.Select(q => new QuestItem { questStaticDataId = q.id, done = QuestDone(p, q.code), claimed = p.ClaimedQuests.Contains(q.id) }).ToList()
            };
        }

        static readonly Dictionary<string, BuildingHandler.BuildingTypes> questKinds = new Dictionary<string, BuildingHandler.BuildingTypes>
        {
            { "townhall", BuildingHandler.BuildingTypes.townHall }, { "lab", BuildingHandler.BuildingTypes.lab },
            { "barracks", BuildingHandler.BuildingTypes.barracks }, { "gold_mine", BuildingHandler.BuildingTypes.goldMine },
            { "oil_barracks", BuildingHandler.BuildingTypes.oilBarracks }, { "oil_drill", BuildingHandler.BuildingTypes.oilDrill },
            { "oil_storage", BuildingHandler.BuildingTypes.oilStorage }, { "gold_storage", BuildingHandler.BuildingTypes.goldStorage },
            { "armory", BuildingHandler.BuildingTypes.armory },
        };

        /// <summary>
        /// Codes are "kind_build", "kind_up_N", and three of their own. A player starts with a gold
        /// mine and a gold storage, so building those means a second one ("Build Your Second ...").
        /// </summary>
        static bool QuestDone(PlayerState p, string code)
        {
            if (code == "3_successful_attacks")
                return p.TotalWins >= 3;
            if (code == "vip_up")
                return p.VipLevel > 1;
            if (code == "craft_block")
                return p.BlockItems.Count > 0;
            string kind = code;
            int level = 1;
            int up = code.LastIndexOf("_up_");
            if (code.EndsWith("_build"))
                kind = code.Substring(0, code.Length - "_build".Length);
            else if (up > 0)
            {
                kind = code.Substring(0, up);
                level = int.Parse(code.Substring(up + 4));
            }
            if (kind == "weapon")
                return p.Weapons.Any(w => w.l >= level);
            BuildingHandler.BuildingTypes type;
            int count = code == "gold_mine_build" || code == "gold_storage_build" ? 2 : 1;
            return questKinds.TryGetValue(kind, out type) && p.OfType(type).Count(b => b.Level >= level) >= count;
        }

        [Command(WebSocketCommand.Command.GET_CHESTS)]
        static object GetChests(CommandContext c)
        {
            return new ChestsResponse { chests = c.Player.Chests };
        }

        /// <summary>
        /// Stores each field the patch carries. A nickname that is blank or another player's is
        /// refused with "forbidden", which the client answers with its nickname dialog.
        /// </summary>
        [Command(WebSocketCommand.Command.UPDATE_PROFILE_INFORMATION)]
        static object UpdateProfileInformation(CommandContext c)
        {
            PlayerPatchRequest req = c.Read<PlayerPatchRequest>();
            PlayerState p = c.Player;
            if (req.nickName != null)
            {
                string name = req.nickName.Trim();
                if (name.Length == 0 || c.State.PlayersByDevice.Values.Any(o => o != p && o.NickName == name))
                    return new DefaultResponse { status = "forbidden" };
                p.NickName = name;
            }
            if (req.notificationToken != null)
            {
                p.NotificationToken = req.notificationToken;
                Console.WriteLine("GameServer: player " + p.Id + ": push token " + p.NotificationToken);
            }
            if (req.locale != null)
                p.Locale = req.locale;
            if (req.email != null)
                p.Email = req.email;
            if (req.mobileNumber != null)
                p.MobileNumber = req.mobileNumber;
            if (req.referrerAdvisingCode != null)
            {
                // Another player's invite code, taken once, gives 200 gems.
                if (p.ReferrerAdvisingCode != null || !c.State.PlayersByDevice.Values.Any(o => o != p && o.AdvisingCode == req.referrerAdvisingCode))
                    return new DefaultResponse { status = "not_found", message = "Invalid invite code" };
                p.ReferrerAdvisingCode = req.referrerAdvisingCode;
                p.GemsPurchased += 200;
            }
            if (req.singlePlayerData != null)
                p.SinglePlayerData = req.singlePlayerData;
            return new UpdatePlayerInfoResponse { gemsPurchased = p.GemsPurchased, gemsUsed = p.GemsUsed };
        }
    }
}
