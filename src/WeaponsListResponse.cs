/// <summary>
/// Response with weapons, upgrade start and end times, per-barracks queues, a single queue string,
/// a boost flag with its times, and a weapon-build end time.
/// </summary>
public class WeaponsListResponse : DefaultResponse {
  public System.Collections.Generic.List<Weapon> weapons;
  public long upgradeStart;
  public long upgradeEnd;
  public System.Collections.Generic.List<WeaponsListQueue> queues;
  public string queue;
  public bool boosted;
  public long boostStart;
  public long boostEnd;
  public long buildingWeaponEnd;
}
