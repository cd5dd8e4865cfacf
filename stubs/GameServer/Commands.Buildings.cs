// Stands in for the game's server: the town's buildings (free position, create, move, upgrade,
// finish with gems, time and boost tickets, collect), workers, shields and barracks slots.
// Costs, times, limits and production come from the building and VIP static data, gem prices
// from the game's own StaticData tables. A refusal carries a status and a message, which the
// client shows as a toast.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Kind = BuildingHandler.BuildingTypes;
using Cmd = WebSocketCommand.Command;

namespace GameServer
{
    public static partial class Commands
    {
        static readonly Dictionary<int, (Kind kind, Type reply)> buildingCreates = new Dictionary<int, (Kind, Type)>
        {
            { (int)Cmd.CREATE_GOLD_MINE, (Kind.goldMine, typeof(CreateGoldMineResponse)) },
            { (int)Cmd.CREATE_OIL_DRILL, (Kind.oilDrill, typeof(CreateOilDrillResponse)) },
            { (int)Cmd.CREATE_BARRACK, (Kind.barracks, typeof(CreateBarrackResponse)) },
            { (int)Cmd.CREATE_OIL_BARRACK, (Kind.oilBarracks, typeof(CreateOilBarrackResponse)) },
            { (int)Cmd.CREATE_GOLD_STORAGE, (Kind.goldStorage, typeof(CreateGoldStorageResponse)) },
            { (int)Cmd.CREATE_OIL_STORAGE, (Kind.oilStorage, typeof(CreateOilStorageResponse)) },
            { (int)Cmd.CREATE_LAB, (Kind.lab, typeof(CreateLabResponse)) },
            { (int)Cmd.CREATE_ARMORY, (Kind.armory, typeof(CreateArmoryResponse)) },
        };

        static readonly Dictionary<int, (Kind kind, Type reply)> buildingUpgrades = new Dictionary<int, (Kind, Type)>
        {
            { (int)Cmd.UPGRADE_TOWN_HALL, (Kind.townHall, typeof(UpgradeTownHallResponse)) },
            { (int)Cmd.UPGRADE_BARRACK, (Kind.barracks, typeof(UpgradeBarrackResponse)) },
            { (int)Cmd.UPGRADE_OIL_BARRACK, (Kind.oilBarracks, typeof(UpgradeBarrackResponse)) },
            { (int)Cmd.UPGRADE_GOLD_MINE, (Kind.goldMine, typeof(UpgradeGoldMineResponse)) },
            { (int)Cmd.UPGRADE_GOLD_STORAGE, (Kind.goldStorage, typeof(UpgradeGoldStorageResponse)) },
            { (int)Cmd.UPGRADE_OIL_DRILL, (Kind.oilDrill, typeof(UpgradeOilDrillResponse)) },
            { (int)Cmd.UPGRADE_OIL_STORAGE, (Kind.oilStorage, typeof(UpgradeOilStorageResponse)) },
            { (int)Cmd.UPGRADE_LAB, (Kind.lab, typeof(UpgradeLabResponse)) },
            { (int)Cmd.UPGRADE_ARMORY, (Kind.armory, typeof(UpgradeArmoryResponse)) },
            { (int)Cmd.UPGRADE_INVENTORY, (Kind.inventory, typeof(UpgradeInventoryResponse)) },
        };

        static readonly Dictionary<int, Kind> buildingFinishes = new Dictionary<int, Kind>
        {
            { (int)Cmd.FINISH_TOWN_HALL_UPGRADE, Kind.townHall }, { (int)Cmd.FINISH_BARRACK_UPGRADE, Kind.barracks },
            { (int)Cmd.FINISH_OIL_BARRACK_UPGRADE, Kind.oilBarracks }, { (int)Cmd.FINISH_GOLD_MINE_UPGRADE, Kind.goldMine },
            { (int)Cmd.FINISH_GOLD_STORAGE_UPGRADE, Kind.goldStorage }, { (int)Cmd.FINISH_OIL_DRILL_UPGRADE, Kind.oilDrill },
            { (int)Cmd.FINISH_OIL_STORAGE_UPGRADE, Kind.oilStorage }, { (int)Cmd.FINISH_LAB_UPGRADE, Kind.lab },
            { (int)Cmd.FINISH_ARMORY_UPGRADE, Kind.armory }, { (int)Cmd.FINISH_INVENTORY_UPGRADE, Kind.inventory },
        };

