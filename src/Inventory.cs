/// <summary>
/// Pairs an inventory's current item data with its upgrade state.
/// </summary>
public class Inventory {
  public InventoryItem current;
  public Upgrade upgrade;
}
