/// <summary>
/// Cost of one block type at one level: gold and oil, and the shards of each colour it takes.
/// type is a BlockHandler.BlockType value. Records of StaticDataBlockResponse ("blockPatch").
/// </summary>
public class BlockStaticData {
  public int id;
  public int type;
  public int level;
  public int goldCost;
  public int oilCost;
  public int blueShardCount;
  public int redShardCount;
  public int yellowShardCount;
  public int greenShardCount;
  public int brownShardCount;
  public int cyanShardCount;
  public int purpleShardCount;
}

/// <summary>
/// A block's physics at one level: health and mass, its ability's ammo, range and active time in
/// seconds, and regen, the percent of health a green block heals.
/// </summary>
public class BlockPhysicStaticData {
  public int type;
  public int level;
  public float health;
  public float mass;
  public int ammo;
  public float range;
  public int time;
  public int regen;
}
