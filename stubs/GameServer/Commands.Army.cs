// Stands in for the game's server: the army and lab commands (the weapon build queue, finishing it
// with gems or cancelling it, weapon and material research, finishing research with gems or a time
// ticket), answered from the player's state and the static weapon, material, building, VIP and
// reward data, with the game's own gem price tables.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

namespace GameServer
{
    public static partial class Commands
    {
        /// <summary>
        /// The queue changes the client gathered in a second (operation 1 adds, 2 takes out), or the
        /// whole queue from the barracks' start button (no operation: the queue takes these counts).
        /// Weapons are paid at their level's build cost, gold or oil by type, and gems cover what is
        /// short when payWithGem is set; taking one out gives its cost back. A weapon needs a
        /// barracks at its level, a new kind a free slot, and all of them room in the inventory.
        /// </summary>
        [Command(WebSocketCommand.Command.PROCESS_WEAPON_QUEUE)]
        static object ProcessWeaponQueue(CommandContext c)
        {
            ProcessWeaponQueueRequest req = c.Read<ProcessWeaponQueueRequest>();
            PlayerState p = c.Player;
            StaticTables d = c.State.Data;
            List<Weapon> queue = p.WeaponQueue.Select(q => new Weapon { t = q.t, c = q.c }).ToList();
            int gold = 0, oil = 0;
            bool grew = false;
            foreach (WeaponBuildItem item in req.weaponBuildItems)
            {
                Weapon w = p.Weapons.FirstOrDefault(x => x.t == item.type);
                if (w == null)
                    return Army.Refusal("not_available", "Unknown weapon");
                Weapon q = queue.FirstOrDefault(x => x.t == item.type);
                if (q == null)
                    queue.Add(q = new Weapon { t = item.type });
                int want = item.operationType == 1 ? q.c + item.count : item.operationType == 2 ? Math.Max(0, q.c - item.count) : item.count;
                if (want > q.c && d.WeaponRow(w.t, 1).barracksLevelRequired > Army.BarracksLevel(p, w.t))
                    return Army.Refusal("not_available", "Barracks level is too low");
                grew |= want > q.c;
                int cost = d.WeaponRow(w.t, w.l).buildingCost * (want - q.c);
                if (w.t >= 40)
                    oil += cost;
                else
                    gold += cost;
                q.c = want;
            }
            queue.RemoveAll(q => q.c == 0);
            if (queue.Count > Army.SlotsPerBarracks)
                return Army.Refusal("no_free_slot", "No free slot");
            if (grew && Army.Housing(d, p.Weapons) + Army.Housing(d, queue) > d.Building.inventorySD[Army.InventoryLevel(p)].weaponSpace)
                return Army.Refusal("not_enough_space", "Not enough space");
            int gems;
            DefaultResponse refused = Army.Pay(c.State, p, gold, oil, req.payWithGem, out gems);
            if (refused != null)
                return refused;
            if (queue.Count > 0 && (p.WeaponQueue.Count == 0 || p.WeaponQueue[0].t != queue[0].t))
                p.BuildingWeaponEnd = c.Now + c.State.WeaponBuildSeconds(p, queue[0].t) * 1000L;
            p.WeaponQueue = queue;
            return new WeaponQueueProcessResponse
            {
                playerNewMoney = p.Money, playerNewOil = p.Oil, playerPurchasedGem = p.GemsPurchased, playerUsedGem = p.GemsUsed,
                usedGem = gems, usedMoney = gold, usedOil = oil, queue = JsonMapper.ToJson(p.WeaponQueue), buildingWeaponEnd = p.BuildingWeaponEnd
            };
        }

