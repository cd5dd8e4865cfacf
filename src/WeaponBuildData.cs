/// <summary>
/// Holds three integer fields that share names with three of Weapon's fields.
/// </summary>
public class WeaponBuildData {
  public int c;
  public int t;
  public int l;
}
