/// <summary>
/// Barracks request that adds a gem-payment flag and weapon build items.
/// </summary>
public class WeaponBuildRequest : BarracksBaseRequest {
  public bool payWithGem;
  public System.Collections.Generic.List<WeaponBuildItem> weaponBuildItems;
}