        /// <summary>The first free spot for a kind, ground row first, left to right.</summary>
        [Command(Cmd.FIRST_VALID_POS)]
        static object FirstValidPosition(CommandContext c)
        {
            Kind kind = (Kind)c.Read<FindAvailablePositionRequest>().buildingType;
            for (int y = 0; y < 46; y += 9)
                for (int x = 0; x < TownRules.GroundDots; x++)
                    if (TownRules.Fits(c.Player, c.State.Data, kind, x * 46 + y, -1))
                        return new FindAvailablePositionResponse { position = x * 46 + y };
            return new FindAvailablePositionResponse { status = "not_enough_space" };
        }

        /// <summary>A new building at level 0, built to level 1 in the level-1 build time by an idle worker.</summary>
        [Command(Cmd.CREATE_GOLD_MINE)]
        [Command(Cmd.CREATE_OIL_DRILL)]
        [Command(Cmd.CREATE_BARRACK)]
        [Command(Cmd.CREATE_OIL_BARRACK)]
        [Command(Cmd.CREATE_GOLD_STORAGE)]
        [Command(Cmd.CREATE_OIL_STORAGE)]
        [Command(Cmd.CREATE_LAB)]
        [Command(Cmd.CREATE_ARMORY)]
        static object CreateBuilding(CommandContext c)
        {
            (Kind kind, Type reply) = buildingCreates[c.Header.command];
            CreateBuildingWithLocationRequest req = c.Read<CreateBuildingWithLocationRequest>();
            PlayerState p = c.Player;
            StaticTables d = c.State.Data;
            if (p.OfType(kind).Count() >= TownRules.Allowed(d, kind, p.TownHallLevel))
                return TownRules.Refuse("townhall_required", "TownHall lvl Required");
            if (!TownRules.Fits(p, d, kind, req.location, -1))
                return TownRules.Refuse("invalid_position", "Not Enough Space for Build");
            if (p.BusyWorkerCount >= p.MaxWorkerCount)
                return TownRules.Refuse("workers_busy", "All Workers Are Busy!");
            int[] cost = TownRules.Cost(d, kind, 1);
            int usedGem;
            DefaultResponse refused = TownRules.Pay(p, cost, req.payWithGem, out usedGem);
            if (refused != null)
                return refused;
            BuildingState b = c.State.AddBuilding(p, kind, req.location);
            b.Level = 0;
            b.WeaponSlotCount = 3;
            TownRules.StartUpgrade(c, b);
            b.LastCollect = b.UpgradeEnd;
            return TownRules.Reply(reply, p, b, cost, usedGem);
        }

        [Command(Cmd.MOVE_BUILDING)]
        static object MoveBuilding(CommandContext c)
        {
            AddMoveBuildingRequest req = c.Read<AddMoveBuildingRequest>();
            BuildingState b = c.Player.Buildings.FirstOrDefault(x => x.Id == req.id && (int)x.Type == req.buildingType);
            if (b == null)
                return TownRules.Refuse("not_found", "Building Not Found");
            if (!TownRules.Fits(c.Player, c.State.Data, b.Type, req.newPosition, b.Id))
                return TownRules.Refuse("invalid_position", "Not a Valid Position");
            b.Position = req.newPosition;
            return new DefaultResponse();
        }

