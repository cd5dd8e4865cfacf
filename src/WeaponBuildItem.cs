/// <summary>
/// One weapon build entry: count, operation type, type and level.
/// </summary>
public class WeaponBuildItem {
  public int count;
  public int operationType;
  public int type;
  public int level;
}
