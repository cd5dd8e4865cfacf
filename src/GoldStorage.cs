/// <summary>
/// Pairs a gold storage's current item data with its upgrade state.
/// </summary>
public class GoldStorage {
  public GoldStorageItem current;
  public Upgrade upgrade;
}