        /// <summary>
        /// Starts the next level: not at the last level, town hall (or, for the town hall, player)
        /// level high enough, an idle worker, the next level's cost. It ends after that level's
        /// build time (ServerState.Settle).
        /// </summary>
        [Command(Cmd.UPGRADE_TOWN_HALL)]
        [Command(Cmd.UPGRADE_BARRACK)]
        [Command(Cmd.UPGRADE_OIL_BARRACK)]
        [Command(Cmd.UPGRADE_GOLD_MINE)]
        [Command(Cmd.UPGRADE_GOLD_STORAGE)]
        [Command(Cmd.UPGRADE_OIL_DRILL)]
        [Command(Cmd.UPGRADE_OIL_STORAGE)]
        [Command(Cmd.UPGRADE_LAB)]
        [Command(Cmd.UPGRADE_ARMORY)]
        [Command(Cmd.UPGRADE_INVENTORY)]
        static object UpgradeBuilding(CommandContext c)
        {
            (Kind kind, Type reply) = buildingUpgrades[c.Header.command];
            Dictionary<string, object> req;
            BuildingState b = TownRules.Named(c, kind, out req);
            PlayerState p = c.Player;
            StaticTables d = c.State.Data;
            if (b == null)
                return TownRules.Refuse("not_found", "Building Not Found");
            object next = TownRules.Row(d, kind, b.Level + 1);
            if (b.UpgradeEnd > 0 || next == null)
                return TownRules.Refuse("not_upgradable", "Building Can't Be Upgraded Now");
            if (kind == Kind.townHall ? p.Level < TownRules.Field(next, "playerLevelRequired") : p.TownHallLevel < TownRules.Field(next, "townHallLevelRequired"))
                return TownRules.Refuse("townhall_required", kind == Kind.townHall ? "Player Level Required" : "TownHall lvl Required");
            if (p.BusyWorkerCount >= p.MaxWorkerCount)
                return TownRules.Refuse("workers_busy", "All Workers Are Busy!");
            int[] cost = TownRules.Cost(d, kind, b.Level + 1);
            int usedGem;
            DefaultResponse refused = TownRules.Pay(p, cost, TownRules.PayWithGem(req), out usedGem);
            if (refused != null)
                return refused;
            TownRules.StartUpgrade(c, b);
            return TownRules.Reply(reply, p, b, cost, usedGem);
        }

        /// <summary>Finishes a running upgrade for the gems its time left costs; free under the VIP level's instant-finish time.</summary>
        [Command(Cmd.FINISH_TOWN_HALL_UPGRADE)]
        [Command(Cmd.FINISH_BARRACK_UPGRADE)]
        [Command(Cmd.FINISH_OIL_BARRACK_UPGRADE)]
        [Command(Cmd.FINISH_GOLD_MINE_UPGRADE)]
        [Command(Cmd.FINISH_GOLD_STORAGE_UPGRADE)]
        [Command(Cmd.FINISH_OIL_DRILL_UPGRADE)]
        [Command(Cmd.FINISH_OIL_STORAGE_UPGRADE)]
        [Command(Cmd.FINISH_LAB_UPGRADE)]
        [Command(Cmd.FINISH_ARMORY_UPGRADE)]
        [Command(Cmd.FINISH_INVENTORY_UPGRADE)]
        static object FinishBuildingUpgrade(CommandContext c)
        {
            Dictionary<string, object> req;
            BuildingState b = TownRules.Named(c, buildingFinishes[c.Header.command], out req);
            PlayerState p = c.Player;
            if (b == null || b.UpgradeEnd == 0)
                return TownRules.Refuse("not_upgrading", "Nothing To Finish");
            int left = (int)((b.UpgradeEnd - c.Now) / 1000);
            VIPStaticData vip = c.State.Data.Vip.vipStaticDatas.First(v => v.level == p.VipLevel);
            int usedGem = left < vip.instantFinishUpgradeTime ? 0 : Prices.ForTime(left);
            if (usedGem > TownRules.GemsLeft(p))
                return TownRules.Refuse("not_enough_gem", "Not Enough Gems!");
            p.GemsUsed += usedGem;
            TownRules.FinishUpgrade(c, b);
            return new DefaultPlayerGemUsedResponse { usedGem = usedGem, playerUsedGem = p.GemsUsed, playerPurchasedGem = p.GemsPurchased };
        }

