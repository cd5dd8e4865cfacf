/// <summary>
/// Carries the player's gems-purchased and gems-used totals.
/// </summary>
public class UpdatePlayerInfoResponse {
  public int gemsPurchased;
  public int gemsUsed;
}
