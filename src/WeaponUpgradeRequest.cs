/// <summary>
/// Message carrying a type string and a gem-payment flag.
/// </summary>
public class WeaponUpgradeRequest : GeneralWebSocketMessage {
  public bool payWithGem;
  public string type;
}