        /// <summary>
        /// A building's tickets: a time ticket takes its time off the target's running upgrade
        /// (finishing it when that is more than is left); a boost ticket boosts a gold mine or oil
        /// drill, or with target type 9 every barracks. The lab's tickets (target types 11 and 12) are the lab's, and a
        /// gold or oil ticket fills the storage.
        /// </summary>
        [Command(Cmd.USE_TICKET)]
        static object UseTicket(CommandContext c)
        {
            UseTicketRequest req = c.Read<UseTicketRequest>();
            if (req.targetType == 11 || req.targetType == 12)
                return UseLabTicket(c, req);
            PlayerState p = c.Player;
            Ticket ticket = p.Tickets.FirstOrDefault(t => t.id == req.ticketId);
            RewardSD sd = ticket == null ? null : c.State.Data.Reward.rewards.FirstOrDefault(r => r.name == ticket.name);
            if (sd == null)
                return TownRules.Refuse("not_found", "Ticket Not Found");
            if (sd.goldReward > 0 || sd.oilReward > 0)
                return UseCoinTicket(c, ticket, sd);
            Kind kind = req.targetType == 13 ? Kind.armory : (Kind)req.targetType;
            List<BuildingState> targets = p.Buildings.Where(b => req.targetType == 9
                ? b.Type == Kind.barracks || b.Type == Kind.oilBarracks
                : b.Type == kind && b.Id == req.targetId).ToList();
            UseTicketResponse r = new UseTicketResponse { ticketId = ticket.id };
            if (sd.boostTime > 0 && targets.Count > 0 && (req.targetType == 9 || kind == Kind.goldMine || kind == Kind.oilDrill))
            {
                foreach (BuildingState b in targets)
                {
                    b.BoostStart = b.BoostEnd > c.Now ? b.BoostStart : c.Now;
                    b.BoostEnd = Math.Max(b.BoostEnd, c.Now) + sd.boostTime * 1000L;
                }
                r.boostTime = sd.boostTime;
                r.upgrade = new Upgrade { endTime = targets[0].BoostEnd, duration = sd.boostTime };
            }
            else if (sd.time > 0 && targets.Count == 1 && req.targetType != 9)
            {
                BuildingState b = targets[0];
                if (b.UpgradeEnd == 0)
                    return TownRules.Refuse("not_upgrading", "Nothing To Speed Up");
                b.UpgradeEnd -= sd.time * 1000L;
                if (b.UpgradeEnd <= c.Now)
                    TownRules.FinishUpgrade(c, b);
                r.decreaseTime = sd.time;
                r.upgrade = b.UpgradeEnd > 0 ? new Upgrade { endTime = b.UpgradeEnd, duration = b.UpgradeDuration } : null;
            }
            else
                return new DefaultResponse { status = "error" };
            p.Tickets.Remove(ticket);
            r.totalMoney = p.Money;
            r.totalOil = p.Oil;
            return r;
        }

        /// <summary>
        /// What a mine or drill made since its last collection at its level's hourly rate (plus the
        /// VIP bonus, doubled while boosted), up to its capacity; the storages take what they can
        /// hold and the rest stays in the building.
        /// </summary>
        [Command(Cmd.COLLECT_GOLD_MINE)]
        [Command(Cmd.COLLECT_OIL_DRILL)]
        static object Collect(CommandContext c)
        {
            bool oil = c.Header.command == (int)Cmd.COLLECT_OIL_DRILL;
            Dictionary<string, object> req;
            BuildingState b = TownRules.Named(c, oil ? Kind.oilDrill : Kind.goldMine, out req);
            PlayerState p = c.Player;
            if (b == null || b.UpgradeEnd > 0)
                return TownRules.Refuse("not_collectable", "Building Is Not Ready");
            object row = TownRules.Row(c.State.Data, b.Type, b.Level);
            VIPStaticData vip = c.State.Data.Vip.vipStaticDatas.First(v => v.level == p.VipLevel);
            double rate = TownRules.Field(row, "productionRatePh") * (100 + (oil ? vip.bonusOilProductionRate : vip.bonusGoldProductionRate)) / 100.0;
            long since = Math.Min(b.LastCollect, c.Now);
            long boosted = Math.Max(0, Math.Min(c.Now, b.BoostEnd) - Math.Max(since, b.BoostStart));
            int made = (int)Math.Min(TownRules.Field(row, "capacity"), (c.Now - since + boosted) * rate / 3600000);
            int room = Math.Max(0, oil ? c.State.OilCapacity(p) - p.Oil : c.State.GoldCapacity(p) - p.Money);
            int taken = Math.Min(made, room);
            b.LastCollect = rate > 0 ? c.Now - (long)((made - taken) * 3600000L / rate) : c.Now;
            if (oil)
            {
                p.Oil += taken;
                return new CollectOilDrillResponse { id = b.Id, producedOil = taken, playerCurrentOil = p.Oil, oilDrillCurrentOil = made - taken, lastCollectTime = c.Now, shards = new List<string>() };
            }
            p.Money += taken;
            return new CollectGoldMineResponse { id = b.Id, producedMoney = taken, playerCurrentMoney = p.Money, goldMineCurrentMoney = made - taken, lastCollectTime = c.Now, shards = new List<string>() };
        }

