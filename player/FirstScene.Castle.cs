// The first scene's castle: the editing buttons, the material bar, the forge's table and block tiles, and the block
// the castle places, as blank placeholders with the game's components.
using System;
using UnityEngine;

public static partial class FirstScene
{
    static void Castle(GameManager gm)
    {
        Make("castleButtons", typeof(matchMakingButtonHandler), typeof(towerClearHandler));
        // The material bar: a button a material (wood, stone, metal, blue diamond, red diamond) and the mark on the chosen one.
        GameObject select = Make("materials/select");
        string[] materials = { "wood", "stone", "metal", "blueDiamond", "redDiamond" };
        for (int m = 0; m < materials.Length; m++)
        {
            GameObject button = Make("materials/" + materials[m], typeof(tk2dSprite), typeof(setThisAsMaterial));
            button.tag = "towerEditingMatButtons";
            button.GetComponent<setThisAsMaterial>().matIndex = m;
            button.GetComponent<setThisAsMaterial>().select = select;
        }

        // The forge: its submit button and prices, the shard list and its reward row, and a tile a block colour.
        GameObject forgery = Find("Forgery");
        BlockForgeHandler forge = forgery.GetComponent<BlockForgeHandler>();
        Make("Forgery/Submit", typeof(tk2dSprite));
        Make("Forgery/Submit/text", typeof(tk2dTextMesh));
        Make("Forgery/gold_for_update_armory", typeof(tk2dTextMesh));
        Make("Forgery/oil_for_update_armory", typeof(tk2dTextMesh));
        Make("Forgery/ShardList");
        Make("shards_count_in_armory", typeof(tk2dTextMesh));
        forge.rewardPrefab = Prefab("shardReward");
        foreach (string part in new[] { "count", "multiplier" })
            Make("shardReward/" + part, typeof(tk2dTextMesh));
        Make("shardReward/chest_icon", typeof(tk2dSprite));
        foreach (BlockHandler.BlockType type in Enum.GetValues(typeof(BlockHandler.BlockType)))
        {
            if (type == BlockHandler.BlockType.none) continue;
            selectBlockHandler tile = Make("Forgery/" + type.ToString().ToLower() + "Block", typeof(tk2dSprite), typeof(selectBlockHandler)).GetComponent<selectBlockHandler>();
            tile.type = type;
            tile.armoryMain = forgery;
        }

        // The block the castle places, with its range (the trigger that shots enter), the ammo it shows, its fire state
        // with the blue blocks that shield it, and a blue block's water effect, off until a blue block turns it on.
        GameObject block = Prefab("MagicBlock", typeof(tk2dSprite), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(wood_health_manager), typeof(BuffHandler), typeof(BlockHandler));
        block.tag = "magicBlock";
        GameObject blueEffect = Make("MagicBlock/BlueEffect", typeof(waterSpoosh));
        blueEffect.SetActive(false);
        block.GetComponent<BlockHandler>().BlueEffect = blueEffect;
        block.GetComponent<CircleCollider2D>().isTrigger = true;
        Make("MagicBlock/selectorator", typeof(tk2dSprite), typeof(selectoratorHandler));
        Make("MagicBlock/Block Range/range", typeof(SpriteRenderer));
        BlockRangeHandler range = Make("MagicBlock/Block Range", typeof(BlockRangeHandler)).GetComponent<BlockRangeHandler>();
        range.BlockColor = new Color[8];
        range.AmmoObj = Prefab("ammo", typeof(SpriteRenderer));
        gm.MagicBlock = block;
    }
}
