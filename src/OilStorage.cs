/// <summary>
/// Pairs an oil storage's current item data with its upgrade state.
/// </summary>
public class OilStorage {
  public OilStorageItem current;
  public Upgrade upgrade;
}
