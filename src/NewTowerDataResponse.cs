/// <summary>
/// Response describing a player's tower. It holds the castle id, weight and upgrade, and lists of
/// new buildings, blocks and plunks. It also holds a level and an updating flag for each of five
/// materials, the same material fields that Castle carries.
/// </summary>
public class NewTowerDataResponse : DefaultResponse {
  public long playerId;
  public int weight;
  public System.Collections.Generic.List<NewBuildingsData> buildings;
  public System.Collections.Generic.List<NewBlocksData> blocks;
  public System.Collections.Generic.List<NewPlunksData> plunks;
  public long castleId;
  public bool woodUpdating;
  public bool stoneUpdating;
  public bool steelUpdating;
  public bool diamondUpdating;
  public bool redDiamondUpdating;
  public int woodLevel;
  public int stoneLevel;
  public int steelLevel;
  public int diamondLevel;
  public int redDiamondLevel;
  public Upgrade upgrade;
}
