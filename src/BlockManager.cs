/*
 * Tracks, for each block colour, how many shards the player holds and how many are needed to make
 * a new block, and turns a full set into a placed block. Start fills both lists in the same colour
 * order, and every other method indexes them by the block type's integer value, so they must run
 * after Start. CreateShard first asks the server for a valid position. Only the callback sent with
 * that message spends the shards, spawns and registers the block locally, and then reports it to
 * the server with ADD_BLOCK.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class BlockManager : MonoBehaviour
{
    private static BlockManager instance;
    public List<Tuple<BlockHandler.BlockType,int>> ShardsList = new List<Tuple<BlockHandler.BlockType,int>>();
    public List<Tuple<BlockHandler.BlockType,int>> ShardsRequirment = new List<Tuple<BlockHandler.BlockType,int>>();

    
    /// <summary>
    /// Found on the object named GameManager and cached on first use. If GetComponent returns null,
    /// the search repeats on the next access. If no such object exists, the GetComponent call
    /// throws.
    /// </summary>
    public static BlockManager Instance
    {
        get
        {
            if (instance == null)
                instance = GameObject.Find("GameManager").GetComponent<BlockManager>();
            return instance;
        }
    }
    // Use this for initialization
    void Start()
    {
        // This order sets each colour's index, because the other methods use (int)type as the list
        // position; it must match the enum's numeric values. Every count starts at 0.
        Tuple<BlockHandler.BlockType, int> shard = new Tuple<BlockHandler.BlockType, int>(BlockHandler.BlockType.Green,0 );
        ShardsList.Add(shard);
        shard = new Tuple<BlockHandler.BlockType, int>(BlockHandler.BlockType.Yellow, 0);
        ShardsList.Add(shard);
        shard = new Tuple<BlockHandler.BlockType, int>(BlockHandler.BlockType.Brown, 0);
        ShardsList.Add(shard);
        shard = new Tuple<BlockHandler.BlockType, int>(BlockHandler.BlockType.Red, 0);
        ShardsList.Add(shard);
        shard = new Tuple<BlockHandler.BlockType, int>(BlockHandler.BlockType.Blue, 0);
        ShardsList.Add(shard);
        shard = new Tuple<BlockHandler.BlockType, int>(BlockHandler.BlockType.Purple, 0);
        ShardsList.Add(shard);
        shard= new Tuple<BlockHandler.BlockType, int>(BlockHandler.BlockType.Cyan, 0);
        ShardsList.Add(shard);

        // Every colour needs 30 shards by default; setShardsReq can overwrite one of them.
        Tuple<BlockHandler.BlockType, int> shardRequred = new Tuple<BlockHandler.BlockType, int>(BlockHandler.BlockType.Green, 30);
        ShardsRequirment.Add(shardRequred);
        shardRequred= new Tuple<BlockHandler.BlockType, int>(BlockHandler.BlockType.Yellow, 30);
        ShardsRequirment.Add(shardRequred);
        shardRequred = new Tuple<BlockHandler.BlockType, int>(BlockHandler.BlockType.Brown, 30);
        ShardsRequirment.Add(shardRequred);
        shardRequred= new Tuple<BlockHandler.BlockType, int>(BlockHandler.BlockType.Red, 30);
        ShardsRequirment.Add(shardRequred);
        shardRequred = new Tuple<BlockHandler.BlockType, int>(BlockHandler.BlockType.Blue, 30);
        ShardsRequirment.Add(shardRequred);
        shardRequred= new Tuple<BlockHandler.BlockType, int>(BlockHandler.BlockType.Purple, 30);
        ShardsRequirment.Add(shardRequred);
        shardRequred = new Tuple<BlockHandler.BlockType, int>(BlockHandler.BlockType.Cyan, 30);
        ShardsRequirment.Add(shardRequred);
    }

    /// <summary>
    /// Replaces the held count outright, unlike AddShard, which adds to it.
    /// </summary>
    public void setShardsCount(int count, BlockHandler.BlockType type)
    {
        ShardsList[(int)type].SetSecond(count);
     }
    public void setShardsReq(int count, BlockHandler.BlockType type)
    {
        ShardsRequirment[(int)type].SetSecond(count);
    }
    public bool CanBeCreate(BlockHandler.BlockType type)
    {
        // A block can be made once the held count reaches the requirement: 30 held against 30
        // required gives true, 29 gives false.
        if (ShardsList[(int)type].Item2 < ShardsRequirment[(int)type].Item2)
            return  false;

        return true;
    }
    public void CreateShard(BlockHandler.BlockType typeForNewBlock, int id, int level)
    {
        GeneralWebSocketMessage mainMessage = new GeneralWebSocketMessage();
        mainMessage.command = (int)WebSocketCommand.Command.FIRST_VALID_POS_BLOCK;

        // Passed to ConvertToMsgPckAndSend with the position request, so nothing below happens
        // until that message's reply is handled.
        Action doOnResponse = () => {
            // Nothing here checks CanBeCreate: 45 held minus 30 leaves 15, while 20 held would
            // leave -10.
            ShardsList[(int)typeForNewBlock].SetSecond(ShardsList[(int)typeForNewBlock].Item2 - ShardsRequirment[(int)typeForNewBlock].Item2); //Minus Current Shards by the Needed
            var newGameObject1 = Instantiate(GameManager.Instance.MagicBlock, Vector3.zero, Quaternion.identity);    //Instantiate Object and Set its Values
            // The name encodes id and level, e.g. id 7 at level 2 gives BLC_7_2.
            newGameObject1.name = "BLC_" + id + "_" + level;
            var script2 = newGameObject1.GetComponent<BlockHandler>();
            script2.ThisBlock = typeForNewBlock;
            // Read before the Add below, so index equals the block's position in GameManager's
            // blocks list.
            script2.index = GameManager.Instance.blocks.Count;
            script2.id = id;
            script2.validPos = false;
            script2.level = level;
            script2.intPosition = GameManager.Instance.availableBuildPos;
            script2.moveToPosition();
            GameManager.Instance.blocks.Add(newGameObject1);

            // Local tower data is updated before the server is told about the block.
            TowerDataObject.BlockData toAdd = new TowerDataObject.BlockData(script2.ThisBlock, script2.intPosition, script2.index, script2.id, 1);
            GameManager.Instance.playerTowerObj.addBlockToTower(toAdd);

            AddMoveRemoveBlockRequest messageToServer2 = new AddMoveRemoveBlockRequest();
            messageToServer2.command = (int)WebSocketCommand.Command.ADD_BLOCK;
            messageToServer2.id = id;
            messageToServer2.blockType = (int)typeForNewBlock;
            messageToServer2.position = script2.intPosition;
            // One callback reloads all blocks with sendGetBlocksRequest; the other selects this
            // block's id and removes it from the castle.
            WebSocketManager.Instance.ConvertToMsgPckAndSend(messageToServer2, null, () =>
            {
                GameManager.Instance.sendGetBlocksRequest();
            }, () =>
            {
                GameManager.Instance.selectedBuildingId = id;
                GameManager.Instance.removeSelectedBlockFromCastle();
            });
        };
        WebSocketManager.Instance.ConvertToMsgPckAndSend(mainMessage, new object[1] { doOnResponse }, null, null);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void AddShard(int count,BlockHandler.BlockType type)
    {
        // Adds to the current count, e.g. 12 held plus 5 gives 17.
        ShardsList[(int)type].SetSecond(count+ShardsList[(int)type].Item2);

    }
}
