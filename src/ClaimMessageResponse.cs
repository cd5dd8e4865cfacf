/// <summary>
/// Response returning gem, XP and level values along with ticket and shard lists.
/// </summary>
public class ClaimMessageResponse : DefaultResponse {
  public int playerPurchasedGem;
  public int playerUsedGem;
  public int playerXP;
  public int playerLevel;
  public System.Collections.Generic.List<Ticket> tickets;
  public System.Collections.Generic.List<string> shards;
}
