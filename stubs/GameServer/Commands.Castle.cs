// Stands in for the game's server: the castle commands (planks, the castle save, the forge, blocks in the
// castle), answered from the player's state and the static data with the classes the client's handlers read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static partial class Commands
    {
        /// <summary>
        /// A plank between two dots (x * 46 + y) of the 58 by 46 grid, at most 10 steps long (50 units, as
        /// dotTouch allows), in a researched material the town hall unlocks.
        /// </summary>
        [Command(WebSocketCommand.Command.ADD_PLUNK)]
        static object AddPlunk(CommandContext c)
        {
            AddChangeMoveRemovePlunkRequest req = c.Read<AddChangeMoveRemovePlunkRequest>();
            PlayerState p = c.Player;
            int dx = req.startPosition / 46 - req.endPosition / 46, dy = req.startPosition % 46 - req.endPosition % 46;
            if (!OnGrid(req.startPosition) || !OnGrid(req.endPosition) || dx * dx + dy * dy == 0 || dx * dx + dy * dy > 100)
                return new DefaultResponse { status = "invalid_plunk", message = "Invalid Plank" };
            if (Plunk(p, req) != null)
                return new DefaultResponse { status = "invalid_plunk", message = "Plank Exists" };
            if (!MaterialUnlocked(c, req.plunkType))
                return new DefaultResponse { status = "invalid_plunk", message = "Material Locked" };
            p.Plunks.Add(new NewPlunksData { startPosition = req.startPosition, endPosition = req.endPosition, plunkType = req.plunkType });
            return new AddChangeMoveRemovePlunkResponse { castleWeight = c.State.CastleWeight(p) };
        }

        [Command(WebSocketCommand.Command.CHANGE_PLUNK)]
        static object ChangePlunk(CommandContext c)
        {
            AddChangeMoveRemovePlunkRequest req = c.Read<AddChangeMoveRemovePlunkRequest>();
            NewPlunksData k = Plunk(c.Player, req);
            if (k == null)
                return new DefaultResponse { status = "invalid_plunk", message = "No Such Plank" };
            if (!MaterialUnlocked(c, req.plunkType))
                return new DefaultResponse { status = "invalid_plunk", message = "Material Locked" };
            k.plunkType = req.plunkType;
            return new AddChangeMoveRemovePlunkResponse { castleWeight = c.State.CastleWeight(c.Player) };
        }

        [Command(WebSocketCommand.Command.REMOVE_PLUNK)]
        static object RemovePlunk(CommandContext c)
        {
            NewPlunksData k = Plunk(c.Player, c.Read<AddChangeMoveRemovePlunkRequest>());
            if (k == null)
                return new DefaultResponse { status = "invalid_plunk", message = "No Such Plank" };
            c.Player.Plunks.Remove(k);
            return new AddChangeMoveRemovePlunkResponse { castleWeight = c.State.CastleWeight(c.Player) };
        }

        [Command(WebSocketCommand.Command.REMOVE_ALL_PLUNKS)]
        static object RemoveAllPlunks(CommandContext c)
        {
            c.Player.Plunks.Clear();
            return new AddChangeMoveRemovePlunkResponse { castleWeight = 0 };
        }

        static bool OnGrid(int dot)
        {
            return dot >= 0 && dot < 58 * 46;
        }

        /// <summary>The plank between the request's two dots, in either order.</summary>
        static NewPlunksData Plunk(PlayerState p, AddChangeMoveRemovePlunkRequest req)
        {
            return p.Plunks.FirstOrDefault(k => k.startPosition == req.startPosition && k.endPosition == req.endPosition
                || k.startPosition == req.endPosition && k.endPosition == req.startPosition);
        }

        /// <summary>Researched (level above 0) and unlocked by the town hall, as the client's matAvailables.</summary>
        static bool MaterialUnlocked(CommandContext c, int type)
        {
            StaticDataMaterialResponse m = c.State.Data.Material;
            List<MaterialSD>[] sds = { m.woodSD, m.stoneSD, m.steelSD, m.diamondSD, m.redDiamondSD };
            if (type < 0 || type >= sds.Length)
                return false;
            int level = c.Player.MaterialLevels[type];
            return level > 0 && c.Player.TownHallLevel >= sds[type][level].townHallLevelRequired;
        }

        /// <summary>
        /// The layout is kept as its commands come; the save is refused while the castle weighs more than the
        /// town hall carries.
        /// </summary>
        [Command(WebSocketCommand.Command.UPDATE_CASTLE_INFORMATION)]
        static object SaveCastle(CommandContext c)
        {
            if (c.State.CastleWeight(c.Player) > c.State.Data.Building.townHallSD[c.Player.TownHallLevel].castleWeight)
                return new DefaultResponse { status = "castle_invalid", message = "REACHED_MAX_WEIGHT" };
            return new DefaultResponse();
        }

        [Command(WebSocketCommand.Command.GET_SHARDS)]
        static object GetShards(CommandContext c)
        {
            return new ShardResponse { shard = c.Player.Shards };
        }

        [Command(WebSocketCommand.Command.GET_BLOCKS)]
        static object GetBlocks(CommandContext c)
        {
            return new BlockListResponse { blockItems = c.Player.BlockItems };
        }

        /// <summary>A level-1 block of the type, for its shards, gold and oil.</summary>
        [Command(WebSocketCommand.Command.CREATE_NEW_BLOCK)]
        static object CreateNewBlock(CommandContext c)
        {
            CreateBlockRequest req = c.Read<CreateBlockRequest>();
            BlockStaticData sd = c.State.Data.Block.blockStaticData.FirstOrDefault(b => b.type == req.type && b.level == 1);
            if (sd == null)
                return new DefaultResponse { status = "invalid_block", message = "No Such Block" };
            CraftBlockResponse r = new CraftBlockResponse();
            DefaultResponse refused = Forge(c.Player, sd, req.payWithGem, r);
            if (refused != null)
                return refused;
            BlockItem item = new BlockItem { id = c.State.NewId(), type = req.type, level = 1 };
            c.Player.BlockItems.Add(item);
            r.blockId = item.id;
            r.blockType = item.type;
            r.blockLevel = item.level;
            return r;
        }

        /// <summary>The block one level up, for the next level's shards, gold and oil.</summary>
        [Command(WebSocketCommand.Command.UPGRADE_BLOCK)]
        static object UpgradeBlock(CommandContext c)
        {
            UpgradeBlockRequest req = c.Read<UpgradeBlockRequest>();
            BlockItem item = c.Player.BlockItems.FirstOrDefault(b => b.id == req.id);
            BlockStaticData sd = item == null ? null : c.State.Data.Block.blockStaticData.FirstOrDefault(b => b.type == item.type && b.level == item.level + 1);
            if (sd == null)
                return new DefaultResponse { status = "invalid_block", message = item == null ? "No Such Block" : "Max Level" };
            DefaultPlayerMoneyOilGemUsedResponse r = new DefaultPlayerMoneyOilGemUsedResponse();
            DefaultResponse refused = Forge(c.Player, sd, req.payWithGem, r);
            if (refused != null)
                return refused;
            item.level++;
            return r;
        }

        /// <summary>
        /// Takes the block's shards, gold and oil; with payWithGem, gold and oil that are short are paid in
        /// gems as the client prices them. Fills the reply's totals, or returns the refusal.
        /// </summary>
        static DefaultResponse Forge(PlayerState p, BlockStaticData sd, bool payWithGem, DefaultPlayerMoneyOilGemUsedResponse r)
        {
            Shard s = p.Shards;
            if (s.blueCount < sd.blueShardCount || s.redCount < sd.redShardCount || s.yellowCount < sd.yellowShardCount || s.greenCount < sd.greenShardCount
                || s.brownCount < sd.brownShardCount || s.cyanCount < sd.cyanShardCount || s.purpleCount < sd.purpleShardCount)
                return new DefaultResponse { status = "not_enough_shards", message = "Not Enough Shards" };
            int shortGold = Math.Max(0, sd.goldCost - p.Money), shortOil = Math.Max(0, sd.oilCost - p.Oil);
            if ((shortGold > 0 || shortOil > 0) && !payWithGem)
                return new DefaultResponse { status = "not_enough_resources", message = "Not Enough Resources" };
            int gems = Prices.ForGold(shortGold) + Prices.ForOil(shortOil);
            if (gems > p.GemsPurchased - p.GemsUsed)
                return new DefaultResponse { status = "not_enough_gems", message = "Not Enough Gems" };
            s.blueCount -= sd.blueShardCount;
            s.redCount -= sd.redShardCount;
            s.yellowCount -= sd.yellowShardCount;
            s.greenCount -= sd.greenShardCount;
            s.brownCount -= sd.brownShardCount;
            s.cyanCount -= sd.cyanShardCount;
            s.purpleCount -= sd.purpleShardCount;
            r.usedMoney = sd.goldCost - shortGold;
            r.usedOil = sd.oilCost - shortOil;
            r.usedGem = gems;
            p.Money -= r.usedMoney;
            p.Oil -= r.usedOil;
            p.GemsUsed += gems;
            r.playerNewMoney = p.Money;
            r.playerNewOil = p.Oil;
            r.playerPurchasedGem = p.GemsPurchased;
            r.playerUsedGem = p.GemsUsed;
            return null;
        }

        /// <summary>
        /// The first free place for a block, scanned as BlockHandler.moveToFirstValidPos scans: row by row from
        /// row 1, columns left to right.
        /// </summary>
        [Command(WebSocketCommand.Command.FIRST_VALID_POS_BLOCK)]
        static object FirstValidBlockPosition(CommandContext c)
        {
            int rows = c.State.Data.Building.townHallSD[c.Player.TownHallLevel].castleHeight * 9;
            for (int y = 1; y <= rows; y++)
                for (int x = 0; x < 58; x++)
                    if (BlockFits(c, x * 46 + y, 0))
                        return new FindAvailablePositionResponse { position = x * 46 + y };
            return new DefaultResponse { status = "not_enough_space" };
        }

        /// <summary>One of the player's forged blocks, not yet in the castle, at a free place.</summary>
        [Command(WebSocketCommand.Command.ADD_BLOCK)]
        static object AddBlock(CommandContext c)
        {
            AddMoveRemoveBlockRequest req = c.Read<AddMoveRemoveBlockRequest>();
            BlockItem item = c.Player.BlockItems.FirstOrDefault(b => b.id == req.id);
            if (item == null || c.Player.Blocks.Any(b => b.id == req.id))
                return new DefaultResponse { status = "invalid_block", message = "No Such Block" };
            if (!BlockFits(c, req.position, req.id))
                return new DefaultResponse { status = "invalid_position", message = "Invalid Position" };
            c.Player.Blocks.Add(new NewBlocksData { id = item.id, blockType = item.type, position = req.position });
            return new DefaultResponse();
        }

        [Command(WebSocketCommand.Command.MOVE_BLOCK)]
        static object MoveBlock(CommandContext c)
        {
            AddMoveRemoveBlockRequest req = c.Read<AddMoveRemoveBlockRequest>();
            NewBlocksData block = c.Player.Blocks.FirstOrDefault(b => b.id == req.id);
            if (block == null)
                return new DefaultResponse { status = "invalid_block", message = "No Such Block" };
            if (!BlockFits(c, req.newPosition, req.id))
                return new DefaultResponse { status = "invalid_position", message = "Invalid Position" };
            block.position = req.newPosition;
            return new DefaultResponse();
        }

        [Command(WebSocketCommand.Command.REMOVE_BLOCK)]
        static object RemoveBlock(CommandContext c)
        {
            int id = c.Read<AddMoveRemoveBlockRequest>().id;
            if (c.Player.Blocks.RemoveAll(b => b.id == id) == 0)
                return new DefaultResponse { status = "invalid_block", message = "No Such Block" };
            return new DefaultResponse();
        }

        /// <summary>
        /// Whether a block fits at a dot (5-unit cells, x * 46 + y), by the zones the client draws: the block a
        /// 13-unit square round its dot (BlockHandler.calculateZone), a building its footprint from its dot
        /// plus 2 on each side (BuildingHandler.calculateZone), inside x -2..287 (GameManager.isIntersect)
        /// and the rows the town hall opens (BlockHandler.OnMouseDrag).
        /// </summary>
        static bool BlockFits(CommandContext c, int position, long blockId)
        {
            PlayerState p = c.Player;
            float x = position / 46 * 5, y = position % 46 * 5;
            if (position < 0 || x - 6.5f < -2.1f || x + 6.5f > 287.1f || y < 5 || y > c.State.Data.Building.townHallSD[p.TownHallLevel].castleHeight * 45 - 5)
                return false;
            foreach (NewBlocksData b in p.Blocks)
                if (b.id != blockId && Math.Abs(b.position / 46 * 5 - x) < 13 && Math.Abs(b.position % 46 * 5 - y) < 13)
                    return false;
            foreach (BuildingState b in p.Buildings)
            {
                bool wide = b.Type == BuildingHandler.BuildingTypes.townHall || b.Type == BuildingHandler.BuildingTypes.barracks
                    || b.Type == BuildingHandler.BuildingTypes.oilBarracks || b.Type == BuildingHandler.BuildingTypes.inventory;
                float left = b.Position / 46 * 5 - 2, bottom = b.Position % 46 * 5 - 2;
                float width = wide ? 44 : 29, height = b.Type == BuildingHandler.BuildingTypes.townHall ? 44 : wide ? 39 : 29;
                if (x + 6.5f > left && x - 6.5f < left + width && y + 6.5f > bottom && y - 6.5f < bottom + height)
                    return false;
            }
            return true;
        }
    }
}
