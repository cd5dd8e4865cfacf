/// <summary>
/// Money and gem response that adds a type string and an upgrade time.
/// </summary>
public class WeaponUpgradeResponse : DefaultPlayerMoneyGemUsedResponse {
  public string type;
  public int upgradeTime;
}
