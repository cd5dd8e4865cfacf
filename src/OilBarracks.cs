/// <summary>
/// Oil barracks state: current item, upgrade, and build, boost and weapon-build timestamps.
/// </summary>
public class OilBarracks {
  public OilBarracksItem current;
  public Upgrade upgrade;
  public long buildingEnd;
  public long boostStart;
  public long boostEnd;
  public long buildingWeaponEnd;
}
