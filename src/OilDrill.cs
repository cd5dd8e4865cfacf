/// <summary>
/// Oil drill state: current item, upgrade, and boost start and end times.
/// </summary>
public class OilDrill {
  public OilDrillItem current;
  public Upgrade upgrade;
  public long boostStart;
  public long boostEnd;
}
