/// <summary>
/// Gem-used response that adds new XP, upgrade start and end times, and the weapons list.
/// </summary>
public class FinishAllWeaponsBuildResponse : DefaultPlayerGemUsedResponse {
  public int playerNewXp;
  public long upgradeEnd;
  public long upgradeStart;
  public System.Collections.Generic.List<Weapon> weapons;
}
