/// <summary>
/// Weapon static data, as a physical data list and a general data list.
/// </summary>
public class StaticDataWeaponResponse {
  public System.Collections.Generic.List<WeaponPhysicalSD> weaponPSD;
  public System.Collections.Generic.List<WeaponSD> weaponSD;
}
