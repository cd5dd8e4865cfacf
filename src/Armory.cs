/// <summary>
/// Pairs an armory's current item data with its upgrade state.
/// </summary>
public class Armory {
  public ArmoryItem current;
  public Upgrade upgrade;
}
