/// <summary>
/// Gem-used response that adds a shield activation flag and the shield and cooldown start and end
/// times.
/// </summary>
public class PurchaseShieldResponse : DefaultPlayerGemUsedResponse {
  public bool activated;
  public long coolDownEndTime;
  public long coolDownStartTime;
  public long shieldEndTime;
  public long shieldStartTime;
}
