/// <summary>
/// Response wrapping one Shard object.
/// </summary>
public class ShardResponse : DefaultResponse {
  public Shard shard;
}
