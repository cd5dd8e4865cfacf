/// <summary>
/// Barracks state: current item, upgrade, and boost, build and weapon-build end timestamps.
/// </summary>
public class Barrack {
  public long boostStart;
  public long boostEnd;
  public long buildingEnd;
  public long buildingWeaponEnd;
  public BarracksItem current;
  public Upgrade upgrade;
}
