/// <summary>
/// Gold mine state: current item, upgrade, and boost start and end times.
/// </summary>
public class GoldMine {
  public GoldMineItem current;
  public Upgrade upgrade;
  public long boostStart;
  public long boostEnd;
}
