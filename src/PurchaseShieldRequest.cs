/// <summary>
/// Message carrying only a shield type number.
/// </summary>
public class PurchaseShieldRequest : GeneralWebSocketMessage {
  public int shieldType;
}