        /// <summary>Every queued weapon at once, for the gems of the time the queue still needs.</summary>
        [Command(WebSocketCommand.Command.FINISH_ALL_WEAPON_BUILD)]
        static object FinishAllWeaponBuild(CommandContext c)
        {
            PlayerState p = c.Player;
            if (p.WeaponQueue.Count == 0)
                return Army.Refusal("not_building", "No weapons are being built");
            int seconds = Army.SecondsLeft(p.BuildingWeaponEnd, c.Now) + p.WeaponQueue.Sum(q => q.c * c.State.WeaponBuildSeconds(p, q.t)) - c.State.WeaponBuildSeconds(p, p.WeaponQueue[0].t);
            int gems = Prices.ForTime(seconds);
            if (gems > p.GemsPurchased - p.GemsUsed)
                return Army.Refusal("not_enough_gem", "Not enough gems");
            p.GemsUsed += gems;
            foreach (Weapon q in p.WeaponQueue)
                p.Weapons.First(w => w.t == q.t).c += q.c;
            p.WeaponQueue.Clear();
            return new FinishAllWeaponsBuildResponse
            {
                playerPurchasedGem = p.GemsPurchased, playerUsedGem = p.GemsUsed, usedGem = gems, playerNewXp = p.Xp,
                weapons = p.Weapons, upgradeStart = p.WeaponUpgradeStart, upgradeEnd = p.WeaponUpgradeEnd
            };
        }

        /// <summary>Empties the queue and gives back half of what it cost, up to the storages' room.</summary>
        [Command(WebSocketCommand.Command.CANCEL_WEAPON_BUILD)]
        static object CancelWeaponBuild(CommandContext c)
        {
            PlayerState p = c.Player;
            StaticTables d = c.State.Data;
            if (p.WeaponQueue.Count == 0)
                return Army.Refusal("not_building", "No weapons are being built");
            Func<Weapon, int> cost = q => q.c * d.WeaponRow(q.t, p.Weapons.First(w => w.t == q.t).l).buildingCost;
            int gold = p.WeaponQueue.Where(q => q.t < 40).Sum(cost) / 2;
            int oil = p.WeaponQueue.Where(q => q.t >= 40).Sum(cost) / 2;
            p.Money = Math.Min(c.State.GoldCapacity(p), p.Money + gold);
            p.Oil = Math.Min(c.State.OilCapacity(p), p.Oil + oil);
            p.WeaponQueue.Clear();
            return new RefundResponse { playerMoney = p.Money, playerOil = p.Oil, refundedCost = gold + oil };
        }

        /// <summary>The weapon's next level, when the barracks allows its current one and the lab the next.</summary>
        [Command(WebSocketCommand.Command.RESEARCH_WEAPON)]
        static object ResearchWeapon(CommandContext c)
        {
            WeaponUpgradeRequest req = c.Read<WeaponUpgradeRequest>();
            PlayerState p = c.Player;
            int type = WeaponManager.getWeaponTypeForServer(WeaponManager.getWeaponTypeByName(req.type));
            Weapon w = p.Weapons.FirstOrDefault(x => x.t == type);
            WeaponSD next = w == null ? null : c.State.Data.WeaponRow(type, w.l + 1);
            if (next == null || c.State.Data.WeaponRow(type, w.l).barracksLevelRequired > Army.BarracksLevel(p, type))
                return Army.Refusal("not_available", "This weapon can't be researched");
            MaterialUpgradeResponse r = Army.StartResearch(c, req.type, next.laboratoryLevelRequired, next.researchCost, type >= 40, next.researchTime, req.payWithGem);
            if (r.status == null)
            {
                w.u = true;
                p.WeaponUpgradeStart = c.Now;
                p.WeaponUpgradeEnd = c.Now + next.researchTime * 1000L;
            }
            return r;
        }

        /// <summary>The material's next level (a material at level 0 is still locked), paid in gold.</summary>
        [Command(WebSocketCommand.Command.RESEARCH_MATERIAL)]
        static object ResearchMaterial(CommandContext c)
        {
            MaterialUpgradeRequest req = c.Read<MaterialUpgradeRequest>();
            PlayerState p = c.Player;
            StaticDataMaterialResponse m = c.State.Data.Material;
            int index = (int)MaterialManager.getMaterialTypeByName(req.type);
            List<MaterialSD> levels = index < 5 ? new[] { m.woodSD, m.stoneSD, m.steelSD, m.diamondSD, m.redDiamondSD }[index] : null;
            MaterialSD next = levels == null || p.MaterialLevels[index] == 0 ? null : levels.ElementAtOrDefault(p.MaterialLevels[index] + 1);
            if (next == null || next.townHallLevelRequired > p.TownHallLevel)
                return Army.Refusal("not_available", "This material can't be researched");
            MaterialUpgradeResponse r = Army.StartResearch(c, req.type, next.labLevelRequired, next.researchCost, false, next.researchTime, req.payWithGem);
            if (r.status == null)
            {
                p.MaterialUpgrading = index;
                p.MaterialUpgradeEnd = c.Now + next.researchTime * 1000L;
                p.MaterialUpgradeDuration = next.researchTime;
            }
            return r;
        }

