// Stands in for the game's server: the shop and profile commands (Google Play products and
// purchases, Cafe Bazaar purchases, the gem chest, avatars, VIP), answered from the player's state
// with the classes WebSocketManager's handlers read. There is no store to check a purchase token
// with, so no purchase is ever taken as paid.
using System.Linq;

namespace GameServer
{
    public static partial class Commands
    {
        /// <summary>The gem packs sold through Google Play, as "Diamond_N_v1" for N gems.</summary>
        static readonly int[] GemPacks = { 10, 500, 1200, 2500, 7000, 15000 };

        /// <summary>What a chest bought for ChestPrice gems holds.</summary>
        const int ChestPrice = 1000;
        static readonly string[] ChestRewards = { "tkt_g_20k", "tkt_o_20k", "tkt_t_1h" };

        static DefaultResponse ShopRefuse(string status, string message)
        {
            return new DefaultResponse { status = status, message = message };
        }

        static int ShopGems(PlayerState p)
        {
            return p.GemsPurchased - p.GemsUsed;
        }

        [Command(WebSocketCommand.Command.GET_GOOGLE_PLAY_PRODUCTS)]
        static object GetGooglePlayProducts(CommandContext c)
        {
            return new GooglePlayProductsResponse
            {
                products = GemPacks.Select(n => new GooglePlayProductStaticData
                {
                    productId = "Diamond_" + n + "_v1", gemCount = n, marketTitle = n + " Gems", marketDescription = n.ToString()
                }).ToList()
            };
        }

        /// <summary>
        /// A purchase token would be checked with the store before gems are added; no store can be
        /// asked here, so every token is refused as invalid, and the client drops it.
        /// </summary>
        [Command(WebSocketCommand.Command.PURCHASE_GOOGLE_PLAY_PRODUCT)]
        [Command(WebSocketCommand.Command.CAFE_BAZAR_PURCHASE)]
        static object Purchase(CommandContext c)
        {
            BazaarPurchaseRequest req = c.Read<BazaarPurchaseRequest>();
            System.Console.WriteLine("GameServer: purchase " + req.productId + " not verified: no store");
            return ShopRefuse("invalid_parameter", "purchase not verified");
        }

        /// <summary>A chest for ChestPrice gems; its tickets go to the player's inventory.</summary>
        [Command(WebSocketCommand.Command.PURCHASE_CHEST)]
        static object PurchaseChest(CommandContext c)
        {
            PlayerState p = c.Player;
            if (ShopGems(p) < ChestPrice)
                return ShopRefuse("not_enough_gems", "Not enough gems");
            p.GemsUsed += ChestPrice;
            foreach (string name in ChestRewards)
                p.Tickets.Add(new Ticket { id = c.State.NewId(), name = name });
            return new PurchaseChestResponse { playerPurchasedGem = p.GemsPurchased, playerUsedGem = p.GemsUsed, rewards = ChestRewards.ToList() };
        }

        static bool OwnsAvatar(PlayerState p, AvatarStaticData a)
        {
            return a.active && (a.free || p.Avatars.Contains(a.id));
        }

        /// <summary>Active avatars for gems that the player does not own yet.</summary>
        [Command(WebSocketCommand.Command.GET_SALABLE_AVATARS)]
        static object GetSalableAvatars(CommandContext c)
        {
            return new SalableAvatarsResponse { avatarIds = c.State.Data.Avatar.avatarSD.Where(a => a.active && !a.free && !c.Player.Avatars.Contains(a.id)).Select(a => a.id).ToList() };
        }

        [Command(WebSocketCommand.Command.GET_PLAYER_AVATARS)]
        static object GetPlayerAvatars(CommandContext c)
        {
            return new SalableAvatarsResponse { avatarIds = c.State.Data.Avatar.avatarSD.Where(a => OwnsAvatar(c.Player, a)).Select(a => a.id).ToList() };
        }

        /// <summary>Needs the avatar's player level and town hall level, and its gem cost.</summary>
        [Command(WebSocketCommand.Command.PURCHASE_AVATAR)]
        static object PurchaseAvatar(CommandContext c)
        {
            PurchaseAvatarRequest req = c.Read<PurchaseAvatarRequest>();
            PlayerState p = c.Player;
            AvatarStaticData a = c.State.Data.Avatar.avatarSD.FirstOrDefault(s => s.id == req.avatarId && s.active && !s.free);
            if (a == null || p.Avatars.Contains(a.id))
                return ShopRefuse("not_found", "Avatar not for sale");
            if (p.Level < a.playerLevel || p.TownHallLevel < a.townHallLevel)
                return ShopRefuse("level_required", "Needs level " + a.playerLevel + " and town hall " + a.townHallLevel);
            if (ShopGems(p) < a.gemCost)
                return ShopRefuse("not_enough_gems", "Not enough gems");
            p.GemsUsed += a.gemCost;
            p.Avatars.Add(a.id);
            return new DefaultPlayerGemUsedResponse { playerPurchasedGem = p.GemsPurchased, playerUsedGem = p.GemsUsed, usedGem = a.gemCost };
        }

        [Command(WebSocketCommand.Command.SET_PLAYER_ACTIVE_AVATAR)]
        static object SetPlayerActiveAvatar(CommandContext c)
        {
            PurchaseAvatarRequest req = c.Read<PurchaseAvatarRequest>();
            AvatarStaticData a = c.State.Data.Avatar.avatarSD.FirstOrDefault(s => s.id == req.avatarId);
            if (a == null || !OwnsAvatar(c.Player, a))
                return ShopRefuse("not_found", "Avatar not owned");
            c.Player.AvatarId = a.id;
            return new DefaultResponse();
        }

        /// <summary>
        /// Gems spent on VIP count toward the next level's cost; reaching it moves the player up a
        /// level and carries the rest over.
        /// </summary>
        [Command(WebSocketCommand.Command.USE_GEM_FOR_VIP)]
        static object UseGemForVip(CommandContext c)
        {
            UseGemForVIPRequest req = c.Read<UseGemForVIPRequest>();
            PlayerState p = c.Player;
            if (req.gemForVIP <= 0 || req.gemForVIP > ShopGems(p))
                return ShopRefuse("not_enough_gems", "Not enough gems");
            if (!c.State.Data.Vip.vipStaticDatas.Any(v => v.level == p.VipLevel + 1))
                return ShopRefuse("max_level", "VIP is at its top level");
            p.GemsUsed += req.gemForVIP;
            p.VipGemUsed += req.gemForVIP;
            VIPStaticData next;
            while ((next = c.State.Data.Vip.vipStaticDatas.FirstOrDefault(v => v.level == p.VipLevel + 1)) != null && p.VipGemUsed >= next.cost)
            {
                p.VipGemUsed -= next.cost;
                p.VipLevel++;
            }
            return new UseGemForVipResponse { playerPurchasedGem = p.GemsPurchased, playerUsedGem = p.GemsUsed, usedGem = req.gemForVIP, level = p.VipLevel, vipGemUsed = p.VipGemUsed };
        }
    }
}
