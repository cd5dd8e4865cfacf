/// <summary>
/// Static weapon data, sent as physics data and general data lists.
/// </summary>
public class StaticDataWeaponResponse {
  public System.Collections.Generic.List<WeaponPhysicStaticData> weaponPSD;
  public System.Collections.Generic.List<WeaponStaticData> weaponSD;
}