        /// <summary>The third, fourth and fifth workers for gems, at WorkerManager.getGoldForBuy's prices.</summary>
        [Command(Cmd.PURCHASE_WORKER)]
        static object PurchaseWorker(CommandContext c)
        {
            PlayerState p = c.Player;
            int price = p.MaxWorkerCount == 2 ? 500 : p.MaxWorkerCount == 3 ? 1500 : p.MaxWorkerCount == 4 ? 4000 : -1;
            if (price < 0)
                return TownRules.Refuse("no_more_worker", "No more Workers Available");
            if (price > TownRules.GemsLeft(p))
                return TownRules.Refuse("not_enough_gem", "Not Enough Gems!");
            p.GemsUsed += price;
            p.MaxWorkerCount++;
            return new DefaultPlayerGemUsedResponse { usedGem = price, playerUsedGem = p.GemsUsed, playerPurchasedGem = p.GemsPurchased };
        }

        /// <summary>A shield for gems; none while a shield or its cooldown runs.</summary>
        [Command(Cmd.PURCHASE_SHIELD)]
        static object PurchaseShield(CommandContext c)
        {
            int type = c.Read<PurchaseShieldRequest>().shieldType;
            PlayerState p = c.Player;
            if (type < 0 || type >= TownRules.shields.Length)
                return TownRules.Refuse("not_found", "Shield Not Found");
            if (p.ShieldEnd > c.Now || p.CoolDownEnd > c.Now)
                return TownRules.Refuse("already_in_shield", "Your Castle Already has a Shield!");
            int[] s = TownRules.shields[type];
            if (s[2] > TownRules.GemsLeft(p))
                return TownRules.Refuse("not_enough_gem", "Not Enough Gems!");
            p.GemsUsed += s[2];
            p.ShieldEnd = c.Now + s[0] * 3600000L;
            p.CoolDownEnd = p.ShieldEnd + s[1] * 3600000L;
            return new PurchaseShieldResponse
            {
                activated = true, shieldStartTime = c.Now, shieldEndTime = p.ShieldEnd, coolDownStartTime = p.ShieldEnd, coolDownEndTime = p.CoolDownEnd,
                usedGem = s[2], playerUsedGem = p.GemsUsed, playerPurchasedGem = p.GemsPurchased,
            };
        }

        /// <summary>One more weapon slot in a barracks, up to 7, for 100 gems per slot past the third (the stand-in's own price).</summary>
        [Command(Cmd.BARRACK_BUY_SLOT)]
        [Command(Cmd.OIL_BARRACK_BUY_SLOT)]
        static object BuySlot(CommandContext c)
        {
            long id = c.Read<UpgradeBarrackRequest>().barrackId;
            Kind kind = c.Header.command == (int)Cmd.BARRACK_BUY_SLOT ? Kind.barracks : Kind.oilBarracks;
            PlayerState p = c.Player;
            BuildingState b = p.OfType(kind).FirstOrDefault(x => x.Id == id);
            if (b == null)
                return TownRules.Refuse("not_found", "Building Not Found");
            int slots = Math.Max(3, b.WeaponSlotCount);
            int price = 100 * (slots - 2);
            if (slots >= 7)
                return TownRules.Refuse("max_slot", "No More Slots");
            if (price > TownRules.GemsLeft(p))
                return TownRules.Refuse("not_enough_gem", "Not Enough Gems!");
            p.GemsUsed += price;
            b.WeaponSlotCount = slots + 1;
            return new BuyBarracksSlotResponse { slotCount = b.WeaponSlotCount, usedGem = price, playerUsedGem = p.GemsUsed, playerPurchasedGem = p.GemsPurchased };
        }
    }

