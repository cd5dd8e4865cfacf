/*
 * Drives an armory forging screen. It lists the player's blocks for upgrading and for placing on
 * the tower, shows the shard cost of the chosen forge or upgrade, and plays a timed forge
 * animation once the server answers. A list item's selectBlockHandler calls selectBlock or
 * selectBlockUpdate and then setArmory, which fills the shard slots from importShards and stores
 * the block data that startForge sends. The request callback runs forgeryProcess only while
 * blockIsSelected holds, and that coroutine ends by calling resetForgeryTable and asking
 * GameManager for fresh blocks and shards. insertBlocks and importShardsInForgery rebuild their
 * lists from scratch on each call.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BlockForgeHandler : MonoBehaviour
{
    /// <summary>
    /// These are enabled and rebound for the forge animation, and resetForgeryTable disables them
    /// again; only those on active objects are played.
    /// </summary>
    public Animator[] forgeryAnimators;

    public GameObject[] particles;

    /// <summary>
    /// Indexed in parallel with particles: entry i plays when particle i's parent is active, and
    /// its scale goes back to one on reset.
    /// </summary>
    public Animator[] shardsConsume;

    /// <summary>
    /// Set by either select method and cleared when the forge animation starts or the table resets;
    /// server callbacks start the animation only while it is true.
    /// </summary>
    private bool blockIsSelected;

    /// <summary>
    /// Colour saved by selectBlock and applied to the baked block's Battery and Charge sprites once
    /// forging finishes.
    /// </summary>
    private Color tmpColor;

    /// <summary>
    /// Each slot's first child holds a "Shard" sprite with a "count" text; setArmory pairs slot i
    /// with entry i of the list from importShards.
    /// </summary>
    public GameObject[] shardParents;

    public GameObject rewardPrefab;

    public GameObject blockListItem;

    public List<BlockItem> playerBlocks;

    /// <summary>
    /// Cached lookup; removeInstance clears it so the next Instance access searches the scene
    /// again.
    /// </summary>
    private static BlockForgeHandler instance;

    /// <summary>
    /// Data of the forge or upgrade on show; setArmory sets it and startForge sends it.
    /// </summary>
    private BlockStaticData toForgeBlock;

    public static void removeInstance()
    {
        BlockForgeHandler.instance = null;
    }

    public static BlockForgeHandler Instance
    {
        get
        {
            return BlockForgeHandler.instance ?? (BlockForgeHandler.instance = GameObject.Find("Forgery").GetComponent<BlockForgeHandler>());
        }
    }

    private void Start()
    {
        this.resetForgeryTable();
    }

    /// <summary>
    /// Stores shards for startForge, then shows one slot per real shard entry and hides slots whose
    /// entry is a "-" placeholder.
    /// </summary>
    public void setArmory(BlockStaticData shards, int maxGold, int maxOil, int currentGold, int currentOil)
    {
        this.toForgeBlock = shards;
        // A block costing 3 blue and 5 green shards gives ("t2",3), ("t4",5), then two ("-",0)
        // placeholders.
        List<Tuple<string, int>> shardSlots = this.importShards(shards);
        for (int i = 0; i < this.shardParents.Length; i++)
        {
            if (shardSlots[i].Item1 != "-")
            {
                Debug.Log(shardSlots[i].ToString());
                this.shardParents[i].SetActive(true);
                // The first item of each pair names a sprite in the slot's collection, which is
                // looked up by name before it is set.
                tk2dSprite shardSprite = this.shardParents[i].transform.GetChild(0).Find("Shard").GetComponent<tk2dSprite>();
                shardSprite.SetSprite(shardSprite.GetSpriteIdByName(shardSlots[i].Item1));
                // The sprite holder is reactivated because resetForgeryTable hides it.
                this.shardParents[i].transform.GetChild(0).gameObject.SetActive(true);
                this.shardParents[i].transform.GetChild(0).Find("Shard/count").GetComponent<tk2dTextMesh>().text = shardSlots[i].Item2 + string.Empty;
            }
            else
            {
                this.shardParents[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Puts the table back to its idle state: every shard slot visible but its sprite holder
    /// hidden, animations off, particles at their start points, aura shown, and raw and baked
    /// blocks hidden. Runs on Start and at the end of forgeryProcess.
    /// </summary>
    public void resetForgeryTable()
    {
        // Starts at child 1, so the first child of Baked Block keeps its state; selectBlockUpdate
        // hides the same range.
        for (int i = 1; i < base.transform.Find("ForgingTable/Baked Block").childCount; i++)
        {
            base.transform.Find("ForgingTable/Baked Block").GetChild(i).gameObject.SetActive(true);
        }
        // Each particle's home is read from the matching slot's shard sprite, so particles needs
        // no more entries than shardParents; resetPosition below moves it there.
        for (int j = 0; j < this.particles.Length; j++)
        {
            this.particles[j].GetComponent<lerp>().init = this.shardParents[j].transform.GetChild(0).Find("Shard").position;
        }
        for (int k = 0; k < this.shardParents.Length; k++)
        {
            this.shardParents[k].SetActive(true);
        }
        // With this cleared, a forge reply that is still pending skips the animation.
        this.blockIsSelected = false;
        for (int l = 0; l < this.forgeryAnimators.Length; l++)
        {
            this.forgeryAnimators[l].enabled = false;
        }
        for (int m = 0; m < this.shardsConsume.Length; m++)
        {
            this.shardsConsume[m].enabled = false;
            this.shardsConsume[m].gameObject.transform.localScale = Vector3.one;
        }
        for (int n = 0; n < this.particles.Length; n++)
        {
            this.particles[n].GetComponent<lerp>().resetPosition();
        }
        // Hidden here, and re-shown by setArmory only for slots with a real shard cost.
        for (int num = 0; num < this.shardParents.Length; num++)
        {
            this.shardParents[num].transform.GetChild(0).gameObject.SetActive(false);
        }
        base.transform.Find("ForgingTable/AuraModular").gameObject.SetActive(true);
        base.transform.Find("ForgingTable/Raw Block").gameObject.SetActive(false);
        base.transform.Find("ForgingTable/Baked Block/Charge").gameObject.SetActive(false);
        base.transform.Find("ForgingTable/Baked Block").gameObject.SetActive(false);
    }

    /// <summary>
    /// Forge mode: shows the raw block tinted with blockColor and hides the aura; the baked block
    /// stays hidden but already gets spriteId, so forgeryProcess only has to tint and show it.
    /// </summary>
    public void selectBlock(Color blockColor, int spriteId)
    {
        base.transform.Find("ForgingTable/Baked Block").gameObject.SetActive(false);
        base.transform.Find("ForgingTable/Baked Block/Block").GetComponent<tk2dSprite>().SetSprite(spriteId);
        // Kept until forgeryProcess tints the baked block.
        this.tmpColor = blockColor;
        this.blockIsSelected = true;
        base.transform.Find("ForgingTable/Raw Block").gameObject.SetActive(true);
        base.transform.Find("ForgingTable/Raw Block/Battery").GetComponent<SpriteRenderer>().color = blockColor;
        base.transform.Find("ForgingTable/AuraModular").gameObject.SetActive(false);
    }

    /// <summary>
    /// Upgrade mode: shows the baked block at once, with its children from index 1 hidden and its
    /// Block sprite set, instead of the raw block.
    /// </summary>
    public void selectBlockUpdate(int spriteId)
    {
        base.transform.Find("ForgingTable/Raw Block").gameObject.SetActive(false);
        this.blockIsSelected = true;
        base.transform.Find("ForgingTable/Baked Block").gameObject.SetActive(true);
        for (int i = 1; i < base.transform.Find("ForgingTable/Baked Block").childCount; i++)
        {
            base.transform.Find("ForgingTable/Baked Block").GetChild(i).gameObject.SetActive(false);
        }
        base.transform.Find("ForgingTable/Baked Block/Block").GetComponent<tk2dSprite>().SetSprite(spriteId);
        base.transform.Find("ForgingTable/AuraModular").gameObject.SetActive(false);
    }

    /// <summary>
    /// Picks the request by toForgeBlock.level: level 1 sends a forge request, higher levels send
    /// an upgrade request, and zero or negative levels do nothing.
    /// </summary>
    private void startForge()
    {
        
            if (this.toForgeBlock.level == 1)
            {
                // The callback also asks for the messages list before starting the animation.
                GameManager.Instance.sendForgeBlockRequest(this.toForgeBlock, delegate
                {
                    GameManager.Instance.sendGetMessagesRequest("messages");
                    // The table may have been reset while waiting for the reply; in that case the
                    // animation does not run.
                    if (this.blockIsSelected)
                    {
                        base.StartCoroutine(this.forgeryProcess());
                    }
                });
            }
            else if (this.toForgeBlock.level > 1)
            {
                // If either resource is short, the gem dialog is offered and the upgrade request
                // is sent only from its callback.
                if (GameManager.Instance.currentGold < this.toForgeBlock.goldCost || GameManager.Instance.currentOil < this.toForgeBlock.oilCost)
                {
                    // The gem amount is the sum of the gold and oil shortfalls, each converted on
                    // its own; for example, a cost of 500 gold with 300 held passes 200 to
                    // getRequiredGemForGold.
                    GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemToGoldDialog(delegate
                    {
                        GameManager.Instance.sendUpdateBlockRequest(this.toForgeBlock, delegate
                        {
                            if (this.blockIsSelected)
                            {
                                base.StartCoroutine(this.forgeryProcess());
                            }
                        });
                    }, GameManager.Instance.getRequiredGemForGold(this.toForgeBlock.goldCost - GameManager.Instance.currentGold) + GameManager.Instance.getRequiredGemForOil(this.toForgeBlock.oilCost - GameManager.Instance.currentOil), false, true);
                }
                else
                {
                    GameManager.Instance.sendUpdateBlockRequest(this.toForgeBlock, delegate
                    {
                        if (this.blockIsSelected)
                        {
                            base.StartCoroutine(this.forgeryProcess());
                        }
                    });
                }
            }
        
    }

    /// <summary>
    /// Timeline: at 0 s the sound plays, shards shrink and particles fly; at 0.5 s the forge
    /// animators run; at 2 s the raw block gives way to the tinted baked block; at 4.5 s Charge
    /// appears; at 8 s the table resets and blocks and shards are requested again.
    /// </summary>
    private IEnumerator forgeryProcess()
    {
        // Cleared first so that a second reply arriving during the animation cannot start another
        // run.
        this.blockIsSelected = false;
        Camera.main.GetComponent<soundHandler>().runEffect("blockForge");
        // A particle's parent is active only for slots that setArmory filled, so empty slots stay
        // still; shardsConsume needs at least as many entries as particles.
        for (int i = 0; i < this.particles.Length; i++)
        {
            if (this.particles[i].transform.parent.gameObject.activeSelf)
            {
                this.shardsConsume[i].enabled = true;
                // Rebind resets the animator to its default state, so the animation replays on
                // each forge.
                this.shardsConsume[i].Rebind();
                this.particles[i].GetComponent<lerp>().startSurf();
            }
        }
        yield return new WaitForSeconds(0.5f);
        for (int j = 0; j < this.forgeryAnimators.Length; j++)
        {
            if (this.forgeryAnimators[j].gameObject.activeSelf)
            {
                this.forgeryAnimators[j].enabled = true;
                this.forgeryAnimators[j].Rebind();
            }
        }
        yield return new WaitForSeconds(1.5f);
        base.transform.Find("ForgingTable/Raw Block").gameObject.SetActive(false);
        // Both sprites take the colour last stored by selectBlock.
        base.transform.Find("ForgingTable/Baked Block/Battery").GetComponent<SpriteRenderer>().color = this.tmpColor;
        base.transform.Find("ForgingTable/Baked Block/Charge").GetComponent<SpriteRenderer>().color = this.tmpColor;
        base.transform.Find("ForgingTable/Baked Block").gameObject.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        base.transform.Find("ForgingTable/Baked Block/Charge").gameObject.SetActive(true);
        yield return new WaitForSeconds(3.5f);
        // Resetting clears blockIsSelected and hides the baked block again.
        this.resetForgeryTable();
        GameManager.Instance.sendGetBlocksRequest();
        GameManager.Instance.sendGetShardsRequest();
        yield break;
    }

    /// <summary>
    /// Collects non-zero shard costs in a fixed colour order (blue, red, yellow, brown, cyan,
    /// green, purple) as sprite name and count, then pads with "-" entries until the list holds
    /// four.
    /// </summary>
    private List<Tuple<string, int>> importShards(BlockStaticData shardType)
    {
        List<Tuple<string, int>> slots = new List<Tuple<string, int>>();
        if (shardType.blueShardCount != 0)
        {
            slots.Add(new Tuple<string, int>("t2", shardType.blueShardCount));
        }
        if (shardType.redShardCount != 0)
        {
            slots.Add(new Tuple<string, int>("t1", shardType.redShardCount));
        }
        if (shardType.yellowShardCount != 0)
        {
            slots.Add(new Tuple<string, int>("t6", shardType.yellowShardCount));
        }
        if (shardType.brownShardCount != 0)
        {
            slots.Add(new Tuple<string, int>("t3", shardType.brownShardCount));
        }
        if (shardType.cyanShardCount != 0)
        {
            slots.Add(new Tuple<string, int>("t7", shardType.cyanShardCount));
        }
        if (shardType.greenShardCount != 0)
        {
            slots.Add(new Tuple<string, int>("t4", shardType.greenShardCount));
        }
        if (shardType.purpleShardCount != 0)
        {
            slots.Add(new Tuple<string, int>("t5", shardType.purpleShardCount));
        }
        // With two colours present, this adds two placeholders.
        while (slots.Count != 4)
        {
            slots.Add(new Tuple<string, int>("-", 0));
        }
        return slots;
    }

    /// <summary>
    /// Rebuilds the shard inventory grid of seven icons, in the order blue, red, yellow, green,
    /// brown, cyan, purple, each with its count, and writes their sum against the armory's shard
    /// capacity.
    /// </summary>
    public void importShardsInForgery(Shard shardType)
    {
        Transform shardList = base.transform.Find("ShardList");
        int total = 0;
        // Destroy takes effect at the end of the frame, so the old icons are still children while
        // the new ones are added.
        foreach (Transform child in shardList.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
        for (int i = 0; i < 7; i++)
        {
            GameObject shardIcon = UnityEngine.Object.Instantiate<GameObject>(this.rewardPrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(0f, 0f, 0f)));
            shardIcon.transform.parent = shardList;
            shardIcon.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            // Five icons per row, 10 units apart, with the second row 9.6 lower; for example, i =
            // 6 gives x = 5.5 + 10 × 1 = 15.5 and y = -14.7.
            shardIcon.transform.localPosition = new Vector3(5.5f + 10f * (float)(i % 5), -5.1f - ((i <= 4) ? 0f : 9.6f), 0f);
            Transform icon = shardIcon.transform.FindChild("chest_icon");
            Transform count = shardIcon.transform.FindChild("count");
            shardIcon.transform.FindChild("multiplier").GetComponent<tk2dTextMesh>().text = string.Empty;
            tk2dSprite iconSprite = icon.GetComponent<tk2dSprite>();
            tk2dTextMesh countText = count.GetComponent<tk2dTextMesh>();
            if (i == 0)
            {
                iconSprite.transform.GetComponent<tk2dSprite>().spriteId = RewardManager.Instance.getShardSpriteIdByName("rwd_shard_blue");
                countText.text = shardType.blueCount + string.Empty;
                total += shardType.blueCount;
            }
            if (i == 1)
            {
                iconSprite.transform.GetComponent<tk2dSprite>().spriteId = RewardManager.Instance.getShardSpriteIdByName("rwd_shard_red");
                countText.text = shardType.redCount + string.Empty;
                total += shardType.redCount;
            }
            if (i == 2)
            {
                iconSprite.transform.GetComponent<tk2dSprite>().spriteId = RewardManager.Instance.getShardSpriteIdByName("rwd_shard_yellow");
                countText.text = shardType.yellowCount + string.Empty;
                total += shardType.yellowCount;
            }
            if (i == 3)
            {
                iconSprite.transform.GetComponent<tk2dSprite>().spriteId = RewardManager.Instance.getShardSpriteIdByName("rwd_shard_green");
                countText.text = shardType.greenCount + string.Empty;
                total += shardType.greenCount;
            }
            if (i == 4)
            {
                iconSprite.transform.GetComponent<tk2dSprite>().spriteId = RewardManager.Instance.getShardSpriteIdByName("rwd_shard_brown");
                countText.text = shardType.brownCount + string.Empty;
                total += shardType.brownCount;
            }
            if (i == 5)
            {
                iconSprite.transform.GetComponent<tk2dSprite>().spriteId = RewardManager.Instance.getShardSpriteIdByName("rwd_shard_cyan");
                countText.text = shardType.cyanCount + string.Empty;
                total += shardType.cyanCount;
            }
            if (i == 6)
            {
                iconSprite.transform.GetComponent<tk2dSprite>().spriteId = RewardManager.Instance.getShardSpriteIdByName("rwd_shard_purple");
                countText.text = shardType.purpleCount + string.Empty;
                total += shardType.purpleCount;
            }
            count.transform.GetComponent<tk2dTextMesh>().color = Color.white;
        }
        try
        {
            // The capacity comes from the armory entry whose level equals the player's armory
            // level; First throws when none matches.
            GameObject.
            Find("shards_count_in_armory").GetComponent<tk2dTextMesh>().text = total.ToString() + "^c963f/" + PatchManager.Instance.armorySDs.First((armorySD t) => t.level == GameManager.Instance.ArmoryLevel).shardCapacity;
        }
        catch (Exception)
        {
            // Any failure in the lookup, including no matching level, leaves the label as "-/-".
            GameObject.Find("shards_count_in_armory").GetComponent<tk2dTextMesh>().text = "-/-";
        }
    }

    /// <summary>
    /// Fixed sprite ids for the seven block colours; any other value maps to 0.
    /// </summary>
    public static int getBlockSpriteIdByType(BlockHandler.BlockType type)
    {
        switch (type)
        {
            case BlockHandler.BlockType.Red:
                return 7;
            case BlockHandler.BlockType.Yellow:
                return 8;
            case BlockHandler.BlockType.Purple:
                return 9;
            case BlockHandler.BlockType.Blue:
                return 10;
            case BlockHandler.BlockType.Green:
                return 11;
            case BlockHandler.BlockType.Cyan:
                return 12;
            case BlockHandler.BlockType.Brown:
                return 13;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Rebuilds two lists from the server's block list: an upgrade grid of every block, and a
    /// placement grid of blocks not on the tower followed by blocks already on it.
    /// </summary>
    public void insertBlocks(BlockListResponse blockListResponse)
    {
        // Badges are hidden first and shown again below only if some block is off the tower.
        GameObject[] newBlockBadges = GameObject.FindGameObjectsWithTag("newBlockBadge");
        for (int i = 0; i < newBlockBadges.Length; i++)
        {
            newBlockBadges[i].transform.localScale = Vector3.zero;
        }
        this.playerBlocks = blockListResponse.blockItems;
        GameObject upgradeList = GameObject.Find("BlockUpgradeList");
        GameObject placementList = GameObject.Find("BlockPlacementPos");
        // Old entries are destroyed at frame end; the positions below are set fresh and do not
        // depend on them.
        foreach (Transform child in upgradeList.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
        foreach (Transform child in placementList.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
        // Upgrade items fill columns of three from y = 0 downward; placement items fill rows of
        // six starting 20 units below the top.
        Vector2 upgradePos = new Vector2(5.9f, 0f);
        Vector2 placementPos = new Vector2(0f, -20f);
        for (int j = 0; j < blockListResponse.blockItems.Count; j++)
        {
            BlockItem blockItem = blockListResponse.blockItems[j];
            GameObject upgradeItem = UnityEngine.Object.Instantiate<GameObject>(this.blockListItem, base.transform);
            GameObject infoButton = UnityEngine.Object.Instantiate(Resources.Load("shardInfoButtonInArmoryList"), base.transform) as GameObject;
            upgradeItem.transform.parent = upgradeList.transform;
            upgradeItem.transform.localPosition = upgradePos;
            // Moves the item 414 units along its own z after it is placed.
            upgradeItem.transform.Translate(new Vector3(0f, 0f, 414f), Space.Self);
            upgradeItem.GetComponent<tk2dSprite>().spriteId = BlockForgeHandler.getBlockSpriteIdByType((BlockHandler.BlockType)blockItem.type);
            upgradeItem.transform.Find("level").GetComponent<tk2dTextMesh>().text = blockItem.level + string.Empty;
            upgradeItem.GetComponent<selectBlockHandler>().Updating = true;
            upgradeItem.GetComponent<selectBlockHandler>().placment = false;
            upgradeItem.GetComponent<selectBlockHandler>().thisBlock = blockItem;
            upgradeItem.GetComponent<selectBlockHandler>().armoryMain = base.gameObject;
            infoButton.transform.parent = upgradeItem.transform;
            infoButton.transform.localPosition = new Vector3(3.83f, 4.13f, 0f);
            infoButton.transform.localScale = Vector3.one * 0.8f;
            infoButton.GetComponent<weaponInfoButtonHandler>().levelifBlock = blockItem.level;
            infoButton.GetComponent<weaponInfoButtonHandler>().typeifBlock = (BlockHandler.BlockType)blockItem.type;
            infoButton.GetComponent<BoxCollider>().center = new Vector3(0f, 0f, -580f);
            // The next item goes 14.5 lower in the same column.
            upgradePos -= new Vector2(0f, 14.5f);
            // After every third item (j = 2, 5, ...) a new column starts 14 units right at y = 0
            // and the scroll area grows by 14; for example, items 0–2 sit at x = 5.9 and y = 0,
            // -14.5, -29, and item 3 at x = 19.9, y = 0.
            if (j % 3 == 2)
            {
                upgradePos = new Vector2(upgradePos.x + 14f, 0f);
                upgradeList.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength += 14f;
            }
        }
        // Ordering by a bool puts false first, so blocks off the tower come before blocks on it;
        // OrderBy is stable, so server order holds within each group.
        List<BlockItem> sortedBlocks = blockListResponse.blockItems.OrderBy((BlockItem m) => GameManager.Instance.playerTowerObj.blocks.Any((TowerDataObject.BlockData t) => t.id == m.id)).ToList<BlockItem>();
        // An empty list shows a single "no blocks" title instead.
        if (sortedBlocks.Count == 0)
        {
            GameObject noBlocksTitle = UnityEngine.Object.Instantiate(Resources.Load("titleRow"), base.transform) as GameObject;
            noBlocksTitle.GetComponentInChildren<tk2dTextMesh>().text = LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.noblocks, true);
            noBlocksTitle.transform.parent = placementList.transform;
            noBlocksTitle.transform.localPosition = new Vector2(70f, placementPos.y);
            placementPos += new Vector2(0f, -15f);
            noBlocksTitle.transform.localScale = Vector3.one;
        }
        bool lastOnTower = false;
        int sectionCount = 0;
        for (int k = 0; k < sortedBlocks.Count; k++)
        {
            BlockItem block = sortedBlocks[k];
            bool onTower = GameManager.Instance.playerTowerObj.blocks.Any((TowerDataObject.BlockData t) => t.id == block.id);
            // Any block off the tower shows every badge again.
            if (!onTower)
            {
                for (int l = 0; l < newBlockBadges.Length; l++)
                {
                    newBlockBadges[l].transform.localScale = Vector3.one;
                }
            }
            // At the first tower block the section count restarts and a 20-unit gap opens, so a
            // "used" title starts a new section.
            if (!lastOnTower && onTower)
            {
                sectionCount = 0;
                placementPos = new Vector2(0f, placementPos.y - 20f);
                placementList.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength += 20f;
            }
            // A title row heads each section: the available title for blocks off the tower, the
            // used title for blocks on it.
            if (sectionCount == 0)
            {
                GameObject titleRow = UnityEngine.Object.Instantiate(Resources.Load("titleRow"), base.transform) as GameObject;
                titleRow.GetComponentInChildren<tk2dTextMesh>().text = LanguageManager.Instance.GetText((!onTower) ? LanguageManager.ShowableMessages.availableBlocks : LanguageManager.ShowableMessages.usedBlocks, true);
                titleRow.transform.parent = placementList.transform;
                titleRow.transform.localPosition = new Vector2(70f, placementPos.y);
                placementPos += new Vector2(0f, -15f);
                titleRow.transform.localScale = Vector3.one;
            }
            GameObject placementItem = UnityEngine.Object.Instantiate<GameObject>(this.blockListItem, base.transform);
            placementItem.transform.parent = placementList.transform;
            placementItem.transform.localPosition = placementPos;
            placementItem.GetComponent<tk2dSprite>().spriteId = BlockForgeHandler.getBlockSpriteIdByType((BlockHandler.BlockType)block.type);
            placementItem.transform.Find("level").GetComponent<tk2dTextMesh>().text = block.level + string.Empty;
            placementItem.GetComponent<selectBlockHandler>().placment = true;
            placementItem.GetComponent<selectBlockHandler>().available = !onTower;
            placementItem.GetComponent<selectBlockHandler>().Updating = false;
            placementItem.GetComponent<selectBlockHandler>().thisBlock = block;
            placementItem.GetComponent<selectBlockHandler>().blockId = (int)block.id;
            placementItem.GetComponent<selectBlockHandler>().type = (BlockHandler.BlockType)block.type;
            placementItem.GetComponent<selectBlockHandler>().armoryMain = base.gameObject;
            // The next item goes 30.5 units right in the same row.
            placementPos += new Vector2(30.5f, 0f);
            // After the sixth item of a section (sectionCount 5, 11, ...) a new row starts 30
            // lower at x = 0 and the scroll area grows by 30.
            if (sectionCount % 6 == 5)
            {
                placementPos = new Vector2(0f, placementPos.y - 30f);
                placementList.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength += 30f;
            }
            lastOnTower = onTower;
            sectionCount++;
        }
    }
}
