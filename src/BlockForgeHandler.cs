using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the forge table: shows the shard cost of the chosen block, plays the forge animation
/// after the server accepts, and builds the upgrade and placement block lists.
/// </summary>
public class BlockForgeHandler : MonoBehaviour
{
    public Animator[] forgeryAnimators;

    public GameObject[] particles;

    public Animator[] shardsConsume;

    private bool blockIsSelected;

    private Color tmpColor;

    public GameObject[] shardParents;

    public GameObject rewardPrefab;

    public GameObject blockListItem;

    public List<BlockItem> playerBlocks;

    private static BlockForgeHandler instance;

    private BlockStaticData toForgeBlock;

    public static void removeInstance()
    {
        BlockForgeHandler.instance = null;
    }

    /// <summary>
    /// Lazily looks up the "Forgery" object once and caches it; removeInstance clears the cache so
    /// a reloaded scene finds the new object instead of a destroyed one.
    /// </summary>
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
    /// Fills the four shard slots from the block's cost; slots whose entry is "-" are hidden. The
    /// gold, oil and current amounts are accepted but not used here.
    /// </summary>
    public void setArmory(BlockStaticData shards, int maxGold, int maxOil, int currentGold, int currentOil)
    {
        this.toForgeBlock = shards;
        // importShards always returns exactly four entries, so this loop assumes shardParents has
        // at most four slots.
        List<Tuple<string, int>> list = this.importShards(shards);
        for (int i = 0; i < this.shardParents.Length; i++)
        {
            if (list[i].Item1 != "-")
            {
                Debug.Log(list[i].ToString());
                this.shardParents[i].SetActive(true);
                tk2dSprite component = this.shardParents[i].transform.GetChild(0).Find("Shard").GetComponent<tk2dSprite>();
                component.SetSprite(component.GetSpriteIdByName(list[i].Item1));
                this.shardParents[i].transform.GetChild(0).gameObject.SetActive(true);
                this.shardParents[i].transform.GetChild(0).Find("Shard/count").GetComponent<tk2dTextMesh>().text = list[i].Item2 + string.Empty;
            }
            else
            {
                this.shardParents[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns every table piece to its idle state so a new selection starts clean; called on Start
    /// and again at the end of forgeryProcess.
    /// </summary>
    public void resetForgeryTable()
    {
        // Child 0 of Baked Block is skipped here and in selectBlockUpdate; only children from
        // index 1 are toggled.
        for (int i = 1; i < base.transform.Find("ForgingTable/Baked Block").childCount; i++)
        {
            base.transform.Find("ForgingTable/Baked Block").GetChild(i).gameObject.SetActive(true);
        }
        for (int j = 0; j < this.particles.Length; j++)
        {
            // Records each particle's start point at its shard icon before resetPosition moves it
            // there; this pairs particles[j] with shardParents[j], so particles must not outnumber
            // shardParents.
            this.particles[j].GetComponent<lerp>().init = this.shardParents[j].transform.GetChild(0).Find("Shard").position;
        }
        for (int k = 0; k < this.shardParents.Length; k++)
        {
            this.shardParents[k].SetActive(true);
        }
        // Clearing the flag stops a pending server callback from starting a second forge
        // animation.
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
        for (int num = 0; num < this.shardParents.Length; num++)
        {
            this.shardParents[num].transform.GetChild(0).gameObject.SetActive(false);
        }
        base.transform.Find("ForgingTable/AuraModular").gameObject.SetActive(true);
        base.transform.Find("ForgingTable/Raw Block").gameObject.SetActive(false);
        base.transform.Find("ForgingTable/Baked Block/Charge").gameObject.SetActive(false);
        // Baked Block is hidden last, after its Charge child, so the whole baked result is off
        // until a forge or upgrade shows it.
        base.transform.Find("ForgingTable/Baked Block").gameObject.SetActive(false);
    }

    /// <summary>
    /// New-block selection: shows the raw block tinted with the block colour and stores the colour
    /// for the baked result once forging ends.
    /// </summary>
    public void selectBlock(Color blockColor, int spriteId)
    {
        base.transform.Find("ForgingTable/Baked Block").gameObject.SetActive(false);
        base.transform.Find("ForgingTable/Baked Block/Block").GetComponent<tk2dSprite>().SetSprite(spriteId);
        this.tmpColor = blockColor;
        this.blockIsSelected = true;
        base.transform.Find("ForgingTable/Raw Block").gameObject.SetActive(true);
        base.transform.Find("ForgingTable/Raw Block/Battery").GetComponent<SpriteRenderer>().color = blockColor;
        base.transform.Find("ForgingTable/AuraModular").gameObject.SetActive(false);
    }

    /// <summary>
    /// Upgrade selection: shows the existing baked block with only its sprite visible, since it is
    /// already forged and has no raw stage.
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

    private void startForge()
    {
        
            // Level 1 means a new block, which goes through the forge request; higher levels are
            // upgrades of an owned block.
            if (this.toForgeBlock.level == 1)
            {
                GameManager.Instance.sendForgeBlockRequest(this.toForgeBlock, delegate
                {
                    GameManager.Instance.sendGetMessagesRequest("messages");
                    // The animation runs only if a block is still selected when the reply arrives;
                    // a reset in between cancels it.
                    if (this.blockIsSelected)
                    {
                        base.StartCoroutine(this.forgeryProcess());
                    }
                });
            }
            else if (this.toForgeBlock.level > 1)
            {
                // When gold or oil is short, the player is offered gems for the missing amount
                // before the upgrade request is sent.
                if (GameManager.Instance.currentGold < this.toForgeBlock.goldCost || GameManager.Instance.currentOil < this.toForgeBlock.oilCost)
                {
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
    /// Timed forge sequence: shards fly off, the table animates, then the baked block and its
    /// charge appear, and after about 8 seconds in all the table resets and blocks and shards are
    /// reloaded from the server.
    /// </summary>
    private IEnumerator forgeryProcess()
    {
        // Cleared first so repeated callbacks cannot start the sequence twice.
        this.blockIsSelected = false;
        Camera.main.GetComponent<soundHandler>().runEffect("blockForge");
        for (int i = 0; i < this.particles.Length; i++)
        {
            // Only slots left visible by setArmory animate; shardsConsume and particles are
            // indexed in parallel.
            if (this.particles[i].transform.parent.gameObject.activeSelf)
            {
                this.shardsConsume[i].enabled = true;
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
        // The baked block takes the colour stored by selectBlock; on an upgrade tmpColor still
        // holds whatever was stored last.
        base.transform.Find("ForgingTable/Baked Block/Battery").GetComponent<SpriteRenderer>().color = this.tmpColor;
        base.transform.Find("ForgingTable/Baked Block/Charge").GetComponent<SpriteRenderer>().color = this.tmpColor;
        base.transform.Find("ForgingTable/Baked Block").gameObject.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        base.transform.Find("ForgingTable/Baked Block/Charge").gameObject.SetActive(true);
        yield return new WaitForSeconds(3.5f);
        this.resetForgeryTable();
        GameManager.Instance.sendGetBlocksRequest();
        GameManager.Instance.sendGetShardsRequest();
        yield break;
    }

    /// <summary>
    /// Turns the cost into (sprite name, count) pairs in a fixed colour order, skipping zero
    /// counts, then pads with "-" to four entries.
    /// </summary>
    private List<Tuple<string, int>> importShards(BlockStaticData shardType)
    {
        List<Tuple<string, int>> list = new List<Tuple<string, int>>();
        if (shardType.blueShardCount != 0)
        {
            list.Add(new Tuple<string, int>("t2", shardType.blueShardCount));
        }
        if (shardType.redShardCount != 0)
        {
            list.Add(new Tuple<string, int>("t1", shardType.redShardCount));
        }
        if (shardType.yellowShardCount != 0)
        {
            list.Add(new Tuple<string, int>("t6", shardType.yellowShardCount));
        }
        if (shardType.brownShardCount != 0)
        {
            list.Add(new Tuple<string, int>("t3", shardType.brownShardCount));
        }
        if (shardType.cyanShardCount != 0)
        {
            list.Add(new Tuple<string, int>("t7", shardType.cyanShardCount));
        }
        if (shardType.greenShardCount != 0)
        {
            list.Add(new Tuple<string, int>("t4", shardType.greenShardCount));
        }
        if (shardType.purpleShardCount != 0)
        {
            list.Add(new Tuple<string, int>("t5", shardType.purpleShardCount));
        }
        // With more than four non-zero colours the count passes four and never equals it again, so
        // the loop never ends; costs must use at most four colours.
        while (list.Count != 4)
        {
            list.Add(new Tuple<string, int>("-", 0));
        }
        return list;
    }

    /// <summary>
    /// Rebuilds the armory stock display: one icon per colour in two rows of five and two, plus a
    /// total against the capacity of the current armory level.
    /// </summary>
    public void importShardsInForgery(Shard shardType)
    {
        Transform shardList = base.transform.Find("ShardList");
        int num = 0;
        foreach (Transform transform in shardList.transform)
        {
            // Destroy takes effect at the end of the frame, so old icons stay in the hierarchy
            // until then alongside the new ones.
            UnityEngine.Object.Destroy(transform.gameObject);
        }
        for (int i = 0; i < 7; i++)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.rewardPrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(0f, 0f, 0f)));
            gameObject.transform.parent = shardList;
            gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            // Index 0 to 4 go in the top row 10 units apart; 5 and 6 wrap to a second row 9.6
            // lower, e.g. i=6 gives x=15.5, y=-14.7.
            gameObject.transform.localPosition = new Vector3(5.5f + 10f * (float)(i % 5), -5.1f - ((i <= 4) ? 0f : 9.6f), 0f);
            Transform transform2 = gameObject.transform.FindChild("chest_icon");
            Transform transform3 = gameObject.transform.FindChild("count");
            gameObject.transform.FindChild("multiplier").GetComponent<tk2dTextMesh>().text = string.Empty;
            tk2dSprite component = transform2.GetComponent<tk2dSprite>();
            tk2dTextMesh component2 = transform3.GetComponent<tk2dTextMesh>();
            if (i == 0)
            {
                component.transform.GetComponent<tk2dSprite>().spriteId = RewardManager.Instance.getShardSpriteIdByName("rwd_shard_blue");
                component2.text = shardType.blueCount + string.Empty;
                num += shardType.blueCount;
            }
            if (i == 1)
            {
                component.transform.GetComponent<tk2dSprite>().spriteId = RewardManager.Instance.getShardSpriteIdByName("rwd_shard_red");
                component2.text = shardType.redCount + string.Empty;
                num += shardType.redCount;
            }
            if (i == 2)
            {
                component.transform.GetComponent<tk2dSprite>().spriteId = RewardManager.Instance.getShardSpriteIdByName("rwd_shard_yellow");
                component2.text = shardType.yellowCount + string.Empty;
                num += shardType.yellowCount;
            }
            if (i == 3)
            {
                component.transform.GetComponent<tk2dSprite>().spriteId = RewardManager.Instance.getShardSpriteIdByName("rwd_shard_green");
                component2.text = shardType.greenCount + string.Empty;
                num += shardType.greenCount;
            }
            if (i == 4)
            {
                component.transform.GetComponent<tk2dSprite>().spriteId = RewardManager.Instance.getShardSpriteIdByName("rwd_shard_brown");
                component2.text = shardType.brownCount + string.Empty;
                num += shardType.brownCount;
            }
            if (i == 5)
            {
                component.transform.GetComponent<tk2dSprite>().spriteId = RewardManager.Instance.getShardSpriteIdByName("rwd_shard_cyan");
                component2.text = shardType.cyanCount + string.Empty;
                num += shardType.cyanCount;
            }
            if (i == 6)
            {
                component.transform.GetComponent<tk2dSprite>().spriteId = RewardManager.Instance.getShardSpriteIdByName("rwd_shard_purple");
                component2.text = shardType.purpleCount + string.Empty;
                num += shardType.purpleCount;
            }
            transform3.transform.GetComponent<tk2dTextMesh>().color = Color.white;
        }
        // First throws when no armory entry matches the current level, and the text falls back to
        // "-/-".
        try
        {
            GameObject.
            Find("shards_count_in_armory").GetComponent<tk2dTextMesh>().text = num.ToString() + "^c963f/" + PatchManager.Instance.armorySDs.First((armorySD t) => t.level == GameManager.Instance.ArmoryLevel).shardCapacity;
        }
        catch (Exception)
        {
            GameObject.Find("shards_count_in_armory").GetComponent<tk2dTextMesh>().text = "-/-";
        }
    }

    /// <summary>
    /// Sprite ids 7 to 13 match the block colours; unknown types get id 0.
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
    /// Builds both lists from the server response: the upgrade grid holding every block, and the
    /// placement list with blocks not on the tower first and tower blocks after, each group under
    /// its own title.
    /// </summary>
    public void insertBlocks(BlockListResponse blockListResponse)
    {
        // The new-block badges are hidden first and shown again below only if some block is not on
        // the tower.
        GameObject[] array = GameObject.FindGameObjectsWithTag("newBlockBadge");
        for (int i = 0; i < array.Length; i++)
        {
            array[i].transform.localScale = Vector3.zero;
        }
        this.playerBlocks = blockListResponse.blockItems;
        GameObject gameObject = GameObject.Find("BlockUpgradeList");
        GameObject gameObject2 = GameObject.Find("BlockPlacementPos");
        foreach (Transform transform in gameObject.transform)
        {
            UnityEngine.Object.Destroy(transform.gameObject);
        }
        foreach (Transform transform2 in gameObject2.transform)
        {
            UnityEngine.Object.Destroy(transform2.gameObject);
        }
        // The upgrade grid fills columns of three 14.5 apart; after every third block it moves 14
        // to the right and the scroll area grows by 14.
        Vector2 vector = new Vector2(5.9f, 0f);
        Vector2 vector2 = new Vector2(0f, -20f);
        for (int j = 0; j < blockListResponse.blockItems.Count; j++)
        {
            BlockItem blockItem = blockListResponse.blockItems[j];
            GameObject gameObject3 = UnityEngine.Object.Instantiate<GameObject>(this.blockListItem, base.transform);
            GameObject gameObject4 = UnityEngine.Object.Instantiate(Resources.Load("shardInfoButtonInArmoryList"), base.transform) as GameObject;
            gameObject3.transform.parent = gameObject.transform;
            gameObject3.transform.localPosition = vector;
            gameObject3.transform.Translate(new Vector3(0f, 0f, 414f), Space.Self);
            gameObject3.GetComponent<tk2dSprite>().spriteId = BlockForgeHandler.getBlockSpriteIdByType((BlockHandler.BlockType)blockItem.type);
            gameObject3.transform.Find("level").GetComponent<tk2dTextMesh>().text = blockItem.level + string.Empty;
            gameObject3.GetComponent<selectBlockHandler>().Updating = true;
            gameObject3.GetComponent<selectBlockHandler>().placment = false;
            gameObject3.GetComponent<selectBlockHandler>().thisBlock = blockItem;
            gameObject3.GetComponent<selectBlockHandler>().armoryMain = base.gameObject;
            gameObject4.transform.parent = gameObject3.transform;
            gameObject4.transform.localPosition = new Vector3(3.83f, 4.13f, 0f);
            gameObject4.transform.localScale = Vector3.one * 0.8f;
            gameObject4.GetComponent<weaponInfoButtonHandler>().levelifBlock = blockItem.level;
            gameObject4.GetComponent<weaponInfoButtonHandler>().typeifBlock = (BlockHandler.BlockType)blockItem.type;
            gameObject4.GetComponent<BoxCollider>().center = new Vector3(0f, 0f, -580f);
            vector -= new Vector2(0f, 14.5f);
            if (j % 3 == 2)
            {
                vector = new Vector2(vector.x + 14f, 0f);
                gameObject.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength += 14f;
            }
        }
        // OrderBy is stable and false sorts before true, so blocks not on the tower come first in
        // their original order.
        List<BlockItem> list = blockListResponse.blockItems.OrderBy((BlockItem m) => GameManager.Instance.playerTowerObj.blocks.Any((TowerDataObject.BlockData t) => t.id == m.id)).ToList<BlockItem>();
        if (list.Count == 0)
        {
            GameObject gameObject5 = UnityEngine.Object.Instantiate(Resources.Load("titleRow"), base.transform) as GameObject;
            gameObject5.GetComponentInChildren<tk2dTextMesh>().text = LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.noblocks, true);
            gameObject5.transform.parent = gameObject2.transform;
            gameObject5.transform.localPosition = new Vector2(70f, vector2.y);
            vector2 += new Vector2(0f, -15f);
            gameObject5.transform.localScale = Vector3.one;
        }
        bool flag = false;
        int num = 0;
        for (int k = 0; k < list.Count; k++)
        {
            BlockItem block = list[k];
            bool flag2 = GameManager.Instance.playerTowerObj.blocks.Any((TowerDataObject.BlockData t) => t.id == block.id);
            if (!flag2)
            {
                GameObject[] array2 = array;
                for (int l = 0; l < array2.Length; l++)
                {
                    array2[l].transform.localScale = Vector3.one;
                }
            }
            // At the first tower block the column counter restarts and a 20-unit gap opens, so a
            // "used" title starts a new section.
            if (!flag && flag2)
            {
                num = 0;
                vector2 = new Vector2(0f, vector2.y - 20f);
                gameObject2.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength += 20f;
            }
            if (num == 0)
            {
                GameObject gameObject6 = UnityEngine.Object.Instantiate(Resources.Load("titleRow"), base.transform) as GameObject;
                gameObject6.GetComponentInChildren<tk2dTextMesh>().text = LanguageManager.Instance.GetText((!flag2) ? LanguageManager.ShowableMessages.availableBlocks : LanguageManager.ShowableMessages.usedBlocks, true);
                gameObject6.transform.parent = gameObject2.transform;
                gameObject6.transform.localPosition = new Vector2(70f, vector2.y);
                vector2 += new Vector2(0f, -15f);
                gameObject6.transform.localScale = Vector3.one;
            }
            GameObject gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.blockListItem, base.transform);
            gameObject7.transform.parent = gameObject2.transform;
            gameObject7.transform.localPosition = vector2;
            gameObject7.GetComponent<tk2dSprite>().spriteId = BlockForgeHandler.getBlockSpriteIdByType((BlockHandler.BlockType)block.type);
            gameObject7.transform.Find("level").GetComponent<tk2dTextMesh>().text = block.level + string.Empty;
            gameObject7.GetComponent<selectBlockHandler>().placment = true;
            gameObject7.GetComponent<selectBlockHandler>().available = !flag2;
            gameObject7.GetComponent<selectBlockHandler>().Updating = false;
            gameObject7.GetComponent<selectBlockHandler>().thisBlock = block;
            gameObject7.GetComponent<selectBlockHandler>().blockId = (int)block.id;
            gameObject7.GetComponent<selectBlockHandler>().type = (BlockHandler.BlockType)block.type;
            gameObject7.GetComponent<selectBlockHandler>().armoryMain = base.gameObject;
            vector2 += new Vector2(30.5f, 0f);
            // Rows hold six blocks 30.5 apart; after the sixth the row drops by 30 and the scroll
            // area grows by 30.
            if (num % 6 == 5)
            {
                vector2 = new Vector2(0f, vector2.y - 30f);
                gameObject2.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength += 30f;
            }
            flag = flag2;
            num++;
        }
    }
}