    /// <summary>The town's rules the building commands share: static-data rows, costs and gem prices, room on the ground.</summary>
    static class TownRules
    {
        /// <summary>Dots across the ground (287 units in steps of 5); rows are 9 dots (45 units) apart.</summary>
        internal const int GroundDots = 57;

        /// <summary>The request field that names the building, the same in the upgrade and finish requests.</summary>
        internal static readonly Dictionary<Kind, string> idFields = new Dictionary<Kind, string>
        {
            { Kind.townHall, "townHallId" }, { Kind.barracks, "barrackId" }, { Kind.oilBarracks, "oilBarrackId" },
            { Kind.goldMine, "goldMineId" }, { Kind.goldStorage, "goldStorageId" }, { Kind.oilDrill, "oilDrillId" },
            { Kind.oilStorage, "oilStorageId" }, { Kind.lab, "labId" }, { Kind.armory, "armoryId" }, { Kind.inventory, "inventoryId" },
        };

        /// <summary>Shields by shieldType, in the order the game's texts list them: hours, cooldown hours, gems.
        /// No static data gives them, so these are the stand-in's own.</summary>
        internal static readonly int[][] shields = { new[] { 12, 36, 100 }, new[] { 8, 24, 70 }, new[] { 2, 2, 20 } };

        internal static DefaultResponse Refuse(string status, string message)
        {
            return new DefaultResponse { status = status, message = message };
        }

        /// <summary>The static-data row of a kind at a level, or null past its table.</summary>
        internal static object Row(StaticTables d, Kind kind, int level)
        {
            StaticDataBuildingResponse b = d.Building;
            IList rows = kind == Kind.townHall ? b.townHallSD : kind == Kind.barracks ? b.barracksSD : kind == Kind.oilBarracks ? b.oilBarracksSD
                : kind == Kind.goldMine ? b.goldMineSD : kind == Kind.goldStorage ? b.goldStorageSD : kind == Kind.oilDrill ? b.oilDrillsSD
                : kind == Kind.oilStorage ? b.oilStorageSD : kind == Kind.lab ? b.labSD : kind == Kind.armory ? b.armorySD
                : kind == Kind.inventory ? (IList)b.inventorySD : null;
            return rows != null && level >= 0 && level < rows.Count ? rows[level] : null;
        }

        internal static int Field(object row, string name)
        {
            FieldInfo f = row == null ? null : row.GetType().GetField(name);
            return f == null ? 0 : (int)f.GetValue(row);
        }

        internal static void Put(object o, string name, object value)
        {
            FieldInfo f = o.GetType().GetField(name);
            if (f != null)
                f.SetValue(o, Convert.ChangeType(value, f.FieldType));
        }

        /// <summary>Gold and oil for a level: oil barracks cost oil, the armory both.</summary>
        internal static int[] Cost(StaticTables d, Kind kind, int level)
        {
            object row = Row(d, kind, level);
            int cost = Field(row, "buildCost");
            return kind == Kind.oilBarracks ? new[] { 0, cost } : new[] { cost + Field(row, "buildGoldCost"), Field(row, "buildOilCost") };
        }

        /// <summary>How many of a kind the town hall's level allows.</summary>
        internal static int Allowed(StaticTables d, Kind kind, int townHallLevel)
        {
            string count = kind == Kind.goldMine ? "goldMineCount" : kind == Kind.goldStorage ? "goldBoxCount" : kind == Kind.oilDrill ? "oilDrillCount"
                : kind == Kind.oilStorage ? "oilStorageCount" : kind == Kind.barracks ? "barracksCount" : kind == Kind.oilBarracks ? "oilBarracksCount" : null;
            if (count != null)
                return Field(Row(d, Kind.townHall, townHallLevel), count);
            return townHallLevel >= Field(Row(d, kind, 1), "townHallLevelRequired") ? 1 : 0;
        }

