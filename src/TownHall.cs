/// <summary>
/// Pairs a town hall's current item data with its upgrade state.
/// </summary>
public class TownHall {
  public TownHallItem current;
  public Upgrade upgrade;
}
