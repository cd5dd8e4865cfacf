/// <summary>
/// Castle record: id, weight, upgrade, a castle string and tower bytes, plus a level and an
/// updating flag for each of five materials.
/// </summary>
public class Castle {
  public string castleData;
  public byte[] towerData;
  public int diamondLevel;
  public bool diamondUpdating;
  public long id;
  public int redDiamondLevel;
  public bool redDiamondUpdating;
  public int steelLevel;
  public bool steelUpdating;
  public int stoneLevel;
  public bool stoneUpdating;
  public Upgrade upgrade;
  public int weight;
  public int woodLevel;
  public bool woodUpdating;
}
