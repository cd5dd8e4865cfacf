/// <summary>
/// One barracks queue: barracks id, type, building flag and weapon-build end time. The queue string
/// defaults to "[]" rather than null.
/// </summary>
public class WeaponsListQueue {
  public long barrackId;
  public bool building;
  public long buildingWeaponEnd;
  public int type;
  public string queue = "[]";
}