        internal static int GemsLeft(PlayerState p)
        {
            return p.GemsPurchased - p.GemsUsed;
        }

        /// <summary>Takes the cost; with payWithGem the shortfall of gold and oil is bought with gems.</summary>
        internal static DefaultResponse Pay(PlayerState p, int[] cost, bool gem, out int usedGem)
        {
            int shortGold = Math.Max(0, cost[0] - p.Money), shortOil = Math.Max(0, cost[1] - p.Oil);
            usedGem = Prices.ForGold(shortGold) + Prices.ForOil(shortOil);
            if (usedGem > 0 && !gem)
                return Refuse("not_enough_resource", shortGold > 0 ? "Not Enough Gold!" : "Not Enough Oil!");
            if (usedGem > GemsLeft(p))
                return Refuse("not_enough_gem", "Not Enough Gems!");
            p.Money -= cost[0] - shortGold;
            p.Oil -= cost[1] - shortOil;
            p.GemsUsed += usedGem;
            return null;
        }

        /// <summary>The footprint in dots: the wide kinds are 40 units, the others 25.</summary>
        internal static int Width(Kind kind)
        {
            return kind == Kind.townHall || kind == Kind.barracks || kind == Kind.oilBarracks || kind == Kind.inventory ? 8 : 5;
        }

        /// <summary>On the ground or a row the town hall's castle height allows, clear of every other building.</summary>
        internal static bool Fits(PlayerState p, StaticTables d, Kind kind, int position, long except)
        {
            int x = position / 46, y = position % 46, w = Width(kind);
            int rows = Field(Row(d, Kind.townHall, p.TownHallLevel), "castleHeight");
            if (x < 0 || x + w > GroundDots || y % 9 != 0 || y / 9 >= Math.Max(1, rows))
                return false;
            return !p.Buildings.Any(b => b.Id != except && b.Position % 46 == y && b.Position / 46 < x + w && x < b.Position / 46 + Width(b.Type));
        }

        internal static void StartUpgrade(CommandContext c, BuildingState b)
        {
            b.UpgradeDuration = Field(Row(c.State.Data, b.Type, b.Level + 1), "buildTime");
            b.UpgradeEnd = c.Now + b.UpgradeDuration * 1000L;
            b.BoostEnd = Math.Min(b.BoostEnd, c.Now);
        }

        internal static void FinishUpgrade(CommandContext c, BuildingState b)
        {
            b.Level++;
            b.UpgradeEnd = 0;
            b.LastCollect = Math.Min(b.LastCollect, c.Now);
            c.State.UnlockMaterials(c.Player);
        }

        /// <summary>A building reply: the named fields its class has.</summary>
        internal static object Reply(Type type, PlayerState p, BuildingState b, int[] cost, int usedGem)
        {
            object r = Activator.CreateInstance(type);
            Put(r, "id", b.Id);
            Put(r, "location", b.Position);
            Put(r, "currentLevel", b.Level);
            Put(r, "nextLevel", b.Level + 1);
            Put(r, "playerNewMoney", p.Money);
            Put(r, "playerNewOil", p.Oil);
            Put(r, "currentOil", p.Oil);
            Put(r, "usedMoney", cost[0]);
            Put(r, "usedOil", cost[1]);
            Put(r, "usedGem", usedGem);
            Put(r, "playerPurchasedGem", p.GemsPurchased);
            Put(r, "playerUsedGem", p.GemsUsed);
            return r;
        }

        /// <summary>The building a request names by its kind's id field.</summary>
        internal static BuildingState Named(CommandContext c, Kind kind, out Dictionary<string, object> request)
        {
            request = c.Read<Dictionary<string, object>>();
            object id;
            long wanted = request.TryGetValue(idFields[kind], out id) ? Convert.ToInt64(id) : -1;
            return c.Player.OfType(kind).FirstOrDefault(b => b.Id == wanted);
        }

        internal static bool PayWithGem(Dictionary<string, object> request)
        {
            object gem;
            return request.TryGetValue("payWithGem", out gem) && Convert.ToBoolean(gem);
        }
    }
}