        /// <summary>Finishes the running material (38) or weapon (73) research for the gems of its time left.</summary>
        [Command(WebSocketCommand.Command.FINISH_MATERIAL_UPGRADE)]
        [Command(WebSocketCommand.Command.FINISH_WEAPON_IMPROVE)]
        static object FinishResearch(CommandContext c)
        {
            PlayerState p = c.Player;
            bool material = c.Header.command == (int)WebSocketCommand.Command.FINISH_MATERIAL_UPGRADE;
            if (!Army.Researching(p, material))
                return Army.Refusal("not_researching", "Nothing is being researched");
            int seconds = Army.SecondsLeft(material ? p.MaterialUpgradeEnd : p.WeaponUpgradeEnd, c.Now);
            int gems = Prices.ForTime(seconds);
            if (gems > p.GemsPurchased - p.GemsUsed)
                return Army.Refusal("not_enough_gem", "Not enough gems");
            p.GemsUsed += gems;
            Army.Shorten(p, material, seconds, c);
            return new DefaultPlayerGemUsedResponse { playerPurchasedGem = p.GemsPurchased, playerUsedGem = p.GemsUsed, usedGem = gems };
        }

        /// <summary>
        /// A time ticket on the lab's running weapon (target type 11) or material (12) research:
        /// the research ends that much sooner and the ticket is used up.
        /// </summary>
        static object UseLabTicket(CommandContext c, UseTicketRequest req)
        {
            PlayerState p = c.Player;
            bool material = req.targetType == 12;
            Ticket t = p.Tickets.FirstOrDefault(x => x.id == req.ticketId);
            RewardSD sd = t == null ? null : c.State.Data.Reward.rewards.FirstOrDefault(r => r.name == t.name);
            if (sd == null || sd.time <= 0)
                return Army.Refusal("not_available", "No such time ticket");
            if (!Army.Researching(p, material))
                return Army.Refusal("not_researching", "Nothing is being researched");
            p.Tickets.Remove(t);
            Army.Shorten(p, material, sd.time, c);
            Upgrade left = !Army.Researching(p, material) ? null : material
                ? new Upgrade { endTime = p.MaterialUpgradeEnd, duration = p.MaterialUpgradeDuration }
                : new Upgrade { endTime = p.WeaponUpgradeEnd, duration = (int)((p.WeaponUpgradeEnd - p.WeaponUpgradeStart) / 1000) };
            return new UseTicketResponse { ticketId = t.id, decreaseTime = sd.time, totalMoney = p.Money, totalOil = p.Oil, upgrade = left };
        }
    }

    /// <summary>The rules the army and lab commands share.</summary>
    static class Army
    {
        /// <summary>The profile gives every barracks seven queue slots.</summary>
        public const int SlotsPerBarracks = 7;

        /// <summary>A refusal the client shows as a toast of the message.</summary>
        public static DefaultResponse Refusal(string status, string message)
        {
            return new DefaultResponse { status = status, message = message };
        }

        /// <summary>The highest barracks level for a gold weapon, oil barracks level for an oil one.</summary>
        public static int BarracksLevel(PlayerState p, int type)
        {
            return p.OfType(type >= 40 ? BuildingHandler.BuildingTypes.oilBarracks : BuildingHandler.BuildingTypes.barracks).Select(b => b.Level).DefaultIfEmpty(0).Max();
        }

