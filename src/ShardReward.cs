/// <summary>
/// Shard reward entry: a type string and an added flag.
/// </summary>
public class ShardReward {
  public string type;
  public bool added;
}