        public static int InventoryLevel(PlayerState p)
        {
            return p.OfType(BuildingHandler.BuildingTypes.inventory).Select(b => b.Level).DefaultIfEmpty(0).Max();
        }

        /// <summary>The housing space the weapons take, at their level-1 size as the client counts it.</summary>
        public static int Housing(StaticTables d, List<Weapon> weapons)
        {
            return weapons.Sum(w => w.c * d.WeaponRow(w.t, 1).housingSpace);
        }

        public static int SecondsLeft(long end, long now)
        {
            return (int)Math.Max(0, (end - now + 999) / 1000);
        }

        /// <summary>
        /// Takes gold and oil (a negative amount gives it back, up to the storages' room). What is
        /// short is refused, or with payWithGem paid in gems; null when paid.
        /// </summary>
        public static DefaultResponse Pay(ServerState s, PlayerState p, int gold, int oil, bool payWithGem, out int gems)
        {
            int shortGold = Math.Max(0, gold - p.Money), shortOil = Math.Max(0, oil - p.Oil);
            gems = Prices.ForGold(shortGold) + Prices.ForOil(shortOil);
            if (gems > 0 && !payWithGem)
                return Refusal(shortGold > 0 ? "not_enough_gold" : "not_enough_oil", shortGold > 0 ? "Not enough gold" : "Not enough oil");
            if (gems > p.GemsPurchased - p.GemsUsed)
                return Refusal("not_enough_gem", "Not enough gems");
            p.Money = Math.Min(Math.Max(p.Money, s.GoldCapacity(p)), p.Money - gold + shortGold);
            p.Oil = Math.Min(Math.Max(p.Oil, s.OilCapacity(p)), p.Oil - oil + shortOil);
            p.GemsUsed += gems;
            return null;
        }

        public static bool Researching(PlayerState p, bool material)
        {
            return material ? p.MaterialUpgrading >= 0 : p.Weapons.Any(w => w.u);
        }

        /// <summary>
        /// Starts a research when the lab is free and at the level, paying its cost less the VIP
        /// reduction (in oil for an oil weapon, else gold). The reply's status is null when started.
        /// </summary>
        public static MaterialUpgradeResponse StartResearch(CommandContext c, string name, int labLevel, int cost, bool inOil, int seconds, bool payWithGem)
        {
            PlayerState p = c.Player;
            MaterialUpgradeResponse r = new MaterialUpgradeResponse { type = name, upgradeTime = seconds };
            if (p.OfType(BuildingHandler.BuildingTypes.lab).Select(b => b.Level).DefaultIfEmpty(0).Max() < Math.Max(1, labLevel))
                return Refused(r, "not_available", "The lab's level is too low");
            if (Researching(p, true) || Researching(p, false))
                return Refused(r, "lab_busy", "The lab is busy");
            float multiplier = 100 - c.State.Data.Vip.vipStaticDatas.First(v => v.level == p.VipLevel).researchCostReduction;
            multiplier /= 100;
            int price = (int)Mathf.Ceil(cost * multiplier);
            int gems;
            DefaultResponse refused = Pay(c.State, p, inOil ? 0 : price, inOil ? price : 0, payWithGem, out gems);
            if (refused != null)
                return Refused(r, refused.status, refused.message);
            r.usedMoney = inOil ? 0 : price;
            r.usedOil = inOil ? price : 0;
            r.usedGem = gems;
            r.playerNewMoney = p.Money;
            r.playerNewOil = p.Oil;
            r.playerPurchasedGem = p.GemsPurchased;
            r.playerUsedGem = p.GemsUsed;
            return r;
        }

        static MaterialUpgradeResponse Refused(MaterialUpgradeResponse r, string status, string message)
        {
            r.status = status;
            r.message = message;
            return r;
        }

        /// <summary>Brings the running research's end that many seconds closer, finishing it when due.</summary>
        public static void Shorten(PlayerState p, bool material, int seconds, CommandContext c)
        {
            if (material)
                p.MaterialUpgradeEnd -= seconds * 1000L;
            else
                p.WeaponUpgradeEnd -= seconds * 1000L;
            c.State.Settle(p, c.Now);
        }
    }
}
